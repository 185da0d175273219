/*
 * Exercises Import Resources and Validate against the running service, with the sample plan open.
 */
using System.Linq;
using System.Windows.Forms;
using ColService;
using ProjectHost;
using Xunit;
using static CalreNex.Tests.Harness;

namespace CalreNex.Tests
{
    public class ResourceValidateTests
    {
        [Fact]
        public void ImportResources_AddsTheChosenPeople()
        {
            Online(true, (s, server) =>
            {
                On<ImportResource>(f =>
                {
                    CheckedListBox list = (CheckedListBox)Find(f, "lstResources");
                    for (int i = 0; i < list.Items.Count; i++)
                        list.SetItemChecked(i, list.GetItemText(list.Items[i]) == "Mary Major" || list.GetItemText(list.Items[i]) == "Richard Roe");
                    Ok(f);
                });
                s.Click("Import Resources");
                // An imported person gets the service id in Text20, the name in Text21 and the
                // email address.
                HostResource mary = s.Plan.ResourceList.Single(r => r.Name == "Mary Major");
                Assert.Equal("9f1e2d3c-0003-4b5a-8c7d-6e5f4a3b2c10", mary.Text20);
                Assert.Equal("Mary Major", mary.Text21);
                Assert.Equal("mary.major@example.com", mary.EMailAddress);
                Assert.Contains(s.Plan.ResourceList, r => r.Name == "Richard Roe" && r.Text20 == "9f1e2d3c-0004-4b5a-8c7d-6e5f4a3b2c10");
                // The two sample resources plus the two imported.
                Assert.Equal(4, s.Plan.ResourceList.Count);

                s.App.CloseProject(s.Plan);
                // With no project open, the button only asks for one.
                Press("OK", "Please open a project file");
                s.Click("Import Resources");
            });
        }

        [Fact]
        public void Validate_ReportsWhatCOLDoesNotKnow()
        {
            Online(true, (s, server) =>
            {
                // Before the first sync, Validate reports that the plan is not linked.
                Press("OK", "not linked");
                s.Click("Validate");
                SyncTests.FirstSync(s, 0);
                Press("OK", "All linked tasks and resources of this project are known");
                s.Click("Validate");

                Proj p = server.Data.Sites[0].Projects.Single(x => x.Id.ToString() == s.Plan.Summary.Text11);
                // Removing a task on the service makes Validate report it by task number, name and
                // its id in brackets.
                p.Tasks.RemoveAll(t => t.Name == "Code");
                Press("OK", "Task 3 Code [" + s.Task("Code").Text20 + "]");
                s.Click("Validate");
            });
        }
    }
}
