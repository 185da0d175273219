namespace CalreNex
{
    using System;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;

    /// <summary>
    /// This partial class controls the Baseline copy and comparison.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the copy button Click event to set the Baseline from the Scheduled dates.
        /// </summary>
        /// <param name="Ctrl">Button reference.</param>
        /// <param name="CancelDefault">true to cancel this button event.</param>
        private void copybutton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (MessageBox.Show("This option will set the Baseline with the latest Scheduled dates.  The Baseline is synchronized with Connections Online Projected date information.\n\nPlease be aware that any Tasks that contain Actual dates will lose Projected date information in this process because MS Project overwrites the Scheduled dates with the Actual dates upon entry.  The only way to prevent this action is to cancel this operation and update the Baseline dates manually for each task.\n\nPress OK to continue with updating Baseline information, or press Cancel to exit without updating.", "Confirm", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                if (oCOL.UseFullLogging) Log.LogToFile("User requested full Baseline Copy");
                this.CopyBaseline();
            }

            Common.GarbageCollection();
        }

        /// <summary>
        /// Copies the Scheduled Start/Finish/Work into the Baseline Start/Finish/Work.
        /// </summary>
        /// <returns>True when the Baseline was saved.</returns>
        private bool CopyBaseline()
        {
            Microsoft.Office.Interop.MSProject.Application app = this.Application;
            Project activeProject = app.ActiveProject;

            string curView = activeProject.CurrentView;

            if (!curView.ToLower().Contains("gantt") && !curView.ToLower().Contains("task"))
            {
                SetView("&Gantt Chart", false);
            }
            else
            {
                SetView(string.Empty, false);
            }

            // Mark changed items before the Baseline is overwritten
            this.CompareBaseline(activeProject);

            app.BaselineSave(true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            this._BaselineUpToDate = true;

            Common.GarbageCollection();
            return true;
        }

        /// <summary>
        /// Marks the tasks whose Baseline differs from the Scheduled values for synchronization.
        /// </summary>
        /// <param name="thisProject">Project to inspect.</param>
        private void CompareBaseline(Project thisProject)
        {
            Task sumTask = thisProject.ProjectSummaryTask;

            if (sumTask != null)
            {
                if (sumTask.BaselineStart.ToString() != sumTask.Start.ToString()
                    || sumTask.BaselineFinish.ToString() != sumTask.Finish.ToString()
                    || sumTask.BaselineWork.ToString() != sumTask.Work.ToString())
                {
                    if (!sumTask.Flag20)
                    {
                        sumTask.Flag20 = true;
                    }
                }
            }

            foreach (Task t in thisProject.Tasks)
            {
                if (t != null)
                {
                    if (t.BaselineStart.ToString() != t.Start.ToString()
                        || t.BaselineFinish.ToString() != t.Finish.ToString()
                        || t.BaselineWork.ToString() != t.Work.ToString())
                    {
                        if (!t.Flag20)
                        {
                            t.Flag20 = true;
                        }
                    }
                }
            }

            Common.GarbageCollection();
        }
    }
}
