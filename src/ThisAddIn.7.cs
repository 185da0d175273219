namespace CalreNex
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class controls the Synchronize Button.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the ViewButton Click event to switch between gantt and assignment and resource sheets.
        /// </summary>
        /// <param name="Ctrl">Reference to the button in the ribbon bar.</param>
        /// <param name="CancelDefault">Indicates whether to ignore this event and cancel.</param>
        private void viewbutton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            string curView = this.Application.ActiveProject.CurrentView;

            if (!curView.ToLower().Contains("gantt") && !curView.ToLower().Contains("task"))
            {
                SetView("&Gantt Chart");
            }
            else
            {
                SetView();
            }

            Common.GarbageCollection();
        }

        private DialogResult ConfirmBaseline()
        {
            return MessageBox.Show("Would you like to set the Baseline before syncing to Connections?  This action will copy the Start/Finish/Work scheduled columns into Baseline Start/Finish/Work columns which will synchronize with Connections Online Projected information.\n\nPlease be aware that any Tasks that contain Actual dates will lose Projected date information in this process because MS Project overwrites the Scheduled dates with the Actual dates upon entry.  The only way to prevent this action is to cancel this operation and update the Baseline dates manually for each task before synchronization. \n\nPress Yes to update the Baseline, press No to synchronize with the current Baseline values, or press Cancel to exit the synchronization.", "Confirm Baseline", MessageBoxButtons.YesNoCancel);
        }

        /// <summary>
        /// Handles the newbutton Click event (NewSync).
        /// </summary>
        /// <param name="Ctrl">Button reference.</param>
        /// <param name="CancelDefault">true to cancel this button event.</param>
        /// <remarks>This button will prompt the user for a Project UUID to synchronize from COL a brand new project.</remarks>
        private void NewSyncButtonClick2(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Create new project
            Project newProject = this.Application.Projects.Add(missing, missing, missing);

            newProject.Name = "New MS Project " + this.Application.Projects.Count.ToString() + " from Connections Online";

            Cursor.Current = Cursors.WaitCursor;

            // Logic
            if (newProject != null)
            {
                if (!oCOL.IsInit)
                {
                    if (!oCOL.Init())
                    {
                        if (oCOL.Error.Equals(oCOL.PROMPTFORLOGIN))
                        {
                            Cursor.Current = Cursors.Default;
                            //First time Data Validation
                            Login lg = new Login(oCOL);
                            DialogResult dgr = lg.ShowDialog();
                            lg.Dispose();

                            if (dgr.Equals(DialogResult.Cancel))
                            {
                                CancelDefault = true;
                                Ctrl.Enabled = true;

                                Common.GarbageCollection();
                                return;
                            }
                        }
                    }
                }

                bool boo = false;

                if (!oCOL.ValidateLogin(oCOL.Username, oCOL.Password, false, out FeatureProject, out boo))
                {
                    Cursor.Current = Cursors.Default;
                    Login lg = new Login(oCOL);
                    DialogResult dgr = lg.ShowDialog();
                    lg.Dispose();

                    if (dgr.Equals(DialogResult.Cancel))
                    {
                        CancelDefault = true;
                        Ctrl.Enabled = true;

                        Common.GarbageCollection();
                        return;
                    }
                }
                else
                {
                    // Logged in but the feature is not enabled
                    if (!FeatureProject)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("This Connections Online site is not enabled.  Please contact the Connections Online administrator or enter a different login.", "Site Not Available", MessageBoxButtons.OK);

                        Login lg = new Login(oCOL);
                        DialogResult dgr = lg.ShowDialog();
                        lg.Dispose();

                        if (dgr.Equals(DialogResult.Cancel))
                        {
                            CancelDefault = true;
                            Ctrl.Enabled = true;

                            Common.GarbageCollection();
                            return;
                        }
                    }
                }

                Cursor.Current = Cursors.Default;
                this.IsImport = true;
                Sync sy = new Sync(oCOL, newProject, true);
                DialogResult dr = sy.ShowDialog();
                sy.Dispose();

                if (dr.Equals(DialogResult.Cancel) || string.IsNullOrEmpty(newProject.ProjectSummaryTask.Text11))
                {
                    this.IsImport = false;
                    CancelDefault = true;
                    Ctrl.Enabled = true;

                    Common.GarbageCollection();
                    return;
                }

                this.IsImport = false;
            }
            else
            {
                MessageBox.Show("Could not create a new Project file.  Please check MS Project is open and functioning and try again.", "New Project", MessageBoxButtons.OK);
                CancelDefault = true;
                Ctrl.Enabled = true;

                Common.GarbageCollection();
                return;
            }

            IsCOL4Sync = true;
            Progress fp = new Progress(this.oCOL, Application.ActiveProject, Application, true, this._DeletedItems, this);
            fp.FormClosed += new FormClosedEventHandler(this.fp_FormClosed);
            fp.Show();
            IsCOL4Sync = false;

            Cursor.Current = Cursors.Default;
            CancelDefault = true;

            Common.GarbageCollection();
        }

        /// <summary>
        /// Handles the syncbutton Click event (Synchronize).
        /// </summary>
        /// <param name="Ctrl">Button reference.</param>
        /// <param name="CancelDefault">true to cancel this button event.</param>
        /// <remarks>
        ///     <para>This button will extract all new projects data from the Connections Online application.</para>
        ///     <para>This process is qualified by checking for a valid project data structure.</para>
        ///     <para>This process will also confirm the user's Baseline intentions before proceeding forward.</para>
        /// </remarks>
        private void SyncButtonClick2(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Project thisProject = Application.ActiveProject;

            if (thisProject == null)
            {
                MessageBox.Show("Please open a project first.", "No Project", MessageBoxButtons.OK);
                CancelDefault = true;
                Ctrl.Enabled = true;

                Common.GarbageCollection();
                return;
            }

            this.StartSync(thisProject, false);

            Ctrl.Enabled = true;
            CancelDefault = true;

            Common.GarbageCollection();
        }

        /// <summary>
        /// Starts the synchronization process with Connections Online.
        /// </summary>
        /// <param name="thisProject">The Project to use for synchronization.</param>
        /// <param name="showmodal">If synchronization progress report is to be displayed modally.</param>
        /// <returns>Boolean</returns>
        /// <remarks>
        ///     <para>This process contains most of the program logic.</para>
        ///     <para>This is the workhorse function for the entire project.</para>
        /// </remarks>
        private bool StartSync(Project thisProject, bool showmodal)
        {
            bool isnew = false;
            DialogResult dlg;

            Cursor.Current = Cursors.WaitCursor;
            
            if (!oCOL.IsInit)
            {
                if (!oCOL.Init())
                {
                    if (oCOL.Error.Equals(oCOL.PROMPTFORLOGIN))
                    {
                        Cursor.Current = Cursors.Default;
                        //First time Data Validation
                        Login lg = new Login(oCOL);
                        dlg = lg.ShowDialog();
                        lg.Dispose();

                        if (dlg.Equals(DialogResult.Cancel))
                        {
                            Common.GarbageCollection();
                            return false;
                        }
                    }
                }
            }

            bool boo = false;

            if (!oCOL.ValidateLogin(oCOL.Username, oCOL.Password, false, out FeatureProject, out boo))
            {
                Cursor.Current = Cursors.Default;
                Login lg = new Login(oCOL);
                dlg = lg.ShowDialog();
                lg.Dispose();

                if (dlg.Equals(DialogResult.Cancel))
                {
                    Common.GarbageCollection();
                    return false;
                }
            }
            else
            {
                // Logged in but the feature is not enabled
                if (!FeatureProject)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("This Connections Online site is not enabled.  Please contact the Connections Online administrator or enter a different login.", "Site Not Available", MessageBoxButtons.OK);

                    Login lg = new Login(oCOL);
                    dlg = lg.ShowDialog();
                    lg.Dispose();

                    if (dlg.Equals(DialogResult.Cancel))
                    {
                        Common.GarbageCollection();
                        return false;
                    }
                }
            }

            this.ClearNewResources(thisProject);
            this.ClearNewTasks(thisProject);
            Cursor.Current = Cursors.WaitCursor;

            // thisProject Init and validation

            // cleanup to avoid null checks
            if (string.IsNullOrEmpty(thisProject.ProjectSummaryTask.Text11))
            {
                thisProject.ProjectSummaryTask.Text11 = string.Empty;
            }

            // This project is fresh, need to map to COL
            if (!Common.CheckGuid(thisProject.ProjectSummaryTask.Text11))
            {
                isnew = true;

                if (oCOL.KeepBaselineSynced)
                {
                    Log.LogToFile("Automatic baseline copy before new synchronization");

                    if (!CopyBaseline())
                    {
                        Common.GarbageCollection();
                        return false;
                    }
                }
                else
                {
                    if (!this._BaselineUpToDate)
                    {
                        // Still want to do this for new projects
                        DialogResult dr = this.ConfirmBaseline();

                        if (dr.Equals(DialogResult.Cancel))
                        {
                            Common.GarbageCollection();
                            return false;
                        }

                        if (dr.Equals(DialogResult.Yes))
                        {
                            if (this.CopyBaseline() == false)
                            {
                                Common.GarbageCollection();
                                return false;
                            }
                        }
                    }
                }

                Cursor.Current = Cursors.Default;
                Sync sy = new Sync(oCOL, thisProject, false);
                dlg = sy.ShowDialog();
                sy.Dispose();

                if (dlg.Equals(DialogResult.Cancel))
                {
                    Common.GarbageCollection();
                    return false;
                }
            }

            Cursor.Current = Cursors.WaitCursor;
            // Can't have any floating resources, case 2945
            foreach (Resource r in thisProject.Resources)
            {
                if (r != null && !string.IsNullOrEmpty(r.Name) && !Common.CheckGuid(r.Text20))
                {
                    Cursor.Current = Cursors.Default;
                    Resource3 rs = new Resource3(thisProject, oCOL, "All resources have not been mapped to Connections Online.  Please do this and try again.");
                    dlg = rs.ShowDialog();
                    rs.Dispose();

                    if (dlg.Equals(DialogResult.Cancel))
                    {
                        Common.GarbageCollection();
                        return false;
                    }
                }
            }

            Cursor.Current = Cursors.WaitCursor;

            if (oCOL.KeepBaselineSynced && !isnew)
            {
                Log.LogToFile("Automatic baseline copy before not-new synchronization");
                if (!CopyBaseline())
                {
                    Common.GarbageCollection();
                    return false;
                }
            }

            //Bug with formula not triggering sync flag in some situations
            AssignmentWorkaround();

            Progress frmProgress = new Progress(oCOL, Application.ActiveProject, Application, false, this._DeletedItems, this);
            frmProgress.FormClosed += new FormClosedEventHandler(this.fp_FormClosed);
            IsCOL4Sync = true;

            if (showmodal)
            {
                frmProgress.ShowDialog();
            }
            else
            {
                frmProgress.Show();
            }

            IsCOL4Sync = false;

            Common.GarbageCollection();
            return frmProgress.RetVal;
        }

        /// <summary>
        /// Determines if a specific COL ID exists already in a single MS Project file.
        /// </summary>
        /// <param name="p">Project to inspect.</param>
        /// <param name="colID">COL ID to find.</param>
        /// <param name="ID">Unique ID of representative MS Project item.</param>
        /// <returns>True if exists, False otherwise.</returns>
        private bool AlreadyExists(Project p, string colID, int ID)
        {
            foreach (Task t in p.Tasks)
            {
                if (t != null && t.Text20 == colID && t.UniqueID != ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears styling from the ADDED tasks.
        /// </summary>
        /// <param name="thisProject">Project to clear the ADDED styling from.</param>
        /// <remarks>
        ///     <para>There are two ways to qualify the object as a NEW or ADDED item:</para>
        ///     <para>#1 - Through MSP's events tasks are flagged as NEW.</para>
        ///     <para>#2 - By creating an array of unique new task attributes, a collection of custom new items is obtained.</para>
        ///     <para>This method uses event #2 to clear the color.</para>
        /// </remarks>
        private void ClearNewTasks(Project thisProject)
        {
            try
            {
                if (this._NewTasks.Count > 0)
                {
                    if (oCOL.UseFullLogging) Log.LogToFile("Clear New Tasks");
                    Tasks tasks = thisProject.Tasks;
                    if (tasks != null)
                    {
                        foreach (int id in this._NewTasks)
                        {
                            Task tsk = tasks[id];
                            if (tsk != null)
                            {
                                // Remove any new tasks that have the same Guid (i.e. the user copied and pasted a task)
                                if (!string.IsNullOrEmpty(tsk.Text20) && AlreadyExists(thisProject, tsk.Text20, tsk.UniqueID))
                                {
                                    if (oCOL.UseFullLogging) Log.LogToFile("ClearNewTask: Clearing Guid from Task " + tsk.Name);
                                    tsk.Text20 = string.Empty;
                                }
                                if (Convert.ToBoolean(tsk.Flag20) == false)
                                {
                                    tsk.Flag20 = true;
                                }
                            }
                        }
                    }

                    this._NewTasks.Clear();
                }
            }
            catch
            {
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Clears styling from the ADDED resources.
        /// </summary>
        /// <param name="thisProject">Project to clear the ADDED styling from.</param>
        /// <remarks>
        ///     <para>There are two ways to qualify the object as a NEW or ADDED item:</para>
        ///     <para>#1 - Through MSP's events resources are flagged as NEW.</para>
        ///     <para>#2 - By creating an array of unique new resource attributes, a collection of custom new items is obtained.</para>
        ///     <para>This method uses event #2 to clear the color.</para>
        /// </remarks>
        private void ClearNewResources(Project thisProject)
        {
            try
            {
                if (this._NewResources.Count > 0)
                {
                    Resources res = thisProject.Resources;
                    foreach (int id in this._NewResources)
                    {
                        Resource resnew = res[id];
                        if (resnew != null)
                        {
                            // New resources do not keep a Guid
                            if (!string.IsNullOrEmpty(resnew.Text20))
                            {
                                resnew.Text20 = string.Empty;
                            }

                            // Flag20 of 0 causes required runtime marking (setting again).
                            if (Convert.ToBoolean(resnew.Flag20) == false)
                            {
                                resnew.Flag20 = true;
                            }
                        }
                    }

                    this._NewResources.Clear();
                }
            }
            catch
            {
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Extracted code to remove duplicated in the two synchronization buttons.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        private void fp_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closed Form Events
            try
            {
                Form logform = (Form)sender;
                logform.Visible = false;
                logform.Dispose();
            }
            catch
            {
            }

            IsCOL4Sync = false;
            syncbutton.Enabled = true;
            newbutton.Enabled = true;
            Cursor.Current = Cursors.Default;

            Common.GarbageCollection();
        }
    }
}
