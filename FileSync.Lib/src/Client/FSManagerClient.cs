/*
 * Downloads the files of one server app that differ from a local folder, over one TCP connection.
 * Login opens the connection and logs in. DetectToLocal lists the app and keeps the differing
 * entries and the local path in fields. UpdateToLocal then fetches exactly those entries. The
 * calls must come in that order, and each reply must be read in full so the next one starts in the
 * right place in the stream. Request is the single place that sends a command and turns a refusal
 * into a logged error and an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace FileSync.Lib.Client
{
    /// <summary>Logs in to a FileServer, finds the files of an app that differ from a local folder and downloads them.</summary>
    public class FSManagerClient
    {
        private readonly string mHost;
        private readonly int mPort;
        private TcpClient mClient;
        private BinaryReader mReader;
        private BinaryWriter mWriter;
        /// <summary>
        /// Starts empty, so UpdateToLocal before any DetectToLocal downloads nothing; each
        /// DetectToLocal replaces it.
        /// </summary>
        private List<(string Name, long Size, string Hash, int Mode)> mFiles = new List<(string, long, string, int)>();
        private string mLocalPath;

        public event EventHandler<LogEventArgs> Log;

        public FSManagerClient(string host, int port)
        {
            mHost = host;
            mPort = port;
        }

        /// <summary>Connects (again) to the server and logs in; throws with the server's message when refused.</summary>
        public void Login(string userName, string password)
        {
            // Login may be called again, for example after a refused password; each call starts a
            // fresh connection, and the server ties the login to that connection.
            mClient?.Dispose();
            OnLog(false, string.Format("connect {0}:{1}", mHost, mPort));
            mClient = new TcpClient(mHost, mPort) { NoDelay = true };
            mReader = new BinaryReader(mClient.GetStream());
            mWriter = new BinaryWriter(mClient.GetStream());
            // Request throws when the server refuses, so the success message is logged only after
            // acceptance.
            Request("login", userName, password);
            OnLog(false, string.Format("{0} login success", userName));
        }

        /// <summary>True when any of the app's files is missing under localPath or differs in size or hash; keeps those files for UpdateToLocal.</summary>
        public bool DetectToLocal(string app, string localPath)
        {
            Request("list", app, "");
            var files = new List<(string Name, long Size, string Hash, int Mode)>();
            // Every record must be read, even for files that already match, or the next reply
            // would be misread.
            for (int count = mReader.ReadInt32(); count > 0; count--)
            {
                var item = (Name: mReader.ReadString(), Size: mReader.ReadInt64(), Hash: mReader.ReadString(), Mode: mReader.ReadInt32());
                string local = Path.Combine(localPath, item.Name);
                // Short-circuits, so the SHA-256 hash is computed only for a file that exists with
                // the right size; both sides format the hash with Utils.FileHash.
                if (!File.Exists(local) || new FileInfo(local).Length != item.Size || Utils.FileHash(local) != item.Hash)
                {
                    OnLog(false, string.Format("{0} {1} differs", app, item.Name));
                    files.Add(item);
                }
            }
            // Set only after the whole list is read, so a failure partway keeps the earlier
            // selection.
            mFiles = files;
            mLocalPath = localPath;
            return files.Count > 0;
        }

        /// <summary>Downloads the files that DetectToLocal found into its localPath.</summary>
        public void UpdateToLocal(string app, EventHandler<FileTransferEventArgs> handler)
        {
            var buffer = new byte[64 * 1024];
            foreach (var item in mFiles)
            {
                Request("get", app, item.Name);
                // The server sends the size before the content; exactly that many bytes belong to
                // this file.
                long size = mReader.ReadInt64(), done = 0;
                string local = Path.Combine(mLocalPath, item.Name);
                // Names such as "sub/deep/big.txt" need their subfolders created first.
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                using (var file = File.Create(local))
                {
                    while (done < size)
                    {
                        // Capping at the bytes still due keeps the next reply unread. For 150000
                        // bytes with full reads, the blocks are 65536, 65536 and 18928.
                        int count = mReader.Read(buffer, 0, (int)Math.Min(buffer.Length, size - done));
                        // A zero-byte read means the server closed the stream before the file was
                        // complete.
                        if (count == 0)
                            throw new EndOfStreamException(string.Format("{0} broken off at {1} bytes", item.Name, done));
                        file.Write(buffer, 0, count);
                        done += count;
                        handler?.Invoke(this, new FileTransferEventArgs(item.Name, done, size, true));
                    }
                }
                // Mode 0 stands for "no mode sent", which a Windows server always sends. The mode
                // is set after the file is closed.
                if (item.Mode != 0 && !OperatingSystem.IsWindows())
                    File.SetUnixFileMode(local, (UnixFileMode)item.Mode);
                handler?.Invoke(this, new FileTransferEventArgs(item.Name, done, size, false));
                OnLog(false, string.Format("{0} written", local));
            }
        }

        private void Request(string command, string name, string value)
        {
            mWriter.Write(command);
            mWriter.Write(name);
            mWriter.Write(value);
            // Flushed before blocking on the reply, so the whole request has been handed to the
            // stream.
            mWriter.Flush();
            // The reply opens with a bool; false is followed by the server's error message.
            if (!mReader.ReadBoolean())
            {
                string message = mReader.ReadString();
                OnLog(true, string.Format("{0} {1} refused:{2}", command, name, message));
                throw new Exception(message);
            }
        }

        private void OnLog(bool error, string message)
        {
            Log?.Invoke(this, new LogEventArgs(error, message));
        }
    }
}
