/*
 * End-to-end tests of FSManagerClient against the shared TestServer on loopback. They cover a full
 * download with subfolders and a Unix mode, refusals with their messages, and two clients
 * downloading at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FileSync.Lib.Client;
using Xunit;

namespace FileSync.Tests
{
    public class FileServerTests
    {
        /// <summary>
        /// 30000 numbers of five hex digits give 150000 characters, more than the client's 64 KiB
        /// buffer, so at least three reads.
        /// </summary>
        private static readonly string Big = string.Concat(Enumerable.Range(0, 30000).Select(i => i.ToString("x5")));

        [Fact]
        public void ServesAnAppWithSubfoldersToALoggedInClient()
        {
            string served = TestServer.App("files", ("a.txt", "alpha"), ("sub/deep/big.txt", Big), ("run.sh", "#!/bin/sh\n"));
            // The 755 mode must survive the transfer to the local copy.
            File.SetUnixFileMode(Path.Combine(served, "run.sh"), (UnixFileMode)Convert.ToInt32("755", 8));
            // NewFolder only names a path; UpdateToLocal creates the folders.
            string local = TestServer.NewFolder();
            var client = new FSManagerClient(TestServer.Host, TestServer.Port);
            var events = new List<FileTransferEventArgs>();

            client.Login("tester", "secret");
            Assert.True(client.DetectToLocal("files", local));
            client.UpdateToLocal("files", (o, e) => events.Add(e));

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(local, "a.txt")));
            Assert.Equal(Big, File.ReadAllText(Path.Combine(local, "sub/deep/big.txt")));
            Assert.Equal(File.GetUnixFileMode(Path.Combine(served, "run.sh")), File.GetUnixFileMode(Path.Combine(local, "run.sh")));
            // One completion event per file, and there are three files.
            Assert.Equal(3, events.Count(e => !e.IsUploadData));
            // a.txt and run.sh take one block each and big.txt at least three, so there are at
            // least five.
            Assert.True(events.Count(e => e.IsUploadData) > 3, "the big file comes in several blocks");
            // After the download every size and hash matches, so nothing differs.
            Assert.False(client.DetectToLocal("files", local));
        }

        [Fact]
        public void RefusesAWrongPasswordRequestsBeforeLoginAndAnUnknownApp()
        {
            TestServer.App("files", ("a.txt", "alpha"));
            var errors = new List<string>();
            var client = new FSManagerClient(TestServer.Host, TestServer.Port);
            client.Log += (o, e) => { if (e.Error) errors.Add(e.Message); };

            // The failed Login's connection stays usable, so the next request reaches the server
            // and is refused for lacking a login.
            Assert.Equal("user name or password error!", Assert.Throws<Exception>(() => client.Login("tester", "wrong")).Message);
            Assert.Equal("please login first!", Assert.Throws<Exception>(() => client.DetectToLocal("files", TestServer.NewFolder())).Message);
            client.Login("tester", "secret");
            Assert.Equal("app nothing not found!", Assert.Throws<Exception>(() => client.DetectToLocal("nothing", TestServer.NewFolder())).Message);
            // Request logs each of the three refusals once as an error; the connect and success
            // messages are not errors.
            Assert.Equal(3, errors.Count);
        }

        [Fact]
        public async Task TwoClientsUpdatingAtOnceBothGetCompleteFiles()
        {
            TestServer.App("files", ("one.txt", Big), ("two.txt", Big + Big));
            var locals = new[] { TestServer.NewFolder(), TestServer.NewFolder() };

            // Each client has its own connection and so its own server thread; both must receive
            // whole files.
            await Task.WhenAll(locals.Select(local => Task.Run(() =>
            {
                var client = new FSManagerClient(TestServer.Host, TestServer.Port);
                client.Login("tester", "secret");
                client.DetectToLocal("files", local);
                client.UpdateToLocal("files", null);
            })));

            foreach (var local in locals)
            {
                Assert.Equal(Big, File.ReadAllText(Path.Combine(local, "one.txt")));
                Assert.Equal(Big + Big, File.ReadAllText(Path.Combine(local, "two.txt")));
            }
        }
    }
}
