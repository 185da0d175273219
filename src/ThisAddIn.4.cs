namespace CalreNex
{
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class contains the the AboutBox dialog button.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the About button click event and launches the AboutBox dialog.
        /// </summary>
        /// <param name="Ctrl">Reference to the button in the ribbon bar.</param>
        /// <param name="CancelDefault">Indicates whether to ignore this event and cancel.</param>
        private void AboutButton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            AboutBox1 about = new AboutBox1();
            about.ShowDialog();
            about.Dispose();

            Common.GarbageCollection();
        }
    }
}
