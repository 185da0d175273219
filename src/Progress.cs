/*
 * Runs either an import or a synchronization against the remote project service inside a small
 * status window, then closes the window. The constructor stores the service client, project,
 * application, mode and deleted-items list, and the Shown event picks one path, with the add-in's
 * IsSyncing set to true while it runs. Sync hands the work to oCOL.Sync and reports the outcome.
 * Import pulls the remote project, people and tasks, rebuilds them in the open plan, returns the
 * result through oCOL.Boomerang, clears flags and saves. All work runs on the UI thread, so
 * SetStatus repaints the label by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;

namespace CalreNex
{
    public partial class Progress : Form
    {
        Microsoft.Office.Interop.MSProject.Project thisProject;
        COL4 oCOL;
        Microsoft.Office.Interop.MSProject.Application oApp;
        ThisAddIn oAddIn;
        /// <summary>
        /// Chooses the path taken in Progress_Shown: import when true, otherwise synchronization.
        /// </summary>
        private bool _IsImport = false;
        /// <summary>
        /// Only the synchronization path assigns this, so after an import RetVal stays false.
        /// </summary>
        private bool _RetVal = false;
        /// <summary>
        /// Items the caller recorded as deleted, handed unchanged to oCOL.Sync.
        /// </summary>
        private List<DeletedItem> _delItems = null;

        public bool RetVal { get { return _RetVal; } }

        public Progress(COL4 col, Microsoft.Office.Interop.MSProject.Project p, Microsoft.Office.Interop.MSProject.Application app, bool IsImport, List<DeletedItem> delItems, ThisAddIn oAdd)
        {
            InitializeComponent();
            _RetVal = false;
            MaximizeBox = false;
            MinimizeBox = false;
            CenterToScreen();
            oAddIn = oAdd;
            oCOL = col;
            thisProject = p;
            oApp = app;
            _IsImport = IsImport;
            _delItems = delItems;

            // The work starts on Shown rather than here, so the window is already visible before
            // the long blocking call begins.
            this.Shown += new EventHandler(Progress_Shown);

        }

        void Progress_Shown(object sender, EventArgs e)
        {
            if (this._IsImport)
            {
                lblStatus.Text = "Starting Import.";
                lblStatus.Refresh();
                oAddIn.IsSyncing = true;
                ImportProject();
                oAddIn.IsSyncing = false;
                this.Close();
            }
            else
            {
                // Only the sync path listens for progress events; the import path writes its
                // status directly through SetStatus.
                oCOL.ProgressUpdate += new COL4.ProgressHandler(oCOL_ProgressUpdate);
                oAddIn.IsSyncing = true;
                this._RetVal = SynchronizeProject(this.thisProject, this._delItems);
                oCOL.ProgressUpdate -= new COL4.ProgressHandler(oCOL_ProgressUpdate);
                oAddIn.IsSyncing = false;
                this.Close();
            }
        }

        private void oCOL_ProgressUpdate(COL4 col, COL4.ProgressEventArgs e)
        {
            if (e.Message != string.Empty)
            {
                SetStatus(e.Message, true);
            }

            // Lets the sync close the window early; Progress_Shown still calls Close once
            // SynchronizeProject returns.
            if (e.CloseForm == true)
            {
                this.Close();
            }
        }

        private void SetStatus(string s, bool increment)
        {
            this.lblStatus.Text = s;
            this.lblStatus.Refresh();
            // The work blocks the UI thread, so DoEvents is what lets the new text paint; it also
            // runs any other queued messages before the work resumes.
            System.Windows.Forms.Application.DoEvents();
        }

        private bool SynchronizeProject(Microsoft.Office.Interop.MSProject.Project thisProject, List<DeletedItem> delItems)
        {
            Log.LogToFile("SynchronizeProject");

            Guid projectID = Guid.Empty;
            Microsoft.Office.Interop.MSProject.Task projectSummary = thisProject.ProjectSummaryTask;
            try
            {
                // Text11 on the summary task holds the remote project id. A value that is empty,
                // equal to the empty guid, or not a valid guid is cleared to empty before the sync
                // starts.
                if (projectSummary.Text11 == string.Empty || projectSummary.Text11 == Guid.Empty.ToString() || !Common.CheckGuid(projectSummary.Text11))
                {
                    projectSummary.Text11 = string.Empty;
                }
                else
                {
                    projectID = new Guid(projectSummary.Text11);
                }

                // A false result shows oCOL.Error and returns false. An exception thrown anywhere
                // in the block also returns false, after showing its message.
                if (!oCOL.Sync(thisProject, oApp, delItems ))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Project could not be synchronized with Connections Online.  " + oCOL.Error, "Sync Error", MessageBoxButtons.OK);
                    return false;
                }

                Cursor.Current = Cursors.Default;
                SetStatus("Connections Online Synchronization Complete!", true);
                MessageBox.Show("Connections Online Synchronization is Complete!", "Success", MessageBoxButtons.OK);
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Project could not be synchronized with Connections Online.\n\nError: " + e.Message, "Sync Error", MessageBoxButtons.OK);
                return false;
            }

            Cursor.Current = Cursors.Default;
            return true;
        }

        private DateTime FixDate(DateTime d)
        {
            return d.AddHours(-1 * TimeZone.CurrentTimeZone.GetUtcOffset(d).Hours);
        }
        private void ImportProject()
        {
            pProject project = null;

            Microsoft.Office.Interop.MSProject.Task projectSummary = thisProject.ProjectSummaryTask;

            string projectName;
            Microsoft.Office.Interop.MSProject.Tasks tasks;
            try
            {
                // Text11 must hold a valid guid, or this constructor throws. The outer catch then
                // reports the failure, and only the milestone pass at the end still runs.
                Guid pID = new Guid(projectSummary.Text11);

                try { Log.LogToFile("Starting ImportProject for " + pID.ToString()); } catch { }

                pProject[] p;
                pTask[] t;
                pTaskIndividual[] ind;
                // On success this fills the project, task and individual arrays; on false the else
                // branch shows oCOL.Error.
                if (oCOL.GetImportProject(pID, out p, out t, out ind)) 
                {
                    SetStatus("Updating Project Information...", true);
                    // Only the first project in the array is used, so the call must return at
                    // least one.
                    project = p[0];
                    projectName = project.Name;
                    // The plan name is cut to 255 characters before it is assigned.
                    if (projectName.Length > 255)
                    {
                        projectName = project.Name.Substring(0, 255);
                    }

                    thisProject.Name = projectName;

                    // Each listed punctuation character becomes an underscore, so "Plan (v2).x"
                    // becomes "Plan _v2__x". Any exception is swallowed, which can leave the name
                    // only partly replaced.
                    try
                    {
                        projectName = projectName.Replace("'", "_");
                        projectName = projectName.Replace("(", "_");
                        projectName = projectName.Replace(")", "_");
                        projectName = projectName.Replace(".", "_");
                        projectName = projectName.Replace(",", "_");
                        projectName = projectName.Replace("*", "_");
                        projectName = projectName.Replace("[", "_");
                        projectName = projectName.Replace("]", "_");
                        projectName = projectName.Replace("<", "_");
                        projectName = projectName.Replace(">", "_");
                        projectName = projectName.Replace("=", "_");
                        projectName = projectName.Replace("\"", "_");
                        projectName = projectName.Replace("+", "_");
                        projectName = projectName.Replace("/", "_");
                        projectName = projectName.Replace("\\", "_");
                        projectName = projectName.Replace(";", "_");
                        projectName = projectName.Replace(":", "_");
                        // The title is capped at 49 characters; the summary task name below keeps
                        // the full sanitized name.
                        if (projectName.Length > 49)
                        {
                            thisProject.Title = projectName.Substring(0, 49);
                        }
                        else
                        {
                            thisProject.Title = projectName;
                        }
                    }
                    catch { }

                    // Text12 is stamped with the current time here. The Boomerang step reads it as
                    // the last sync time and then overwrites it.
                    projectSummary.Name = projectName;
                    projectSummary.Text12 = Common.getISODateWithTimezone(DateTime.Now);
                    projectSummary.Text15 = project.OrganizationId.ToString();
                    // Baseline dates are written as short date strings in the current culture, so
                    // any time of day is dropped.
                    if (project.StartDateProjected.HasValue) projectSummary.BaselineStart = project.StartDateProjected.Value.Date.ToShortDateString();
                    if (project.EndDateProjected.HasValue) projectSummary.BaselineFinish = project.EndDateProjected.Value.Date.ToShortDateString();

                    //Let's bring in the individuals.
                    Resources resources = thisProject.Resources;
                    // Each remote individual becomes a new resource, with its remote id kept in
                    // Text20.
                    foreach (pTaskIndividual i in ind)
                    {
                        SetStatus("Adding " + i.IndividualFullName + " to Resources.", true);
                        Resource newResource = resources.Add(i.IndividualFullName);
                        newResource.Text20 = i.IndividualId.ToString();

                    }

                    List<pTask> sorted = t.ToList();
                    // Tasks are added in RankOrder, so each task follows its parent; the level
                    // logic below relies on that order.
                    sorted.Sort(delegate(pTask first, pTask next)
                           {
                               return first.RankOrder.CompareTo(next.RankOrder);
                           }
                          );
                    t = sorted.ToArray();

                    // PreviousLevel starts at 1, so a first task at level 1 is neither indented
                    // nor outdented.
                    int CurrentLevel = 0;
                    int PreviousLevel = 1;
                    tasks = thisProject.Tasks;


                    foreach (pTask colTask in t)
                    {
                        SetStatus("Adding Task " + colTask.Name + ".", true);
                        try { Log.LogToFile("[ImportProject 1]  Processing Task: " + colTask.Name + " [" + colTask.Id.ToString() + "]"); } catch { }
                        CurrentLevel = colTask.Level;
                        // Limit name to 255 chars (or Connections Gateway error will occur.
                        string taskName = colTask.Name;
                        if (taskName.Length > 255)
                        {
                            taskName = taskName.Substring(0, 255);
                        }

                        Microsoft.Office.Interop.MSProject.Task newTask = tasks.Add(taskName);
                        // Text20 keeps the remote task id on the new local task.
                        newTask.Text20 = colTask.Id.ToString();
                        newTask.Flag20 = true;

                        //Let's process the Assignments...bear in mind that the individuals were brought in as asignment resources.
                        SetStatus("Adding assignments for Task " + colTask.Name + ".", true);
                        
                        if (colTask.PeopleResponsible != null)
                        {
                            // PeopleResponsible holds entries separated by ';'. Each entry has
                            // four '|' fields: field 0 finds the resource, field 2 is planned work
                            // and field 3 is manual work. Entries with any other field count are
                            // skipped, and so are entries whose resource is not found.
                            string[] assignments = colTask.PeopleResponsible.Split(';');
                            foreach (string s in assignments)
                            {
                                string[] assignmentComponents = s.Split('|');
                                if (assignmentComponents.Length == 4)
                                {
                                   double manualWork = 0;
                                   double plannedWork = 0; 
                                    Resource r = oCOL.FindResource(thisProject, assignmentComponents[0]);
                                    if (r != null)
                                    {
                                        // Creates the assignment by task and resource UniqueID;
                                        // Type.Missing leaves units at their default.
                                        Microsoft.Office.Interop.MSProject.Assignment a = newTask.Assignments.Add(newTask.UniqueID, r.UniqueID, Type.Missing);
                                        manualWork = System.Convert.ToDouble(assignmentComponents[3], System.Globalization.CultureInfo.InvariantCulture);
                                        plannedWork = System.Convert.ToDouble(assignmentComponents[2], System.Globalization.CultureInfo.InvariantCulture);

                                        try
                                        {
                                            // Hours are multiplied by 60 because Project stores
                                            // work in minutes; a planned value of 2.5 gives 150.
                                            a.BaselineWork = plannedWork * 60;
                                            a.Work = plannedWork * 60;
                                        }
                                        catch
                                        {
                                            Log.LogToFile(string.Format("Could not set new assignment Baseline work for Task {0}.", newTask.Name));
                                        }
                                        // With UseNo20, manual work is stored unscaled in
                                        // Number20. Otherwise it goes to ActualWork in minutes,
                                        // and only on active tasks.
                                        if (oCOL.UseNo20)
                                        {
                                            a.Number20 = manualWork;
                                        }
                                        else
                                        {
                                            if (newTask.Active)
                                            {
                                                try
                                                {
                                                    a.ActualWork = manualWork * 60;
                                                }
                                                catch
                                                {
                                                    Log.LogToFile(string.Format("Could not set new assignment Actual work for Task {0}.", newTask.Name));
                                                }
                                            }
                                        }
                                    }

                                }

                            }
                        }

                        // The projected dates set both the scheduled dates and the baseline dates.
                        if (colTask.StartDateProjected.HasValue) 
                        {
                            newTask.Start = colTask.StartDateProjected.Value.ToShortDateString();
                            newTask.BaselineStart = colTask.StartDateProjected.Value.ToShortDateString();
                        }

                        if (colTask.EndDateProjected.HasValue) 
                        {
                            newTask.Finish = colTask.EndDateProjected.Value.ToShortDateString();
                            newTask.BaselineFinish = colTask.EndDateProjected.Value.ToShortDateString();
                        }

                        if (colTask.StartDateActual.HasValue) newTask.ActualStart = colTask.StartDateActual.Value.ToShortDateString();
                        if (colTask.EndDateActual.HasValue) newTask.ActualFinish = colTask.EndDateActual.Value.ToShortDateString();

                        //This Is overwritten by the assignments, but we need something useful here.
                        double work = 0;
                        // Every assignment on the task gets the task's baseline and actual dates.
                        // Each assignment's baseline work is also added up for the task total.
                        foreach (Microsoft.Office.Interop.MSProject.Assignment a in newTask.Assignments)
                        {
                            if (colTask.StartDateProjected.HasValue) a.BaselineStart = colTask.StartDateProjected.Value.ToShortDateString();
                            if (colTask.EndDateProjected.HasValue) a.BaselineFinish = colTask.EndDateProjected.Value.ToShortDateString();

                            if (colTask.StartDateActual.HasValue)
                            {
                                a.ActualStart = colTask.StartDateActual.Value.ToShortDateString();
                            }
                            else
                            {
                                // "NA" is Project's text for no date, so a task without an actual
                                // start gets an empty actual start on its assignments.
                                a.ActualStart = "NA";
                            }


                            if (colTask.EndDateActual.HasValue)
                            {
                                a.ActualFinish = colTask.EndDateActual.Value.ToShortDateString();
                            }
                            else
                            {
                                a.ActualFinish = "NA";
                            }

                            work += ((double)(a.BaselineWork));
                        }
                        // The task baseline is the sum of its assignments, in minutes; assignments
                        // of 150 and 480 give 630.
                        newTask.BaselineWork = work;


                        //Indenting and Outdenting here
                        // If the task has a higher level than it's predecessor, indent it.
                        // If the task has a lower level than it's predecessor, outdent it until it's level is where it needs to be.
                        if (CurrentLevel < PreviousLevel)
                        {
                            // Steps back one outline level per level of difference; going from
                            // level 3 to level 1 outdents twice.
                            int diff = PreviousLevel - CurrentLevel;
                            for (int i = 0; i < diff; i++) newTask.OutlineOutdent();
                        }
                        else if (CurrentLevel > PreviousLevel)
                        {
                            // Indents only once, however large the jump in level.
                            newTask.OutlineIndent();
                        }

                        PreviousLevel = CurrentLevel;

                        //Set the milestone flag
                        try
                        {
                            Log.LogToFile("[ImportProject 2] Processing Task: " + colTask.Name + " - Setting Milestone to " + colTask.Milestone.ToString() + " Duration is " + newTask.Duration.ToString());
                        }
                        catch { }

                        oApp.SetTaskField("Milestone", "No", Type.Missing, Type.Missing, newTask.ID, Type.Missing);

                        // Milestone is first forced to No, then set to Yes only for milestones.
                        // Flag18 keeps the intended value so the final pass can apply it again.
                        if (colTask.Milestone == true) oApp.SetTaskField("Milestone", "Yes", Type.Missing, Type.Missing, newTask.ID, Type.Missing);

                        newTask.Flag18 = colTask.Milestone;

                        try
                        {
                            Log.LogToFile("[ImportProject 3] After setting Milestone: " + newTask.Name + " - Milestone is " + newTask.Milestone.ToString() + " and  Duration is " + newTask.Duration.ToString());
                        }
                        catch { }

                    }

                    //Let's make one court run to get the full pID back...
                    string pIDConcat = string.Empty;
                    try
                    {
                        SetStatus("Sending updated items back to Connections Online.", true);
                        DateTime? lastSync = null;
                        DateTime t0;
                        if (Common.TryDateTimeFromISOString(thisProject.ProjectSummaryTask.Text12, out t0))
                        {
                            lastSync = t0;
                        }
                        // Sends the plan back using the last sync time from Text12. A null result
                        // means nothing was returned, and the current time is used instead.
                        pProjectSync ps = oCOL.Boomerang(thisProject, pID, lastSync, out pIDConcat);
                        if (ps == null)
                        {
                            lastSync = DateTime.Now;//We assumed nothing changed;	
                        }
                        else
                        {
                            lastSync = ps.LastSync;
                        }

                        SetStatus("Resetting Project Flags.", true);
                        // Flags are cleared before the sync time is stored and the file is saved,
                        // so the saved file holds both.
                        oCOL.ClearFlags(thisProject);

                        if (lastSync.HasValue)
                            thisProject.ProjectSummaryTask.Text12 = Common.getISODateWithTimezone(lastSync.Value);

                        SetStatus("ImportProject - Complete.  Saving File...", true);
                        Common.SaveProjectFile(thisProject);
                    }
                    catch (Exception e)
                    {
                        // A failure at any step in this block skips the steps after it, including
                        // the save. The imported tasks stay in the plan.
                        Cursor.Current = Cursors.Default;
                        SetStatus("Process Failed.", false);

                        MessageBox.Show("Import from Connections Online failed on Boomerang phase due to following error: " + e.Message +
                            "  This means that MS Project may have made some changes on import that were not sent back to Connections Online.  " +
                            "Please try the import again or contact an administrator.", "Error", MessageBoxButtons.OK);
                    }

                }

                else
                {
                    Cursor.Current = Cursors.Default;
                    SetStatus("Process Failed.", false);
                    MessageBox.Show(oCOL.Error, "Error", MessageBoxButtons.OK);
                }
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                SetStatus("Process Failed.", false);
                MessageBox.Show("Could not import project from Connections Online due to following error: " + e.Message, "Error", MessageBoxButtons.OK);
            }


            
            // Runs whether the import succeeded or failed, setting every task's milestone state
            // again from Flag18. The Tasks collection returns null for blank rows, which are
            // skipped.
            System.Windows.Forms.Application.DoEvents();
            tasks = thisProject.Tasks;
            foreach (Microsoft.Office.Interop.MSProject.Task t in tasks)
            {
                if (t == null) continue;
                if (t.Flag18)
                {
                    oApp.SetTaskField("Milestone", "Yes", Type.Missing, Type.Missing, t.ID, Type.Missing);
                }
                else
                {
                    oApp.SetTaskField("Milestone", "No", Type.Missing, Type.Missing, t.ID, Type.Missing);
                }
            }

            // Every exit path puts the cursor back to the default.
            Cursor.Current = Cursors.Default;
        }

    }
}
