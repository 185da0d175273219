using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;

namespace CalreNex
{
    /// <summary>
    /// Chooses the Connections Online project for a plan: in import mode the one to bring in, else
    /// an existing one to link or a new one that the first synchronization makes. The chosen id
    /// goes to the summary task's Text11.
    /// </summary>
    public partial class Sync : Form
    {
        Project oProject;
        bool _IsImport;

        public Sync(COL4 col, Project thisProject, bool import)
        {
            InitializeComponent();
            oProject = thisProject;
            _IsImport = import;
            Text = import ? "Import a Connections Online Project" : "Link to a Connections Online Project";
            lstProjects.DisplayMember = "Name";
            if (!import)
            {
                lstProjects.Items.Add(new pProject { Id = Guid.Empty, Name = "(New project in Connections Online)" });
            }
            pProject[] projects = col.ReadProjects();
            if (projects == null)
            {
                MessageBox.Show("Could not read the Connections Online projects.  " + col.Error, "Projects", MessageBoxButtons.OK);
            }
            else
            {
                lstProjects.Items.AddRange(projects);
            }
            if (lstProjects.Items.Count > 0) lstProjects.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            pProject p = lstProjects.SelectedItem as pProject;
            if (p == null)
            {
                MessageBox.Show("Please choose a project.", "Projects", MessageBoxButtons.OK);
                return;
            }
            oProject.ProjectSummaryTask.Text11 = p.Id.Equals(Guid.Empty) ? string.Empty : p.Id.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
