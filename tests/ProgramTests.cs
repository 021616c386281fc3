/*
 * Tests the program's start-up and shutdown. Most of them run it in this process through
 * Launch.Start and then check four things: the first window it shows, the entries in the log file,
 * the framework requests it prints to standard output, and the config.ini it leaves behind. Two
 * tests start languard.exe as a separate mono process instead. In one, that process holds the
 * single-instance lock while an in-process start has to give up. In the other, it runs under a
 * different user and group id from a copy of the test folder. Inputs the program reads, such as
 * the WARNDLG_RESULT environment variable and config.ini, are set before each run and removed
 * after it so that later tests start clean.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace languard.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Prefix of the config.ini entries &lt;key&gt;.Password and &lt;key&gt;.LogonType, which
        /// hold the stored credentials the program saves under this key.
        /// </summary>
        private const string CredentialsKey = "7C5B7940-3BC4-4888-A8E4-F948A163BD20";

        [Fact]
        public void StartShowsTheMainWindowUntilItIsClosed()
        {
            // Deleted so that the EndsWith check below sees only this run's entries.
            File.Delete(Launch.LogFile);
            string seen = null;

            // The culture is read inside the callback, on the thread that runs the program.
            Launch.Start(form => seen = string.Format("{0} {1} {2} {3}", form.Text, form.Size, form.MinimumSize, System.Globalization.CultureInfo.CurrentUICulture));

            Assert.Equal("LanGuard - Lite {Width=1024, Height=768} {Width=800, Height=600} en-US", seen);
            string log = File.ReadAllText(Launch.LogFile);
            Assert.Contains(",Information,languardframework,Program.Start: Application is starting...", log);
            Assert.EndsWith(",Information,languardframework,Program.Start: Application closed.\n", log);
        }

        [Fact]
        public void SecondInstanceWarnsAndEnds()
        {
            // Standard output is redirected so the test can read the framework requests the other
            // instance prints.
            ProcessStartInfo first = new ProcessStartInfo("mono", "languard.exe") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process running = Process.Start(first))
            {
                string seen = null;
                try
                {
                    // the running instance has taken its lock when its splash screen is hidden
                    while (!running.StandardOutput.ReadLine().Contains("ShowUpdatesBar"))
                    {
                    }
                    // Deleted once the other instance is up, so its start-up entries are gone from
                    // the file checked below.
                    File.Delete(Launch.LogFile);

                    // msgbox_text is a private field of the message box form, so it is read
                    // through reflection.
                    Launch.Start(form => seen = form.Text + ": " + form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                }
                finally
                {
                    // Killed in finally, so a failing test doesn't leave a process holding the
                    // instance lock file for the tests that follow.
                    running.Kill();
                    running.WaitForExit();
                }

                Assert.Equal("LanGuard: Another instance of LanGuard is already running.", seen);
                Assert.Contains("Program.Start: Another instance running.", File.ReadAllText(Launch.LogFile));
            }
        }

        [Fact]
        public void WithoutAdministrativeRightsTheProgramEnds()
        {
            // The folder is emptied and refilled with copies of the test output, so the other user
            // runs the program with its own working directory and log.
            string folder = Path.Combine(Path.GetTempPath(), "languard-nobody");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            File.Delete(Path.Combine(folder, Launch.LogFile));
            // Every user gets read and write access, and X adds execute on the directories, so the
            // process below can load the assemblies and create its log file.
            Process.Start("chmod", "-R a+rwX " + folder).WaitForExit();

            // setpriv sets both the real and effective user and group ids to 65534 and drops
            // supplementary groups before running mono.
            ProcessStartInfo asNobody = new ProcessStartInfo("setpriv", "--reuid=65534 --regid=65534 --clear-groups mono languard.exe") { UseShellExecute = false, WorkingDirectory = folder };
            Process.Start(asNobody).WaitForExit();

            // Read from the copied folder, since that is the process's working directory.
            string log = File.ReadAllText(Path.Combine(folder, Launch.LogFile));
            Assert.Contains("Program.Start: The user didn't had administrative rights.", log);
            Assert.Contains("Program.Start: Application closed.", log);
        }

        [Fact]
        public void ColourChangeIsBroadcast()
        {
            MethodInfo changed = typeof(Program).GetMethod("OnUserPreferenceChanged", BindingFlags.NonPublic | BindingFlags.Instance);
            Program program = new Program();

            string output = Launch.Capture(() =>
            {
                // Invoked directly with a null sender, so no system preference event is needed.
                changed.Invoke(program, new object[] { null, new UserPreferenceChangedEventArgs(UserPreferenceCategory.Color) });
                changed.Invoke(program, new object[] { null, new UserPreferenceChangedEventArgs(UserPreferenceCategory.General) });
            });

            // A single expected line shows that only the Color category is broadcast, while
            // General prints nothing.
            Assert.Equal("BroadcastRequest from=Program request=SystemColorChanged" + Environment.NewLine, output);
        }

        [Theory]
        [InlineData("0", false, false)]
        [InlineData("1", true, true)]
        [InlineData("2", true, false)]
        public void InitializationSetsTheMenusAndAsksForLicenceAndMaintenance(string launched, bool licence, bool maintenance)
        {
            string menus = null;
            string output;
            // Read during initialization: with "0" neither request is sent, "1" sends both, and
            // "2" sends only the licence refresh.
            Environment.SetEnvironmentVariable("WARNDLG_RESULT", launched);
            try
            {
                output = Launch.Start(form => menus = form.Text + ": " + string.Join(", ", form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Name + " " + item.Enabled + " " + item.Available)));
            }
            finally
            {
                // Setting null removes the variable, so later tests don't inherit it.
                Environment.SetEnvironmentVariable("WARNDLG_RESULT", null);
            }

            // In the stub, SetMenuItemState adds a missing item under its name, so the order here
            // is the order in which the program set the items. Available is read rather than
            // Visible, because a ToolStripItem's Visible also depends on whether its strip is
            // shown.
            Assert.Equal("LanGuard - Lite: menuSaveScan False True, menuPatchManagement False False, menuApplicationManagement False False, "
                + "menuRemoteDesktopConnections False False, menuAutouninstallValidation False False, menuAutoremediationPatches False False", menus);
            Assert.Equal(licence, output.Contains("to=LNSSLicense description=from initializer synchronous=False activate=False content=<module><call module=\"LNSSLicense\" method=\"Refresh\"/></module>"));
            Assert.Equal(maintenance, output.Contains("to=MaintenanceUI description=from initializer synchronous=True activate=True content=<module><call module=\"MaintenanceUI\"/><action id=\"2\"/></module>"));
        }

        [Theory]
        [InlineData("0", "", "0")]
        [InlineData("1", "secret", "2")]
        public void ClosingTheMainWindowClearsCredentialsThatAreNotToBeSaved(string saveCredentials, string password, string logonType)
        {
            // A plain Password entry sits beside the key's credentials; only the key's entries are
            // checked. With SaveCredentials=0 they are expected to become an empty password and
            // logon type 0, and with 1 to stay as written.
            File.WriteAllLines("config.ini", new[] { "SaveCredentials=" + saveCredentials, "Password=secret", CredentialsKey + ".Password=secret", CredentialsKey + ".LogonType=2" });

            Launch.Start();

            string[] config = File.ReadAllLines("config.ini");
            // Removed before the asserts, so a failing assert doesn't leave this config.ini for
            // other tests that read it.
            File.Delete("config.ini");
            Assert.Contains(CredentialsKey + ".Password=" + password, config);
            Assert.Contains(CredentialsKey + ".LogonType=" + logonType, config);
        }
    }
}
