namespace CalreNex
{
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class controls the resource import button.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the resource button Click event (Import Resources From Connections).
        /// </summary>
        /// <param name="Ctrl">Button reference.</param>
        /// <param name="CancelDefault">true to cancel this button event.</param>
        /// <remarks>This button will prompt for a Project UUID to synchronize COL resources into the attached MS Project.</remarks>
        private void ResourceButtonClick(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Confirm an active project is open
            if (Application.ActiveProject == null)
            {
                MessageBox.Show("Please open a project file before using this option.", "Import Resources", MessageBoxButtons.OK);
                Ctrl.Enabled = true;

                Cursor.Current = Cursors.Default;

                Common.GarbageCollection();
                return;
            }

            oCOL.Init();

            Cursor.Current = Cursors.Default;

            if (!IsCOL4Sync && this.Application.ActiveProject != null)
            {
                this.ClearNewResources(this.Application.ActiveProject);
            }

            ImportResource import = new ImportResource(oCOL, Application.ActiveProject);
            import.ShowDialog();
            import.Dispose();

            CancelDefault = true;
            Ctrl.Enabled = true;

            Common.GarbageCollection();
        }
    }
}
