namespace CalreNex
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This file houses the Constructor, the Initialize and FinishInitialize events of the MSP Add-in.
    /// </summary>
    /// <remarks>WARNING: This file has dependencies with other general resource files.</remarks>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        private Object missing;

        private Boolean _IsDisconnect;
        /// <summary>
        /// Validates whether a disconnect operation is currently in progress.
        /// </summary>
        public Boolean IsDisconnect
        {
            get
            {
                return this._IsDisconnect;
            }
            set
            {
                this._IsDisconnect = value;
            }
        }

        /// <summary>
        /// Validates whether or nor a synchronization operation is currently in progress.
        /// </summary>
        public bool IsSyncing
        {
            get
            {
                return this.IsCOL4Sync;
            }
            set
            {
                this.IsCOL4Sync = value;
            }
        }

        /// <summary>
        /// Handles the Shutdown event and releases the menu and button references.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            if (this._DeletedItems != null)
            {
                this._DeletedItems.Clear();
            }

            loginbutton = null;
            newbutton = null;
            syncbutton = null;
            disconnectbutton = null;
            resourcebutton = null;
            AboutButton = null;
            viewbutton = null;
            copybutton = null;
            optionsbutton = null;
            validatebutton = null;
            COLMenu = null;

            if (oCOL.UseFullLogging) Log.LogToFile("Shutdown Garbage Collection");

            Common.GarbageCollection();
        }

        /// <summary>
        /// Wires up the Startup and Shutdown events.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        /// <summary>
        /// This is the default constructor for the ThisAddIn class.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="serviceProvider"></param>
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Factory factory, System.IServiceProvider serviceProvider) : 
            base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            oCOL = new COL4();
            this.missing = Type.Missing;
            Globals.Factory = factory;
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event, Initialize.
        /// </summary>
        /// <remarks>This function houses the Connections Online UI builder and runtime event initializer.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.MSProject.Application>(typeof(Microsoft.Office.Interop.MSProject.Application), "Application");
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event, Finish Initialize.
        /// </summary>
        /// <remarks>This function sets all of the parameters required for a managed object.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event.
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event.
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (this.DataHost == null)
                return;
            if (this.DataHost.IsCacheInitialized)
                this.DataHost.FillCachedData(this);
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event.
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event.
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. Advanced command to started a cached event action.
        /// </summary>
        /// <param name="MemberName">String to indentify the cache operation.</param>
        /// <remarks>Don't use security advanced items in code.</remarks>
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. Advanced command to stop a cached event action.
        /// </summary>
        /// <param name="MemberName">String to indentify the cache operation stopped.</param>
        /// <remarks>Don't use security advanced items in code.</remarks>
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. Advanced command to determinate if an object is cached.
        /// </summary>
        /// <param name="MemberName">String to inditify the cached object.</param>
        /// <returns>True if the objected is cache on the host, otherwise, false.</returns>
        /// <remarks>Don't use security advanced items in code.</remarks>
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. 
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. 
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.EndInit();
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. 
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeControls()
        {
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. 
        /// </summary>
        /// <remarks>Don't use.</remarks>
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        /// <summary>
        /// Part of the dynamic wrapper for the runtime event. Advanced command to determinate if the cache needs filling for a method.
        /// </summary>
        /// <param name="MemberName">String to indentify the cached method.</param>
        /// <returns>True if the objected is cache on the host cache for this member name, otherwise false</returns>
        /// <remarks>This is an advanced command that does not start or stop the caching operation. It only indentifies whether the caching exists for the target event memeber name.</remarks>
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }
    }
}
