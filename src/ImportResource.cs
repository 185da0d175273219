/*
 * When created, builds a checklist of the site's Connections Online individuals. On OK it adds
 * each checked person who is not already in the plan as a resource, then closes with OK.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;

namespace CalreNex
{
    /// <summary>
    /// Lists the site's Connections Online individuals; the checked ones become resources of the
    /// plan, linked by Text20 (id) and Text21 (name).
    /// </summary>
    public partial class ImportResource : Form
    {
        COL4 oCOL;
        Project oProject;

        public ImportResource(COL4 col, Project thisProject)
        {
            InitializeComponent();
            oCOL = col;
            oProject = thisProject;
            lstResources.DisplayMember = "Fullname";
            int index = 0;
            // ReadIndividuals gives an empty array on failure, so a failed read shows the same
            // message, with Error appended.
            foreach (pIndividual i in col.ReadIndividuals(col.SiteID.ToString(), null))
            {
                lstResources.Items.Add(new ResourceItem(i.FullName, i.Id, index++, i.Email));
            }
            if (index == 0)
            {
                MessageBox.Show("There are no Connections Online Individuals available.  " + col.Error, "Import Resources", MessageBoxButtons.OK);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (ResourceItem item in lstResources.CheckedItems)
            {
                // People already in the plan are found by the COL id kept in Text20 and skipped.
                if (oCOL.FindResource(oProject, item.ID.ToString()) != null) continue;  // already in the plan
                Resource r = oProject.Resources.Add(item.Fullname);
                r.Text20 = item.ID.ToString();
                r.Text21 = item.Fullname;
                r.EMailAddress = item.Email;
            }
            // Setting DialogResult before Close lets the code that opened the dialog with
            // ShowDialog see OK; Cancel closes through the button's own DialogResult.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
