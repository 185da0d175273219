/*
 * Checks the add-in's menu jobs that need no service: the menu and shutdown, change tracking
 * through Flag20, the deletion log, the Text30 list of new assignments, closing with unsynced
 * deletions, Set View, Copy Baseline, Disconnect, About and Options. Each test builds its own
 * Session on the UI thread, queues the dialogs it expects before the action that shows them, and
 * disposes the session itself. Link marks the plan linked by writing ids straight into fields, so
 * tracking starts without a synchronization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalreNex;
using ProjectHost;
using Xunit;
using static CalreNex.Tests.Harness;

namespace CalreNex.Tests
{
    /// <summary>The jobs that need only the host: start, change tracking, view, baseline, disconnect, about, options.</summary>
    public class HostJobsTests
    {
        /// <summary>
        /// The add-in's private log of deletions that the next synchronization must send.
        /// </summary>
        static List<DeletedItem> Deleted(Session s) { return Reflect.Field<List<DeletedItem>>(s.AddIn, "_DeletedItems"); }

        [Fact]
        public void Start_ShowsTheMenuWithEveryButton_AndCloseShutsDown()
        {
            OnUi(() =>
            {
                Session s = new Session();
                // Shows the host's main window so that closing it runs the shutdown path.
                MainForm window = new MainForm(s.App, s.AddIn);
                window.Show();
                ToolStripMenuItem menu = window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Connections Online");
                // Exact captions in menu order; an added, removed or renamed button fails this.
                Assert.Equal(new[] { "Login", "Synchronize Now", "New Project from Connections Online", "Import Resources", "Disconnect", "Set View",
                    "Copy Baseline", "Options", "About", "Validate" }, menu.DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text));
                s.Link();
                s.Task("Design").Delete();
                // Queued now but answered on Close: deletions since the last synchronization make
                // closing ask, and No closes without syncing.
                Press("No", "deleted since the last synchronization");
                window.Close();
                // Shutdown closed every open project and dropped the add-in's menu reference.
                Assert.Empty(s.App.OpenProjects);
                Assert.Null(Reflect.Field<object>(s.AddIn, "COLMenu"));
            });
        }

        [Fact]
        public void ChangeTracking_MarksTheTaskItsParentsAndLinkedTasks_OnlyWhenLinked()
        {
            OnUi(() =>
            {
                Session s = new Session();
                // Before Link the plan is not linked, so this edit leaves the task unflagged.
                s.Task("Code").Start = "2027-01-08";
                Assert.False((bool)s.Task("Code").Flag20);

                s.Link();
                s.Task("Code").Start = "2027-01-11";
                // Editing a linked task flags the task itself, its parent and its predecessor.
                Assert.True((bool)s.Task("Code").Flag20);
                Assert.True((bool)s.Task("Build").Flag20);
                Assert.True((bool)s.Task("Design").Flag20);   // its predecessor
                s.Dispose();
            });
        }

        [Fact]
        public void ChangeTracking_NewTasksAndResourcesAreFlaggedWhenTheSelectionMoves()
        {
            OnUi(() =>
            {
                Session s = new Session();
                s.Link();
                // The new task and resource are not flagged when created.
                HostTask task = s.Plan.AddTask("Test", Type.Missing);
                HostResource res = s.Plan.AddResource("Mary Major");
                // Moving the selection, first to a task and then to resources, is what flags the
                // pending new items.
                s.App.Select(new[] { s.Task("Design") }, Microsoft.Office.Interop.MSProject.PjMouseDownSelect.pjSelectTask);
                s.App.Select(new HostTask[0], Microsoft.Office.Interop.MSProject.PjMouseDownSelect.pjSelectResource);
                Assert.True((bool)task.Flag20);
                Assert.True((bool)res.Flag20);
                // The private list of pending new task ids is emptied once they are flagged.
                Assert.Empty(Reflect.Field<List<int>>(s.AddIn, "_NewTasks"));
                s.Dispose();
            });
        }

        [Fact]
        public void ChangeTracking_DeletionsAreLoggedAsTheSyncReadsThem()
        {
            OnUi(() =>
            {
                Session s = new Session();
                s.Link();
                // Log entries hold lowercased ids, with the plan's GUID as ProjectID.
                string guid = s.Plan.Summary.Guid.ToLower();
                HostTask code = s.Task("Code");
                HostAssignment asg = code.AssignmentList.Single();
                string john = asg.Resource.Text20.ToLower();
                // Each deletion logs one entry: an assignment by its task id in ID1 and resource
                // id in ID2, a resource or task by its own id with ID2 empty.
                asg.Delete();
                HostResource jane = s.Plan.ResourceList.Single(r => r.Name == "Jane Doe");
                jane.Delete();
                string design = s.Task("Design").Text20.ToLower();
                s.Task("Design").Delete();

                List<DeletedItem> items = Deleted(s);
                Assert.Equal(3, items.Count);
                Assert.Contains(items, d => d.Type == DeletedItem.DeletedItemTypeEnum.ditAssignment && d.ID1 == code.Text20.ToLower() && d.ID2 == john && d.ProjectID == guid);
                Assert.Contains(items, d => d.Type == DeletedItem.DeletedItemTypeEnum.ditResource && d.ID1 == jane.Text20.ToLower() && d.ID2 == "");
                Assert.Contains(items, d => d.Type == DeletedItem.DeletedItemTypeEnum.ditTask && d.ID1 == design && d.ID2 == "");
                ThisAddIn addIn = (ThisAddIn)s.AddIn;
                // The lookup finds the logged assignment by project, task, resource and type, and
                // fails for a different resource id.
                Assert.True(addIn.AlreadyDeleted(guid, code.Text20, john, DeletedItem.DeletedItemTypeEnum.ditAssignment));
                Assert.False(addIn.AlreadyDeleted(guid, code.Text20, jane.Text20, DeletedItem.DeletedItemTypeEnum.ditAssignment));
                // Counts are per type within the project: one resource, one task.
                Assert.Equal(1, addIn.DeletedItemCount(guid, items, DeletedItem.DeletedItemTypeEnum.ditResource));
                Assert.Equal(1, addIn.DeletedItemCount(guid, items, DeletedItem.DeletedItemTypeEnum.ditTask));
                s.Dispose();
            });
        }

        [Fact]
        public void ChangeTracking_NewAssignmentsAreListedInText30_AndSaveFlagsTheirTasks()
        {
            OnUi(() =>
            {
                Session s = new Session();
                s.Link();
                HostTask design = s.Task("Design");
                HostResource john = s.Plan.ResourceList.Single(r => r.Name == "John Smith");
                HostResource jane = s.Plan.ResourceList.Single(r => r.Name == "Jane Doe");
                // Text30 lists the UniqueIDs of assignments added since the last save, joined by
                // ';' in the order added; ids 12 and 13 would give "12;13".
                HostAssignment kept = s.Plan.AddAssignment(s.Task("Code"), jane);
                HostAssignment added = s.Plan.AddAssignment(design, john);
                Assert.Equal(kept.UniqueID + ";" + added.UniqueID, s.Plan.Summary.Text30);
                // Deleting an assignment that existed before leaves Text30 alone; deleting a new
                // one takes its id out.
                design.AssignmentList.First().Delete();   // not a new one
                added.Delete();
                Assert.Equal(kept.UniqueID.ToString(), s.Plan.Summary.Text30);

                // Saving flags the tasks of the listed assignments, empties Text30 and writes the
                // plan file.
                s.App.FileSave();
                Assert.True((bool)s.Task("Code").Flag20);
                Assert.True((bool)design.Flag20);
                Assert.Equal("", s.Plan.Summary.Text30);
                Assert.True(File.Exists(s.Plan.Path));
                s.Dispose();
            });
        }

        [Fact]
        public void Close_WithUnsyncedDeletions_AsksFirst()
        {
            OnUi(() =>
            {
                Session s = new Session();
                s.Link();
                s.Task("Design").Delete();
                // Cancel keeps the project open, so CloseProject returns false; the second close
                // asks again.
                Press("Cancel", "deleted since the last synchronization");
                Assert.False(s.App.CloseProject(s.Plan));
                Press("No", "deleted since the last synchronization");
                Assert.True(s.App.CloseProject(s.Plan));
                s.Dispose();
            });
        }

        [Fact]
        public void View_ShowsTheGanttChartWithTheColumnsCOLUses()
        {
            OnUi(() =>
            {
                Session s = new Session();
                // Starts from another view so the button has to switch it.
                s.App.ViewApplyEx("Resource Sheet", Type.Missing, Type.Missing);
                s.Click("Set View");
                Assert.Equal("Gantt Chart", s.Plan.CurrentView);
                Assert.Equal("Entry", s.App.CurrentTable);
                // A subset check: the Entry table may hold further columns.
                Assert.Subset(new HashSet<string>(s.App.Tables["Entry"]), new HashSet<string> { "Work", "Actual Start", "Actual Finish", "Baseline Start", "Baseline Finish", "Baseline Work", "Milestone" });
                Assert.True(s.Plan.DisplayProjectSummaryTask);
                s.Dispose();
            });
        }

        [Fact]
        public void CopyBaseline_CopiesScheduleAfterOk_AndNothingOnCancel()
        {
            OnUi(() =>
            {
                Session s = new Session();
                // Cancel on the confirmation copies nothing, so the baseline start stays "NA".
                Press("Cancel", "Baseline");
                s.Click("Copy Baseline");
                Assert.Equal("NA", s.Task("Code").BaselineStart);

                Press("OK", "Baseline");
                s.Click("Copy Baseline");
                // After OK every task is flagged and its baseline equals its current start, finish
                // and work.
                foreach (HostTask t in s.Plan.TaskList)
                {
                    Assert.True((bool)t.Flag20);
                    Assert.Equal(t.Start, t.BaselineStart);
                    Assert.Equal(t.Finish, t.BaselineFinish);
                    Assert.Equal(t.Work, t.BaselineWork);
                }
                s.Dispose();
            });
        }

        [Fact]
        public void Disconnect_ClearsTheLinkAndSaves_OnlyAfterYes()
        {
            OnUi(() =>
            {
                Session s = new Session();
                s.Link();
                s.Task("Code").Flag20 = true;
                // No leaves the link in place.
                Press("No", "no longer synchronize");
                s.Click("Disconnect");
                Assert.NotEqual("", s.Plan.Summary.Text11);

                // Yes clears the link and is followed by the success message.
                Press("Yes", "no longer synchronize");
                Press("OK", "successfully disconnected");
                s.Click("Disconnect");
                Assert.Equal("", s.Plan.Summary.Text11);
                // Every task loses both its id and its flag.
                Assert.All(s.Plan.TaskList, t => { Assert.Equal("", t.Text20); Assert.False((bool)t.Flag20); });
                // The saved file's text shows Text11 written empty, so the change reached the file
                // and not only memory.
                Assert.Contains("\tText11=s:\t", File.ReadAllText(s.Plan.Path));

                s.App.CloseProject(s.Plan);
                // With no project open, Disconnect only asks for one.
                Press("OK", "Please open a project");
                s.Click("Disconnect");
                s.Dispose();
            });
        }

        [Fact]
        public void About_ShowsProductVersionAndCopyright()
        {
            OnUi(() =>
            {
                Session s = new Session();
                string labels = null;
                On<AboutBox1>(f => { labels = string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text)); f.Close(); });
                s.Click("About");
                Assert.Contains("CalreNex|Version 4.0.0.0|Copyright", labels);
                s.Dispose();
            });
        }

        [Fact]
        public void Options_AreStored_AndReadBackByANewStart()
        {
            OnUi(() =>
            {
                // Starts from no stored settings, so the second session can only show what the
                // first one stored.
                ClearSettings();
                Session s = new Session();
                On<Options>(f => { ((CheckBox)Find(f, "chkUseNo20")).Checked = true; ((CheckBox)Find(f, "chkKeepBaseline")).Checked = true; Ok(f); });
                s.Click("Options");
                s.Dispose();

                Session again = new Session();
                // Start values that would fail the assert, so a dialog handler that never ran
                // cannot pass.
                bool no20 = false, baseline = false, logging = true;
                On<Options>(f =>
                {
                    no20 = ((CheckBox)Find(f, "chkUseNo20")).Checked;
                    baseline = ((CheckBox)Find(f, "chkKeepBaseline")).Checked;
                    logging = ((CheckBox)Find(f, "chkFullLogging")).Checked;
                    f.Close();
                });
                again.Click("Options");
                // Both checked options came back, and full logging, never touched, stayed
                // unchecked.
                Assert.True(no20 && baseline && !logging);
                again.Dispose();
                // Removes the stored options so later tests start without them.
                ClearSettings();
            });
        }
    }
}
