/*
 * Tests the splash screen, Form1, built directly on an STA thread rather than through
 * Program.Start. One test reads its progress label twice: first the initial text from the string
 * table, then the text delivered in a window message that carries a COPYDATASTRUCT. It also checks
 * from the captured output that showing the splash sends three framework requests in order, and
 * that hiding and showing it again sends none. The other test shows the splash once with
 * CheckForUpdatesAtStartup set to 0 and once with it set to 1, and expects update.log to hold a
 * single line, from the run with 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace languard.Tests
{
    public class SplashTests
    {
        [Fact]
        public void SplashShowsProgressAndAnnouncesItsEndOnce()
        {
            // The ü checks that a character outside ASCII passes through the UTF-16 buffer
            // unchanged.
            const string progress = "Loading scan profiles ü";
            string[] texts = new string[2];

            string output = Launch.Capture(() => Launch.OnSta(() =>
            {
                using (Form1 splash = new Form1())
                {
                    // The splash sends its requests through this framework, and the stub prints
                    // each of them to the captured output.
                    splash.Framework = new Program().Framework;
                    splash.Show();
                    texts[0] = splash.Controls["lbProgress"].Text;

                    IntPtr text = Marshal.StringToHGlobalUni(progress);
                    IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
                    // cbData counts bytes, two per UTF-16 character, with no terminating null: the
                    // 23 characters give 46 bytes.
                    Marshal.StructureToPtr(new COPYDATASTRUCT { cbData = 2 * progress.Length, lpData = text }, data, false);
                    object[] message = { Message.Create(splash.Handle, 0x004A, IntPtr.Zero, data) };
                    // WndProc is protected, so it is invoked through reflection; it runs
                    // synchronously, before the buffers are freed below.
                    typeof(Form1).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, message);
                    Marshal.FreeHGlobal(data);
                    Marshal.FreeHGlobal(text);
                    // The buffers are already freed, so this text must be a copy the form made
                    // while handling the message.
                    texts[1] = splash.Controls["lbProgress"].Text;

                    // Showing again after a hide must not repeat the three requests; the assert
                    // below allows exactly three.
                    splash.Hide();
                    splash.Show();
                    splash.Hide();
                }
            }));

            Assert.Equal(new[] { "Initializing...", progress }, texts);
            // The pattern takes the target and the description of each request sent from
            // "framework", in the order they were sent.
            Assert.Equal(new[] { "idStatusStatistics initialize", "idScanProfiles initialize", "idOperationsUpdates ShowUpdatesBar" },
                Regex.Matches(output, "from=framework to=(\\S+) description=(\\S+)").Cast<Match>().Select(match => match.Groups[1] + " " + match.Groups[2]));
        }

        [Fact]
        public void SplashRunsTheUpdateCheckOnlyWhenAsked()
        {
            // Deleted so that the single expected line must come from the run below with "1".
            File.Delete("update.log");

            foreach (string check in new[] { "0", "1" })
            {
                // With no trailing newline the stub still reads the one line; "0" and "1" parse to
                // 0 and 1.
                File.WriteAllText("config.ini", "CheckForUpdatesAtStartup=" + check);
                Launch.OnSta(() =>
                {
                    using (Form1 splash = new Form1())
                    {
                        splash.Show();
                    }
                });
            }

            // Removed so later tests start without it, which the config stub reads as empty
            // values.
            File.Delete("config.ini");
            Assert.Equal(new[] { "/i /n /a" }, File.ReadAllLines("update.log"));
        }
    }
}
