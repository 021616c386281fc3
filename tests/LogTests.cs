/*
 * Checks the CSV log that LANDETROLog writes after InitializeLogging: each entry ends with its
 * level, the source and "Class.Method: message", and an error entry is followed by a call stack
 * listing that begins with the calling test.
 */
using System.IO;
using NorveRio;
using Xunit;

namespace languard.Tests
{
    public class LogTests
    {
        [Fact]
        public void EntriesNameTheirCallerAndAnErrorListsTheCallStack()
        {
            // Deleted first, so that lines[0] is this run's first entry even if the logger appends
            // to an existing file.
            File.Delete("lnss_v95_unit.csv");
            LANDETROLog.InitializeLogging("tests", "unit");

            // The arguments fill {0} as string.Format does, so 1 gives "checked 1".
            LANDETROLog.LogInfo("checked {0}", 1);
            LANDETROLog.LogError("failed");

            string[] lines = File.ReadAllLines("lnss_v95_unit.csv");
            Assert.EndsWith(",Information,tests,LogTests.EntriesNameTheirCallerAndAnErrorListsTheCallStack: checked 1", lines[0]);
            Assert.EndsWith(",Error,tests,LogTests.EntriesNameTheirCallerAndAnErrorListsTheCallStack: failed", lines[1]);
            Assert.EndsWith(",Information,tests,CALL STACK LISTING :", lines[2]);
            Assert.EndsWith(",Information,tests,LogTests.EntriesNameTheirCallerAndAnErrorListsTheCallStack", lines[3]);
            // Only the listing's first frame and its end marker are checked, because the frames in
            // between depend on the test runner.
            Assert.EndsWith(",Information,tests,CALL STACK LISTING END.", lines[lines.Length - 1]);
        }
    }
}
