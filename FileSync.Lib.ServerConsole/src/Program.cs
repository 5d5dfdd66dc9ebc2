using Beetle;
using FileSync.Lib.Server;
using System;
using System.Threading;
namespace FileSync.Lib.ServerConsole
{
    internal class Program
    {
        private static FileServer mServer;

        private static void Main(string[] args)
        {
            // Must run before the server is created or opened.
            TcpUtils.Setup("beetle"); 
            Console.WriteLine("FileSync Client Copyright © Sample Author 2013 HomePage:http://www.sampleauthor.example");
            Logger.GetLog<Program>().InfoFormat("beetle installed!");
            mServer = new FileServer("syncServerSection");
            mServer.Open();
            // Blocks indefinitely, keeping the process alive; without it Main
            // would return and the server would stop.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
