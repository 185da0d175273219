/*
 * Breaks the link between the active project and Connections Online after the user confirms. It
 * clears the summary task's Text11–Text15, resets Flag20 on named resources and on tasks, blanks
 * Text20/Text21 on tasks and their assignments, and then saves the file. IsDisconnect is raised
 * for the whole run, so the change handlers in the event partial return early instead of
 * re-marking items for sync. Because IsLinkedToCOL tests Text11 with Common.CheckGuid, the project
 * is no longer treated as linked afterwards.
 */
namespace CalreNex
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using Microsoft.Office.Tools;

    /// <summary>
    /// This partial class contains the disconnect button and related methods.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Handles the disconnect button click event.
        /// </summary>
        /// <param name="Ctrl">Reference to the button in the ribbon bar.</param>
        /// <param name="CancelDefault">Indicates whether to ignore this event and cancel.</param>
        /// <remarks>This method will remove the link to Connections Online.</remarks>
        private void DisconnectButtonClick(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Don't perform logic twice
            CancelDefault = true;

            // Get a couple variables for easy reference
            Project thisProject = this.Application.ActiveProject;
            // With no open project the method re-enables the button and returns before
            // IsDisconnect is set.
            if (thisProject == null)
            {
                System.Windows.Forms.MessageBox.Show("Please open a project before using this option.", "No Project", MessageBoxButtons.OK);
                Ctrl.Enabled = true;

                Common.GarbageCollection();
                return;
            }
            Task thisSum = thisProject.ProjectSummaryTask;

            // The before-change handlers for tasks, resources and assignments check this flag
            // first. It is cleared again after the prompt on every path, including a No answer and
            // a caught error.
            IsDisconnect = true;
            // Begin work
            Cursor.Current = Cursors.WaitCursor;
            // Answering No leaves the project untouched and unsaved.
            if (MessageBox.Show("Are you sure you wish to no longer synchronize this file with Connections Online?  This will cause your Project file to save.  \n\nNote: The Connections Online project will not be removed or altered by disconnecting.", "Confirm Disconnect", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // A failure reading Text11 or writing the log is swallowed, so logging can never
                // stop the disconnect.
                try
                {
                    Log.LogToFile("Disconnect Project from COL started: "
                        + thisProject.FullName + " [" + thisSum.Text11.ToString() + "]");
                }
                catch
                {
                }

                // Any exception while clearing or saving goes to the catch below, which shows
                // ex.Message. Fields already cleared before the failure stay cleared in the open
                // project.
                try
                {
                    // Clear tags
                    thisSum.Text11 = string.Empty;
                    // Text11 was cleared just above, which is the field IsLinkedToCOL tests.
                    thisSum.Text12 = string.Empty;
                    thisSum.Text13 = string.Empty;
                    thisSum.Text14 = string.Empty;
                    thisSum.Text15 = string.Empty;

                    // Reset flags
                    foreach (Resource r in thisProject.Resources)
                    {
                        // Resources without a name are skipped. Flag20 is only written when it is
                        // set, so unflagged resources are not modified.
                        if (r != null && !string.IsNullOrEmpty(r.Name))
                        {
                            if (Convert.ToBoolean(r.Flag20) == true)
                            {
                                r.Flag20 = false;
                            }
                        }
                    }

                    foreach (Task tsk in thisProject.Tasks)
                    {
                        // Null entries in the task collection are skipped. Only non-null tasks and
                        // their non-null assignments are cleared.
                        if (tsk != null)
                        {
                            // Clear task tags
                            tsk.Text20 = string.Empty;
                            tsk.Text21 = string.Empty;

                            if (Convert.ToBoolean(tsk.Flag20) == true)
                            {
                                tsk.Flag20 = false;
                            }

                            foreach (Assignment asg in tsk.Assignments)
                            {
                                if (asg != null)
                                {
                                    // Clear Assignment tags
                                    asg.Text20 = string.Empty;
                                    asg.Text21 = string.Empty;
                                }
                            }
                        }
                    }

                    // The save happens after all fields are cleared, as the confirmation prompt
                    // warns.
                    Common.SaveProjectFile(thisProject);

                    Cursor.Current = Cursors.Default;

                    MessageBox.Show("This project has been successfully disconnected from Connections Online.  Use the Synchronize Now button to establish a new link.", "Disconnect", MessageBoxButtons.OK);

                    try
                    {
                        // Log to file
                        Log.LogToFile("Disconnect completed: " + thisProject.FullName);
                    }
                    catch
                    {
                    }
                }
                catch (Exception ex)
                {
                    // The wait cursor is dropped before the error dialog is shown.
                    Cursor.Current = Cursors.Default;

                    MessageBox.Show("Could not disconnect the project due to error: " + ex.Message, "Error", MessageBoxButtons.OK);
                }
            }

            Cursor.Current = Cursors.Default;
            IsDisconnect = false;

            // Force cleanup of lingering unmanaged VSTO object references
            Common.GarbageCollection();
        }
    }
}
