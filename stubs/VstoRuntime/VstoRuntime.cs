// Stand-in for the VSTO runtime (Microsoft.Office.Tools), which exists only on Windows with Office:
// the base class an add-in derives from, its factory and startup attribute, and one way for a host
// program to start and stop an add-in as the runtime does.
using System;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { Index = index; }
        public int Index { get; private set; }
    }
}

namespace Microsoft.Office.Tools
{
    public class Factory
    {
    }

    /// <summary>Cached data of a document customization; an add-in has none.</summary>
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    public class AddInBase
    {
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected ICachedDataProvider DataHost { get { return null; } }

        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void OnStartup() { if (Startup != null) Startup(this, EventArgs.Empty); }
        protected virtual void OnShutdown() { if (Shutdown != null) Shutdown(this, EventArgs.Empty); }
        protected void BeginInit() { }
        protected void EndInit() { }

        protected T GetHostItem<T>(Type type, string cookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        /// <summary>Loads the add-in class marked with StartupObjectAttribute and runs its startup sequence.
        /// The service provider hands the host's objects (the Application) to GetHostItem.</summary>
        public static AddInBase Start(Assembly addIn, IServiceProvider host)
        {
            Type type = addIn.GetTypes().First(t => t.IsDefined(typeof(Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute), false));
            AddInBase instance = (AddInBase)Activator.CreateInstance(type, new Factory(), host);
            instance.Initialize();
            instance.InitializeDataBindings();
            instance.FinishInitialization();
            return instance;
        }

        /// <summary>Unloads the add-in: raises Shutdown.</summary>
        public void Stop()
        {
            OnShutdown();
        }
    }
}
