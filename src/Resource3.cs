/*
 * Builds a dialog with one row per named Project resource, each row a label and a drop-down of
 * online users, and writes the mapping into each resource's Text20 (user id) and Text21 (user
 * name) fields. The constructor calls LoadResources, which fetches the user list, puts it in a
 * DataTable for lookups, guesses a match for each unmapped resource and lays out the rows. OK runs
 * Assign, which finds the drop-downs through FindCombos and locates each resource through the
 * combo's Tag with FindResource. Assign also uses AlreadyAssigned to reject one user picked for
 * two resources. Load-time matches are written to the resources before the user presses anything,
 * so Cancel does not undo them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;

namespace CalreNex
{
    public partial class Resource3 : Form
    {
        /// <summary>
        /// Kept so Assign, AlreadyAssigned and FindResource can walk the same resource collection
        /// after the constructor returns.
        /// </summary>
        Project oProject;

        public Resource3(Project thisProject, COL4 col, string msg)
        {

            InitializeComponent();
            lblme.Visible = false;
            CenterToParent();
            this.AutoSizeMode = AutoSizeMode.GrowOnly;

            oProject = thisProject;

            // Builds and pre-fills all rows before any message is shown, so msg appears over the
            // finished dialog.
            LoadResources(thisProject, col);

            // The message is skipped only when msg equals String.Empty.
            if (msg != String.Empty)
            {
                MessageBox.Show(msg, "Resources", MessageBoxButtons.OK);
            }
        }

        private void LoadResources(Project thisProject, COL4 col)
        {
            // Row counter that starts at 1 and only counts named resources, so control names and
            // row positions stay contiguous when blank resources are skipped.
            int nCount = 1;
            int nLeftLabel = 15;
            int nTopLabel = 15;
            int nLeftCombo = 262;
            int nSpacing = 15;
            int nWidthLabel = 241;
            int nHeightControl = 13;
            int nWidthCombo = 337;
            int nHeightCombo = 21;
            int nMaxHeight = 480;
            int nHeightPanel = 0;
            string escapedId = string.Empty;

            Cursor = Cursors.WaitCursor;

            // Only ArgumentException is caught below; any other exception leaves this method and
            // the constructor.
            try
            {
                Resources resources = thisProject.Resources;
                if (resources.Count == 0)
                {
                    DialogResult = MessageBox.Show("No Resource mapping is needed.", "No Resources", MessageBoxButtons.OK);
                    Close();
                }

                //Method call to load the owners from the repository
                pIndividual[] individuals = col.ReadIndividuals(col.SiteID.ToString(), null);

                List<pIndividual> mgrs = individuals.ToList<pIndividual>();
                // Sorts by FullOrderedName, so the first DataTable match for a resource is the
                // first one in this order.
                mgrs.Sort(delegate(pIndividual first, pIndividual next)
                {
                    return first.FullOrderedName.CompareTo(next.FullOrderedName);
                });
                // Placeholder entry with an empty Guid at index 0; Assign treats a selected
                // Guid.Empty as "not mapped".
                pIndividual newmgr = new pIndividual();
                newmgr.Id = Guid.Empty;
                newmgr.FullName = "Select One";
                mgrs.Insert(0, newmgr);
                individuals = mgrs.ToArray();

                if (individuals.Length == 0)
                {
                    Cursor = Cursors.Default;
                    MessageBox.Show("There are no Connections Online Individuals available for mapping.  Please be sure all Resources are created in Connections Online and have appropriate security settings for access.");
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                else
                {

                    // Example with 5 resources: 15 + 5 * (13 + 15) = 155, plus 23 for the button
                    // and 30 of spacing gives 208. That is at most 480, so the panel gets 150
                    // pixels.
                    nHeightPanel = nTopLabel + (resources.Count * (nHeightControl + nSpacing));
                    nHeightPanel = nHeightPanel + btnOK.Height + (nSpacing * 2);

                    if (nHeightPanel <= nMaxHeight)
                        panel1.Height = nHeightPanel - 58;
                    else
                    {
                        // Example with 20 resources: 15 + 560 + 53 = 628 exceeds 480, so the panel
                        // is capped at 422 and scrolls. The combos are narrowed by 30 pixels to
                        // share the width with the vertical scroll bar.
                        panel1.Height = nMaxHeight - 58;
                        panel1.AutoScroll = true;
                        nWidthCombo = nWidthCombo - 30;                        
                    }

                    this.Height = panel1.Top + panel1.Height + btnOK.Height + (nSpacing * 4);

                    btnOK.Top = panel1.Height + nSpacing;
                    btnCancel.Top = btnOK.Top;

                    // String-typed copy of the user list, used only for Select filters when
                    // matching resources to users.
                    DataTable Individuals = new DataTable("Individuals");
                    Individuals.Columns.Add("ID");
                    Individuals.Columns.Add("FirstName");
                    Individuals.Columns.Add("LastName");
                    Individuals.Columns.Add("FullName");
                    Individuals.Columns.Add("Email");

                    foreach (pIndividual entry in individuals)
                    {
                        DataRow newrow = Individuals.NewRow();
                        newrow["ID"] = entry.Id;
                        newrow["FirstName"] = entry.FirstName;
                        newrow["LastName"] = entry.LastName;
                        newrow["FullName"] = entry.FullName;
                        newrow["Email"] = entry.Email;
                        Individuals.Rows.Add(newrow);
                    }

                    foreach (Resource resource in resources)
                    {
                        if (resource == null)
                            continue;

                        if (String.IsNullOrEmpty(resource.Name))
                        {
                            //if there is no resource name, it is blank and is to be ignored
                        }
                        else
                        {

                            // A stored id is checked against the current list. An unknown id is
                            // cleared, so the resource falls through to the automatic match below.
                            // A known id refreshes Text21 with the user's current full name.
                            if (resource.Text20 != String.Empty)
                            {
                                // Single quotes are doubled because the id is placed inside a
                                // quoted literal in a DataTable filter expression.
                                escapedId = resource.Text20.Replace("'", "''");
                                DataRow[] rows = Individuals.Select("ID='" + escapedId + "'");
                                if (rows.Length == 0)
                                {
                                    resource.Text20 = String.Empty;
                                    resource.Text21 = "Select One";
                                }
                                else
                                {
                                    DataRow match = rows[0];
                                    resource.Text21 = match["FullName"].ToString();
                                }
                            }

                            if (resource.Text20 == String.Empty)
                            {
                                string[] res = GetResName(resource.Name);
                                string query = string.Empty;
                                if (resource.EMailAddress != null)
                                {
                                    // Requires at least one character before the '@', so an
                                    // address starting with '@' adds no e-mail condition.
                                    if (resource.EMailAddress.IndexOf('@') > 0)
                                    {
                                        query += "(Email='" + resource.EMailAddress.Replace("'", "''") + "')";
                                    }
                                }
                                if (res[0] != "#")
                                {
                                    if (query != String.Empty)
                                    {
                                        query += " OR ";
                                    }
                                    // "!" marks a one-word resource name, which is matched on the
                                    // last name alone.
                                    if (res[0] != "!")
                                    {
                                        query += "(FirstName='" + res[0].Replace("'", "''") + "' and LastName='" + res[1].Replace("'", "''") + "')";
                                    }
                                    else
                                    {
                                        query += "(LastName='" + res[1].Replace("'", "''") + "')";
                                    }
                                }
                                DataRow[] rows = Individuals.Select(query);
                                // When several users match, the first row in sorted order wins.
                                // With no match, Text20 stays empty and the row shows "Select
                                // One".
                                if (rows.Length != 0)
                                {
                                    DataRow match = rows[0];
                                    resource.Text20 = match["ID"].ToString();
                                    resource.Text21 = match["FullName"].ToString();
                                }
                            }

                            Label l = new Label();
                            l.Name = "label" + nCount.ToString();
                            l.Text = resource.Name;
                            l.Left = nLeftLabel;
                            // Rows are 28 pixels apart: row 1 sits at 15 and row 2 at 43. The
                            // combo is raised 3 pixels so its text lines up with the label.
                            l.Top = nTopLabel + ((nCount - 1) * (nSpacing + nHeightControl));
                            l.Width = nWidthLabel;
                            l.AutoSize = true;
                            // The resource ID in Tag links the row back to its resource. Assign
                            // casts the combo's Tag to int and passes it to FindResource.
                            l.Tag = resource.ID;
                            panel1.Controls.Add(l);

                            ComboBox c = new ComboBox();
                            // The "comboBox" prefix is what FindCombos looks for, so renaming
                            // these controls breaks Assign.
                            c.Name = "comboBox" + nCount.ToString();
                            c.Tag = resource.ID;
                            c.Left = nLeftCombo;
                            c.Width = nWidthCombo;
                            c.Height = nHeightCombo;
                            c.Top = l.Top - 3;
                            c.TabIndex = this.Controls.Count;
                            c.DropDownStyle = ComboBoxStyle.DropDownList;
                            panel1.Controls.Add(c);

                            // Each combo gets its own array. Binding several combos to one shared
                            // source in the form's BindingContext would share one currency manager
                            // and move all their selections together.
                            individuals = mgrs.ToArray();

                            c.DataSource = individuals;
                            c.DisplayMember = "FullName";
                            c.ValueMember = "ID";

                            if (resource.Text20 == String.Empty)
                            {
                                c.SelectedIndex = c.FindString("Select One");
                            }
                            else
                            {
                                // Selects the user whose id is Text20. If nothing matches, the
                                // result is -1, which leaves the combo with no selection.
                                c.SelectedIndex = Array.FindIndex(individuals, x => x.Id.ToString().Equals(resource.Text20, StringComparison.OrdinalIgnoreCase));
                            }
                           
                            nCount++;

                        }


                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Resets the cursor before the message box; the reset after the catch covers the
                // normal path.
                Cursor = Cursors.Default;
                MessageBox.Show("Could not load Resources.  Error: " + ex.Message, "Error", MessageBoxButtons.OK);
                DialogResult = DialogResult.Cancel;
                this.Close();
            }

            Cursor = Cursors.Default;
        }

        private string[] GetResName(string name)
        {
            // Splits on single spaces. "Mary Ann Smith" gives ["Mary", "Smith"], because a middle
            // word is dropped. "Admin" gives ["!", "Admin"]. "Jane Doe" gives ["Jane", "Doe"].
            string[] words = name.Split(' ');
            string[] res = new string[2];
            res[0] = "#";
            res[1] = "#";
            if (words.Length == 2)
            {
                words.CopyTo(res, 0);
            }
            if (words.Length >= 3)
            {
                res[0] = words[0];
                res[1] = words[2];
            }
            if (words.Length == 1)
            {
                res[0] = "!";
                res[1] = words[0];
            }
            return res;
        }

        /// <summary>
        /// Validates and writes one combo at a time and stops at the first failure. Resources
        /// handled earlier in the same pass keep the values just written.
        /// </summary>
        private bool Assign()
        {
            try
            {
                ComboBox[] combos = FindCombos();

                foreach (ComboBox c in combos)
                {
                    string selectedId = string.Empty;

                    // A row is rejected when it has no selection, an empty value, or the
                    // Guid.Empty placeholder; all three show the same message.
                    if (c.SelectedValue == null)
                    {
                        c.Focus();
                        MessageBox.Show("All Resources must be mapped to a Connections Online User to synchronize. Please use the dropdowns on the right to pick a Connections Online user for each Project Resource.  If the Individual is not listed, please add them in Connections Online before proceeding with this synchronization.", "Resource Error", MessageBoxButtons.OK);
                        return false;
                    }
                    else
                        selectedId = c.SelectedValue.ToString();

                    if (selectedId.Equals(string.Empty))
                    {
                        c.Focus();

                        MessageBox.Show("All Resources must be mapped to a Connections Online User to synchronize. Please use the dropdowns on the right to pick a Connections Online user for each Project Resource.  If the Individual is not listed, please add them in Connections Online before proceeding with this synchronization.", "Resource Error", MessageBoxButtons.OK);
                        return false;
                    }
                    else if (selectedId.Equals(Guid.Empty.ToString()))
                    {
                        c.Focus();
                        MessageBox.Show("All Resources must be mapped to a Connections Online User to synchronize. Please use the dropdowns on the right to pick a Connections Online user for each Project Resource.  If the Individual is not listed, please add them in Connections Online before proceeding with this synchronization.", "Resource Error", MessageBoxButtons.OK);
                        return false;
                    }
                    else if (!AlreadyAssigned((int)(c.Tag), selectedId))
                    {
                        //add the selectedvalue to the text field
                        Resource res = FindResource((int)(c.Tag));
                        if (res == null)
                        {
                            return false;
                        }
                        res.Text20 = selectedId;
                        res.Text21 = c.Text;
                    }
                    else
                    {
                        MessageBox.Show("There are two or more resources mapped to the same Connections Online user.  Please assure each Connections Online user is only mapped to one resouce and continue.", "Resource Error", MessageBoxButtons.OK);
                        return false;
                    }

                }
                return true;
            }
            catch
            {
                MessageBox.Show("All Resources must be mapped to a Connections Online User to synchronize. Please use the dropdowns on the right to pick a Connections Online user for each Project Resource.  If the Individual is not listed, please add them in Connections Online before proceeding with this synchronization.", "Resource Error", MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Returns true when the row of a named resource other than ID has user id s picked, comparing
        /// without regard to case.
        /// </summary>
        private bool AlreadyAssigned(int ID, string s)
        {
            ComboBox[] combos = FindCombos();
            foreach (Resource resource in oProject.Resources)
            {
                if (resource == null)
                {
                    continue;
                }

                if (String.IsNullOrEmpty(resource.Name))
                {
                    //if there is no resource name, it is blank and is to be ignored
                }
                else
                {

                    if (!resource.ID.Equals(ID))
                    {
                        if (Convert.ToString(combos.First(c => c.Tag.Equals(resource.ID)).SelectedValue).ToLower().Equals(s.ToLower()))
                        {
                            //match found
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first resource whose ID equals ID, or null. Assign treats null as a failed
        /// assignment.
        /// </summary>
        private Resource FindResource(int ID)
        {
            foreach (Resource resource in oProject.Resources)
            {
                if (resource == null)
                    continue;
                else if (resource.ID.Equals(ID))
                {
                    return resource;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects controls whose names are longer than 8 characters and start with "comboBox", so
        /// "comboBox1" qualifies and a control named exactly "comboBox" does not. Both the panel
        /// and the form's own controls are searched.
        /// </summary>
        private ComboBox[] FindCombos()
        {
            List<ComboBox> combos = new List<ComboBox>();

            foreach (Control c in panel1.Controls)
            {
                if (c.Name.Length > 8)
                {
                    if (c.Name.Substring(0, 8).Equals("comboBox"))
                    {
                        combos.Add((ComboBox)c);
                    }
                }
            }
            foreach (Control c in this.Controls)
            {
                if (c.Name.Length > 8)
                {
                    if (c.Name.Substring(0, 8).Equals("comboBox"))
                    {
                        combos.Add((ComboBox)c);
                    }
                }
            }

            return combos.ToArray();

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The dialog stays open when Assign fails, so the user can correct the highlighted
            // row.
            if (!Assign())
            {
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sets Cancel without writing anything, but matches written to Text20/Text21 during
            // load remain on the resources.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
    }
}
