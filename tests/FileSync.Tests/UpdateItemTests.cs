/*
 * Exercises UpdateItem end to end through the shared test server: starting a program from the app
 * folder and restarting it only when a server file changed, a service around the download, and a
 * refused login.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using FileSync.ClientApp.Codes;
using Xunit;

namespace FileSync.Tests
{
    public class UpdateItemTests
    {
        // The program records its pid in "runs" beside itself, then runs until it is killed.
        private const string Program = "#!/bin/sh\nexec >/dev/null 2>&1\necho $$ >> \"$(dirname \"$0\")/runs\"\nwhile :; do sleep 1; done\n";

        [Fact]
        public void UpdateStartsTheProgramAndRestartsItOnlyWhenAServerFileChanged()
        {
            // fsyncdemo is both a served file and the program name UpdateItem gets; mode 755 lets
            // it run.
            string served = TestServer.App("jobs", ("fsyncdemo", Program), ("conf/settings.txt", "v1"));
            File.SetUnixFileMode(Path.Combine(served, "fsyncdemo"), (UnixFileMode)Convert.ToInt32("755", 8));
            string local = TestServer.NewFolder(), runs = Path.Combine(local, "runs");
            var item = new UpdateItem(TestServer.Host, TestServer.Port, "tester", "secret", "jobs", local, "fsyncdemo");
            try
            {
                item.Update();
                Assert.Equal("v1", File.ReadAllText(Path.Combine(local, "conf/settings.txt")));
                // SpinUntil polls for up to five seconds until the started script has written its
                // pid.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(runs), 5000), "the program was started");
                var old = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Backdating the program lets the next assert show that the second Update rewrote
                // only the changed settings file.
                File.SetLastWriteTimeUtc(Path.Combine(local, "fsyncdemo"), old);

                TestServer.Write(served, "conf/settings.txt", "v2");
                item.Update();
                Assert.Equal("v2", File.ReadAllText(Path.Combine(local, "conf/settings.txt")));
                Assert.Equal(old, File.GetLastWriteTimeUtc(Path.Combine(local, "fsyncdemo")));
                // Two pids in runs with a single live process show the first run was killed and a
                // second started.
                Assert.True(SpinWait.SpinUntil(() => File.ReadAllLines(runs).Length == 2 && Process.GetProcessesByName("fsyncdemo").Length == 1, 5000),
                    "the program was killed and started again");

                // With nothing changed, a third Update must not start the program again.
                item.Update();
                Thread.Sleep(500);
                Assert.Equal(2, File.ReadAllLines(runs).Length);
            }
            finally
            {
                // Kills every leftover copy even when an assert failed, so no script outlives the
                // test.
                foreach (var p in Process.GetProcessesByName("fsyncdemo"))
                    p.Kill();
            }
        }

        [Fact]
        public void UpdateStopsAndStartsAServiceAroundTheDownload()
        {
            TestServer.App("jobs", ("service.dll", "v1"));
            string local = TestServer.NewFolder();
            // The assert afterwards requires the named service to be Running once Update returns.
            new UpdateItem(TestServer.Host, TestServer.Port, "tester", "secret", "jobs", local, "fsyncservice", true).Update();

            Assert.Equal("v1", File.ReadAllText(Path.Combine(local, "service.dll")));
            using (var service = new ServiceController("fsyncservice"))
                Assert.Equal(ServiceControllerStatus.Running, service.Status);
        }

        [Fact]
        public void UpdateWithAWrongPasswordLeavesTheLocalFolderUntouched()
        {
            TestServer.App("jobs", ("a.txt", "alpha"));
            string local = TestServer.NewFolder();
            // Update returns here without throwing even though the login is refused.
            new UpdateItem(TestServer.Host, TestServer.Port, "tester", "wrong", "jobs", local, "", false).Update();

            // NewFolder only names a path, so its absence shows that nothing was created locally.
            Assert.False(Directory.Exists(local));
        }
    }
}
