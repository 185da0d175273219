namespace CalreNex
{
    using System;
    using Microsoft.Office.Core;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class controls the Validate Button creation and the Options dialog button.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Creates the Validate Button.
        /// </summary>
        private void AddValidateButton()
        {
            validatebutton = null;
            GC.Collect();

            validatebutton = (CommandBarButton)COLMenu.Controls.Add(MsoControlType.msoControlButton, missing, missing, missing, missing);
            {
                validatebutton.Style = MsoButtonStyle.msoButtonCaption;
                validatebutton.Caption = "Validate";
                validatebutton.Tag = "DoValidate";
                validatebutton.BeginGroup = true;
                validatebutton.TooltipText = "Validate file against COL";
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the Options button click event and launches the Options dialog.
        /// </summary>
        /// <param name="Ctrl">Reference to the button in the ribbon bar.</param>
        /// <param name="CancelDefault">Indicates whether to ignore this event and cancel.</param>
        private void optionsbutton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Options options = new Options(oCOL);
            options.ShowDialog();
            options.Dispose();

            Common.GarbageCollection();
        }
    }
}
