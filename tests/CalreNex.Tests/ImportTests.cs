/*
 * Imports a service project into a new plan through the New Project button, with the service
 * running via Online. Import picks the project by name in the Sync dialog, then waits until the
 * Progress window closes, since the import finishes behind it. Tests check the built outline,
 * dates, work, links and saving, that cancelling imports nothing, and deep outlines with manual
 * hours under a comma-decimal culture.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ColService;
using ProjectHost;
using Xunit;
using static CalreNex.Tests.Harness;

namespace CalreNex.Tests
{
    public class ImportTests
    {
        static void Import(Session s, string project)
        {
            On<Sync>(f =>
            {
                ListBox list = (ListBox)Find(f, "lstProjects");
                // Single throws if the list lacks the project or holds it twice.
                list.SelectedItem = list.Items.Cast<pProject>().Single(p => p.Name == project);
                Ok(f);
            });
            s.Click("New Project from Connections Online");
            WaitForProgress();
        }

        [Fact]
        public void NewProjectFromCOL_BuildsThePlan_SendsItBack_AndSaves()
        {
            // false: no plan is open beforehand, so s.Plan afterwards is the plan the import made.
            Online(false, (s, server) =>
            {
                Import(s, "Office Move");

                HostProject plan = s.Plan;
                Assert.Equal("Office Move", plan.Name);
                // Text11 holds the service project's id, which links the new plan.
                Assert.Equal("5e6f7a8b-1111-4c2d-9e3f-4a5b6c7d8e90", plan.Summary.Text11);
                // The outline follows the service's parent links: children sit one level below
                // their parent.
                Assert.Equal(new[] { "Plan the move 1", "Pack 1", "Pack desks 2", "Pack files 2", "Moved in 1" }, plan.TaskList.Select(t => t.Name + " " + t.OutlineLevel));
                HostTask first = s.Task("Plan the move");
                Assert.Equal(new DateTime(2027, 2, 1), first.BaselineStart);
                Assert.Equal(new DateTime(2027, 2, 3), first.Finish);
                Assert.Equal(new DateTime(2027, 2, 1), first.ActualStart);
                HostAssignment a = first.AssignmentList.Single();
                Assert.Equal("Jane Doe", a.ResourceName);
                Assert.Equal(960.0, a.Work);
                Assert.Equal(240.0, a.ActualWork);
                Assert.Equal(960.0, first.BaselineWork);
                Assert.True((bool)s.Task("Moved in").Milestone);
                Assert.False((bool)s.Task("Pack").Milestone);
                Assert.Equal(3, plan.ResourceList.Count);
                Assert.All(plan.ResourceList, r => Assert.True(Common.CheckGuid(r.Text20)));
                // Freshly imported tasks are not flagged as changed.
                Assert.All(plan.TaskList, t => Assert.False((bool)t.Flag20));
                Assert.NotEqual("", plan.Summary.Text12);
                // Saved in the run folder under the project's name.
                Assert.True(File.Exists(Path.Combine(Dir, "Office Move.plan")));
                // Sending the plan back left the service with the same five tasks, not duplicates.
                Assert.Equal(5, server.Data.Sites[0].Projects.Single().Tasks.Count);
            });
        }

        [Fact]
        public void NewProjectFromCOL_Cancel_ImportsNothing()
        {
            Online(true, (s, server) =>
            {
                HostProject sample = s.Plan;
                // Cancel on the first dialog that has that button.
                Press("Cancel");
                s.Click("New Project from Connections Online");
                // The plan made for the import stays empty and unlinked after the cancel.
                Assert.Empty(s.Plan.TaskList);
                Assert.Equal("", s.Plan.Summary.Text11);

                // Reactivates the sample plan to show that tracking still flags edits after the
                // cancelled import.
                sample.Activate();   // and change tracking goes on
                s.Link();
                s.Task("Code").Name = "Code it";
                Assert.True((bool)s.Task("Code it").Flag20);
            });
        }

        [Fact]
        public void Import_OutdentsByEveryLevel_AndKeepsManualWorkInNumber20WithUseNo20_InAnyCulture()
        {
            Online(false, (s, server) =>
            {
                On<Options>(f => { ((CheckBox)Find(f, "chkUseNo20")).Checked = true; Ok(f); });
                s.Click("Options");
                Site site = server.Data.Sites[0];
                Proj deep = new Proj { Id = Guid.NewGuid(), Name = "Deep", OrganizationId = site.Id };
                Guid a = Guid.NewGuid(), b = Guid.NewGuid();
                deep.Tasks.Add(new Item { Id = a, Name = "A", Rank = 1 });
                deep.Tasks.Add(new Item { Id = b, Name = "B", ParentId = a, Rank = 1 });
                deep.Tasks.Add(new Item { Id = Guid.NewGuid(), Name = "C", ParentId = b, Rank = 1,
                    Assignments = { new Work { IndividualId = site.People[3].Id, PlannedHours = 2, ManualHours = 1.5 } } });
                deep.Tasks.Add(new Item { Id = Guid.NewGuid(), Name = "D", Rank = 2 });
                site.Projects.Add(deep);
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Restored in the finally because every test shares this one UI thread.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // a comma decimal separator
                try { Import(s, "Deep"); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

                // D goes straight from level 3 back to level 1, outdenting by two levels at once.
                Assert.Equal(new[] { "A 1", "B 2", "C 3", "D 1" }, s.Plan.TaskList.Select(t => t.Name + " " + t.OutlineLevel));
                HostAssignment work = s.Task("C").AssignmentList.Single();
                // With UseNo20 the manual hours go into Number20, and actual work stays zero.
                Assert.Equal(1.5, work.Number20);
                Assert.Equal(0.0, work.ActualWork);
            });
        }
    }
}
