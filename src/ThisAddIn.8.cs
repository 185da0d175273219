namespace CalreNex
{
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class houses the login button and the login UI dialog button.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the loginbutton Click event (Login).
        /// </summary>
        /// <param name="Ctrl">Button reference.</param>
        /// <param name="CancelDefault">true to cancel this button event.</param>
        /// <remarks>This button launched a login dialog to enter credentials for Connections Online.</remarks>
        private void LoginButtonClick(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            oCOL.Init();
            Login login = new Login(oCOL);
            login.ShowDialog();
            login.Dispose();

            CancelDefault = true;

            Common.GarbageCollection();
        }
    }
}
