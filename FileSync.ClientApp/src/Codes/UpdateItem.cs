/*
 * Keeps one configured remote app in step with a local folder and restarts the local program
 * around each pull. Update logs in and asks the client whether the remote app differs from the
 * local path. Only then does it stop the local service or processes, pull the files and start the
 * program again. StopApp must report success before any file is replaced, and StartApp runs after
 * every pull attempt, whether it failed or not. The OnUpdate flag makes a call that arrives during
 * a running update return without work.
 */
using FileSync.Lib.Client;
using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO;

namespace FileSync.ClientApp.Codes
{
    class UpdateItem
    {
        private string mUserName;
        private string mUserPWD;
        private string mLocalPath = "";
        private string mLocalAppName = "";

        private bool mIsService = false;
        /// <summary>
        /// Set for the whole of Update and cleared at its end; while it is true, further Update
        /// calls return at once.
        /// </summary>
        bool OnUpdate = false;
        private Lib.Client.FSManagerClient mClient;
        private string mApp;

        /// <summary>
        /// isservice picks the ServiceController path over killing and launching processes.
        /// localpath is stored after Utils.Path and serves both as the sync target and as the
        /// launch prefix.
        /// </summary>
        public UpdateItem(string host,int port,string username,string pwd, string app, string localpath, string localAppName, bool isservice=false)
        {
            mApp = app;
            mClient = new FSManagerClient(host, port);
            // Routes client log messages to the logger as errors or info according to e.Error.
            mClient.Log += (o, e) =>
                {
                    if(e.Error)
                    {
                        FileSync.Lib.Logger.GetLog<UpdateItem>().Error(e.Message);
                    }
                    else
                    {
                        FileSync.Lib.Logger.GetLog<UpdateItem>().Info(e.Message);
                    }
                };
            mLocalAppName = localAppName;
            mLocalPath = FileSync.Lib.Utils.Path(localpath);
            mIsService = isservice;
            mUserName = username;
            mUserPWD = pwd;
        }

        /// <summary>
        /// Retries up to three times with no pause: each exception is logged and counted, and the
        /// third one ends the loop with false. Two failures then a success returns true. An empty
        /// mLocalAppName counts as success with nothing stopped.
        /// </summary>
        bool StopApp()
        {
            int count = 0;
            bool ret = true;
            while (true)
            {
                try
                {
                    if (!string.IsNullOrEmpty(mLocalAppName))
                    {
                        if (mIsService)
                        {
                            using (ServiceController sc = new ServiceController(mLocalAppName))
                            {
                                if (sc.Status != ServiceControllerStatus.Stopped)
                                {
                                    TimeSpan ts = TimeSpan.FromMilliseconds(20000);

                                    sc.Stop();

                                    // WaitForStatus throws if the service has not stopped within
                                    // 20 seconds, which counts as one failed attempt.
                                    sc.WaitForStatus(ServiceControllerStatus.Stopped, ts);
                                }
                                else
                                {
                                    FileSync.Lib.Logger.GetLog<UpdateItem>().InfoFormat("{0} status {1}", mLocalAppName, sc.Status);
                                }
                            }
                        }
                        else
                        {
                            // Matches by file name without extension, so "worker.exe" matches
                            // processes named "worker"; each match is killed and awaited before
                            // files are pulled.
                            var proList = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(mLocalAppName));
                            if (proList != null)
                            {
                                foreach (var p in proList)
                                {
                                    p.Kill();
                                    p.WaitForExit();
                                }
                            }
                        }

                        FileSync.Lib.Logger.GetLog<UpdateItem>().InfoFormat("stop {0}", mLocalAppName);
                    }
                    ret = true;
                    break;
                }
                catch (Exception err)
                {
                    ret = false;
                    FileSync.Lib.Logger.GetLog<UpdateItem>().ErrorFormat("stop app error:{0}", err.Message);
                    count++;
                    if (count < 3)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Makes one attempt and logs any exception instead of throwing, so Update still finishes.
        /// A service is started only from Stopped; a program path is plain concatenation, so
        /// mLocalPath needs a trailing separator.
        /// </summary>
        void StartApp()
        {
            try
            {
                if (!string.IsNullOrEmpty(mLocalAppName))
                {
                    if (mIsService)
                    {
                        using (ServiceController sc = new ServiceController(mLocalAppName))
                        {
                            if (sc.Status == ServiceControllerStatus.Stopped)
                            {
                                TimeSpan ts = TimeSpan.FromMilliseconds(20000);
                                sc.Start();
                                sc.WaitForStatus(ServiceControllerStatus.Running, ts);
                            }
                        }
                    }
                    else
                    {
                        Process.Start(mLocalPath + mLocalAppName);
                    }
                    FileSync.Lib.Logger.GetLog<UpdateItem>().InfoFormat("start {0}", mLocalAppName);
                }
            }
            catch (Exception err)
            {
                FileSync.Lib.Logger.GetLog<UpdateItem>().ErrorFormat("start app error:{0}", err.Message);
            }
        }

        public void Update()
        {
            if (!OnUpdate)
            {
                OnUpdate = true;
                try
                {
                    mClient.Login(mUserName, mUserPWD);
                    // A false result skips stopping, pulling and restarting, yet the completion
                    // line below is still logged.
                    if (mClient.DetectToLocal(mApp, mLocalPath))
                    {
                        FileSync.Lib.Logger.GetLog<UpdateItem>().InfoFormat("update {0} ...", mLocalAppName);

                        // If stopping fails three times, nothing is pulled and the app is not
                        // restarted.
                        if (StopApp())
                        {
                            try
                            {
                                // Progress events flagged as upload data are left out of the log.
                                mClient.UpdateToLocal(mApp, (o, e) =>
                                    {
                                        if (!e.IsUploadData)
                                        {
                                            FileSync.Lib.Logger.GetLog<UpdateItem>().Info(e);
                                        }
                                    });

                                FileSync.Lib.Logger.GetLog<UpdateItem>().InfoFormat("update app:{0} completed!", mApp);
                            }
                            catch (Exception err)
                            {
                                FileSync.Lib.Logger.GetLog<UpdateItem>().ErrorFormat("update {1} error:{0}", err.Message, mApp);
                            }
                            // Runs whether or not UpdateToLocal threw, so the app comes back after
                            // a failed pull.
                            StartApp();
                        }
                    }
                    FileSync.Lib.Logger.GetLog<UpdateItem>().InfoFormat("update {0} completed!", mApp);
                }
                catch (Exception err)
                {
                    FileSync.Lib.Logger.GetLog<UpdateItem>().ErrorFormat("update app error:{0}", err.Message);
                }

                // Reached after either outcome, since all exceptions are caught above, so the next
                // timer tick can update again.
                OnUpdate = false;
            }
        }
    }
}
