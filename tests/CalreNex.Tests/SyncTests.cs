/*
 * Synchronizes the sample plan with the service through the Synchronize Now button. FirstSync
 * queues the first synchronization's dialogs in their order: baseline confirmation, project
 * choice, unmapped resource notice, mapping form and completion; later syncs show only the
 * completion message. Tests then compare the plan with the service's data through ProjectOf, which
 * finds the service project by the id in Text11.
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
    public class SyncTests
    {
        /// <summary>Synchronize Now on a plan not yet linked: baseline Yes, the chosen COL project, mapping, success.</summary>
        internal static void FirstSync(Session s, int project)
        {
            Press("Yes", "Confirm Baseline");
            // Index into the Sync dialog's project list; in these tests 0 makes a new service
            // project named after the plan and 1 links to an existing one.
            On<Sync>(f => { ((ListBox)Find(f, "lstProjects")).SelectedIndex = project; Ok(f); });
            Press("OK", "have not been mapped");
            On<Resource3>(f => Ok(f));
            Press("OK", "Synchronization is Complete");
            s.Click("Synchronize Now");
            // The sync runs behind a Progress window, so checks wait until it closes.
            WaitForProgress();
        }

        static void Sync(Session s)
        {
            // A linked plan with mapped resources shows only the completion message.
            Press("OK", "Synchronization is Complete");
            s.Click("Synchronize Now");
            WaitForProgress();
        }

        static Proj ProjectOf(ColServer server, Session s)
        {
            // Single throws if the plan is not linked or the id is on the service twice.
            return server.Data.Sites[0].Projects.Single(p => p.Id.ToString() == s.Plan.Summary.Text11);
        }

        [Fact]
        public void FirstSync_MakesTheCOLProject_AndLinksThePlan()
        {
            Online(true, (s, server) =>
            {
                FirstSync(s, 0);

                Proj p = ProjectOf(server, s);
                Assert.Equal("Sample Plan", p.Name);
                Item build = p.Tasks.Single(t => t.Name == "Build");
                // Top-level tasks ordered by Rank keep the plan's order.
                Assert.Equal(new[] { "Design", "Build" }, p.Tasks.Where(t => t.ParentId == null).OrderBy(t => t.Rank).Select(t => t.Name));
                Assert.Equal(build.Id, p.Tasks.Single(t => t.Name == "Code").ParentId);
                Work work = p.Tasks.Single(t => t.Name == "Design").Assignments.Single();
                // Planned hours come from the plan assignment's work.
                Assert.Equal(24, work.PlannedHours);
                Assert.Equal(s.Plan.ResourceList.Single(r => r.Name == "Jane Doe").Text20, work.IndividualId.ToString());

                // Each plan task holds the id of the service task with its name, and no task stays
                // flagged.
                Assert.All(s.Plan.TaskList, t => { Assert.Equal(t.Text20, p.Tasks.Single(x => x.Name == t.Name).Id.ToString()); Assert.False((bool)t.Flag20); });
                Assert.All(s.Plan.ResourceList, r => Assert.True(Common.CheckGuid(r.Text20)));
                Assert.True(Common.CheckGuid(s.Plan.Summary.Text12.Length > 0 ? p.Id.ToString() : ""));
                // The saved plan file contains the project id, so the link was saved.
                Assert.Contains(p.Id.ToString(), File.ReadAllText(s.Plan.Path));
            });
        }

        [Fact]
        public void NextSync_SendsRenamesAndDeletions_AndClearsThem()
        {
            Online(true, (s, server) =>
            {
                FirstSync(s, 0);
                // A rename and a deletion are both sent on the next sync.
                s.Task("Code").Name = "Code and test";
                s.Task("Design").Delete();
                Sync(s);

                Proj p = ProjectOf(server, s);
                Assert.Equal(new[] { "Build", "Code and test" }, p.Tasks.Select(t => t.Name).OrderBy(n => n));
                // The deletion log is emptied once sent.
                Assert.Empty(Reflect.Field<System.Collections.Generic.List<DeletedItem>>(s.AddIn, "_DeletedItems"));
            });
        }

        static ComboBox RowOf(Resource3 f, HostResource r)
        {
            // One combo box per resource inside panel1, tagged with the resource's ID.
            return f.Controls.Find("panel1", true).Single().Controls.OfType<ComboBox>().Single(c => c.Tag.Equals(r.ID));
        }

        [Fact]
        public void MapResources_ShowsTheStoredUser_TakesASwap_AndWritesThePickedNames()
        {
            Online(true, (s, server) =>
            {
                FirstSync(s, 0);
                Site site = server.Data.Sites[0];
                // A second person with the same name as a plan resource; pointing that resource's
                // Text20 at it shows the mapping form preselects by stored id, not by name.
                Person twin = new Person { Id = Guid.NewGuid(), FirstName = "Jane", LastName = "Doe", Email = "jane.doe2@example.com" };
                site.People.Add(twin);
                HostResource jane = s.Plan.ResourceList.Single(r => r.Name == "Jane Doe");
                HostResource john = s.Plan.ResourceList.Single(r => r.Name == "John Smith");
                jane.F["Text20"] = twin.Id.ToString();
                // A new resource without an id, so the notice about unmapped resources comes.
                HostResource richard = s.Plan.AddResource("Richard Roe");
                object shown = null;
                string[] names = null;
                Press("OK", "have not been mapped");
                On<Resource3>(f =>
                {
                    shown = RowOf(f, jane).SelectedValue;
                    RowOf(f, john).SelectedValue = site.People[3].Id;     // Richard Roe
                    RowOf(f, richard).SelectedValue = site.People[1].Id;  // John Smith
                    Ok(f);
                    // Read right after OK, before the sync ends: Text21 already holds the picked
                    // people's names.
                    names = new[] { john.Text21, richard.Text21 };
                });
                Sync(s);

                Assert.Equal(twin.Id, shown);
                Assert.Equal(new[] { "Richard Roe", "John Smith" }, names);
                Assert.Equal(site.People[3].Id.ToString(), john.Text20);
                Assert.Equal(site.People[1].Id.ToString(), richard.Text20);
            });
        }

        [Fact]
        public void Sync_BringsInTasksAddedOrChangedOnTheService_AtTheirPlace()
        {
            Online(true, (s, server) =>
            {
                // Linking to an existing project appends its tasks after the plan's own.
                FirstSync(s, 1);   // link to Office Move
                Assert.Equal(new[] { "Design 1", "Build 1", "Code 2", "Plan the move 1", "Pack 1", "Pack desks 2", "Pack files 2", "Moved in 1" },
                    s.Plan.TaskList.Select(t => t.Name + " " + t.OutlineLevel));
                Assert.Contains(s.Plan.ResourceList, r => r.Name == "Mary Major" && r.Text21 == "Mary Major");
                Assert.True((bool)s.Task("Moved in").Milestone);

                Proj p = ProjectOf(server, s);
                Item pack = p.Tasks.Single(t => t.Name == "Pack");
                Item desks = p.Tasks.Single(t => t.Name == "Pack desks");
                desks.Name = "Pack all desks";
                desks.Rank = 2;
                // Modified set five seconds ahead so the next sync treats these tasks as changed
                // on the service.
                desks.Modified = DateTime.Now.AddSeconds(5);
                p.Tasks.Single(t => t.Name == "Pack files").Rank = 3;
                // A new child ranked first under Pack.
                p.Tasks.Add(new Item { Id = Guid.NewGuid(), Name = "Label boxes", ParentId = pack.Id, Rank = 1, Modified = DateTime.Now.AddSeconds(5) });
                Sync(s);
                // Skip(4) passes the three sample tasks and "Plan the move"; the children under
                // Pack follow their new ranks.
                Assert.Equal(new[] { "Pack 1", "Label boxes 2", "Pack all desks 2", "Pack files 2", "Moved in 1" },
                    s.Plan.TaskList.Skip(4).Select(t => t.Name + " " + t.OutlineLevel));
            });
        }

        [Fact]
        public void FailedSync_ShowsTheReason_AndThePlanKeepsItsChanges()
        {
            Online(true, (s, server) =>
            {
                FirstSync(s, 0);
                s.Task("Code").Name = "Code and test";
                s.Task("Design").Delete();
                // Removing every project makes the sync fail.
                server.Data.Sites[0].Projects.Clear();
                Press("OK", "could not be synchronized with Connections Online.  The project is not found");
                s.Click("Synchronize Now");
                WaitForProgress();
                // The edit stays flagged and the deletion stays logged, so a later sync can still
                // send them.
                Assert.True((bool)s.Task("Code and test").Flag20);
                Assert.Single(Reflect.Field<System.Collections.Generic.List<DeletedItem>>(s.AddIn, "_DeletedItems"));
            });
        }

        [Fact]
        public void Close_AfterDeletingALinkedTask_SyncsOnYes()
        {
            Online(true, (s, server) =>
            {
                FirstSync(s, 0);
                Proj p = ProjectOf(server, s);
                s.Task("Design").Delete();
                // Yes runs a sync before closing; the close then succeeds and the service has lost
                // the task.
                Press("Yes", "deleted since the last synchronization");
                Press("OK", "Synchronization is Complete");
                Assert.True(s.App.CloseProject(s.Plan));
                Assert.DoesNotContain(p.Tasks, t => t.Name == "Design");
            });
        }
    }
}
