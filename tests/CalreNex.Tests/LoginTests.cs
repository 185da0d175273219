/*
 * Drives the Login dialog and the login stored under the registry key Harness uses. A good login
 * is stored and a later session synchronizes without asking for it; refused, incomplete or
 * unreachable logins show an error, return to the dialog and store nothing. A stored user whose
 * site has no projects is told so and offered the login.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static CalreNex.Tests.Harness;

namespace CalreNex.Tests
{
    public class LoginTests
    {
        static void Fill(Login f, string url, string user, string password)
        {
            Find(f, "txtAddress").Text = url;
            Find(f, "txtUser").Text = user;
            Find(f, "txtPassword").Text = password;
            Ok(f);
        }

        static string Stored(string name)
        {
            // Opened read-only; null when the key does not exist.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\CalreNex\COL4"))
                return k == null ? null : (string)k.GetValue(name);
        }

        [Fact]
        public void Login_StoresTheLogin_AndANewStartFindsIt()
        {
            OnUi(() =>
            {
                ClearSettings();
                string url;
                var server = StartService(out url);
                Session s = new Session();
                On<Login>(f => Fill(f, url, "alice", "secret"));
                s.Click("Login");
                s.Dispose();
                // The user name is written only after a successful login.
                Assert.Equal("alice", Stored("Username"));

                Session again = new Session();
                // Had a Login dialog come first, the queue head would not match it and the test
                // would fail with an unexpected dialog.
                Press("Cancel", "Confirm Baseline");   // no Login dialog before it
                again.Click("Synchronize Now");
                again.Dispose();
                server.Stop();
                ClearSettings();
            });
        }

        [Fact]
        public void Login_Refused_ShowsTheErrorAndStays_AndStoresNothing()
        {
            OnUi(() =>
            {
                ClearSettings();
                string url;
                var server = StartService(out url);
                Session s = new Session();
                // After each error message the Login dialog shows again and takes the next
                // On<Login> step.
                On<Login>(f => Fill(f, url, "alice", "wrong"));
                Press("OK", "password is not correct");
                On<Login>(f => Fill(f, url, "", "secret"));
                Press("OK", "Please enter a user name");
                // A free port with nothing listening, so the service cannot be reached.
                On<Login>(f => Fill(f, FreeUrl(), "alice", "secret"));
                Press("OK", "Could not reach Connections Online");
                // Cancel closes the dialog that shows after the last error.
                Press("Cancel");
                s.Click("Login");
                Assert.Null(Stored("Username"));
                s.Dispose();
                server.Stop();
            });
        }

        [Fact]
        public void Sync_OnASiteWithoutProjects_SaysSiteNotAvailable_AndOffersTheLogin()
        {
            OnUi(() =>
            {
                string url;
                var server = StartService(out url);
                // A user whose site has no projects in the sample data.
                StoreLogin(url, "bob");
                Session s = new Session();
                Press("OK", "site is not enabled");
                Press("Cancel");
                s.Click("Synchronize Now");
                s.Dispose();
                server.Stop();
                ClearSettings();
            });
        }
    }
}
