/*
 * Builds one UpdateItem per app in the clientSection config, all sharing its host, port and
 * credentials. Then, every Timer milliseconds (60000 by default), it queues each item's Update on
 * the thread pool while the main thread sleeps forever.
 */
using FileSync.Lib.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using FileSync.Lib;

namespace FileSync.ClientApp
{
    class Program
    {
        static List<Codes.UpdateItem> mItems = new List<Codes.UpdateItem>();
        static Timer mTimer;

        static void Main(string[] args)
        {
            Beetle.TcpUtils.Setup("beetle");

            Console.WriteLine("FileSync Client Copyright © Sample Maker 2013 HomePage:http://www.maker.example");

            foreach (AppItem i in ClientSection.Instance.Apps)
            {
                mItems.Add(new Codes.UpdateItem(ClientSection.Instance.Host, ClientSection.Instance.Port, ClientSection.Instance.UserName, ClientSection.Instance.PassWord, i.AppName, i.LocalPath, i.LocalAppName, i.IsService));
            }

            // The first tick comes one period after startup, not at once; keeping the timer in a
            // static field stops it being collected.
            mTimer = new Timer((o) =>
            {
                foreach (var i in mItems)
                {
                    ThreadPool.QueueUserWorkItem(OnUpdate, i);
                }
            }, null, ClientSection.Instance.Timer, ClientSection.Instance.Timer);

            Thread.Sleep(Timeout.Infinite);
        }

        static void OnUpdate(object state)
        {
            ((Codes.UpdateItem)state).Update();
        }
    }
}
