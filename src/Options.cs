/*
 * Check boxes mirror COL4's three flags. OK copies them back and calls SaveOptions, closing with
 * OK only when it returns true; otherwise it shows MyRegistry.Error and stays open.
 */
using System;
using System.Windows.Forms;

namespace CalreNex
{
    /// <summary>
    /// The add-in's three options, stored through COL4.
    /// </summary>
    public partial class Options : Form
    {
        COL4 oCOL;

        public Options(COL4 col)
        {
            InitializeComponent();
            oCOL = col;
            chkFullLogging.Checked = col.UseFullLogging;
            chkUseNo20.Checked = col.UseNo20;
            chkKeepBaseline.Checked = col.KeepBaselineSynced;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The flags are written to COL4 before SaveOptions runs, so they stay changed in
            // memory even when storing fails.
            oCOL.UseFullLogging = chkFullLogging.Checked;
            oCOL.UseNo20 = chkUseNo20.Checked;
            oCOL.KeepBaselineSynced = chkKeepBaseline.Checked;
            if (!oCOL.SaveOptions())
            {
                MessageBox.Show("Could not store the options.  " + MyRegistry.Error, "Options", MessageBoxButtons.OK);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
