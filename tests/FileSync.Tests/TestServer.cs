using System;
using System.IO;
using System.Runtime.CompilerServices;
using FileSync.Lib.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileSync.Tests
{
    /// <summary>One FileServer from the testServer section of App.config for all tests, and their folders.</summary>
    static class TestServer
    {
        public const string Host = "127.0.0.1";
        public const int Port = 19087;
        private static readonly Lazy<FileServer> sServer = new Lazy<FileServer>(() =>
        {
            var server = new FileServer("testServer");
            server.Open();
            return server;
        });

        /// <summary>Points ConfigurationManager at this assembly's App.config rather than the test host's.</summary>
        [ModuleInitializer]
        internal static void UseTestConfig()
        {
            AppContext.SetData("APP_CONFIG_FILE", typeof(TestServer).Assembly.Location + ".config");
        }

        /// <summary>Starts the server once and lays the app's folder anew with the given files.</summary>
        public static string App(string app, params (string Name, string Content)[] files)
        {
            _ = sServer.Value;
            string folder = Path.GetFullPath(Path.Combine("served", app));
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            foreach (var f in files)
                Write(folder, f.Name, f.Content);
            return folder;
        }

        public static void Write(string folder, string name, string content)
        {
            string path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "filesync-" + Guid.NewGuid().ToString("N"));
        }
    }
}
