/*
 * Serves configured app folders over TCP. Open starts listening and runs a background loop that
 * gives each accepted client its own background thread running Serve. Serve reads requests in a
 * loop and passes them to Prepare. Prepare checks a request and either throws, which makes Serve
 * answer false plus the message and wait for the next request, or returns a callback that Serve
 * runs after writing true. The logged-in user is per connection: a local in Serve that Prepare
 * updates by ref.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FileSync.Lib.Server
{
    /// <summary>
    /// Serves the files of the configured apps over TCP, one connection per client. Each request is three
    /// strings (command, name, value) written by a BinaryWriter; each answer starts with a bool: false is
    /// followed by the error message, true by what the command returns:
    /// login (user, password): nothing; list (app): the count, then for each file its relative path,
    /// size, SHA-256 hash and Unix mode; get (app, relative path): the size, then the content.
    /// </summary>
    public class FileServer
    {
        private readonly ServerSection mSection;
        private TcpListener mListener;

        public FileServer(string sectionName)
        {
            mSection = (ServerSection)ConfigurationManager.GetSection(sectionName);
        }

        public void Open()
        {
            // An empty Host listens on all addresses; otherwise the first address the name
            // resolves to is used.
            var address = string.IsNullOrEmpty(mSection.Host) ? IPAddress.Any : Dns.GetHostAddresses(mSection.Host)[0];
            mListener = new TcpListener(address, mSection.Port);
            mListener.Start();
            Logger.GetLog<FileServer>().InfoFormat("file server listening on {0}", mListener.LocalEndpoint);
            // A thread a connection: each waits on its client's next request.
            new Thread(() =>
            {
                while (true)
                {
                    var client = mListener.AcceptTcpClient();
                    client.NoDelay = true;
                    // Background threads do not keep the process alive when it exits.
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            var remote = client.Client.RemoteEndPoint;
            // Stays null until a login on this connection succeeds; list and get are refused while
            // it is null.
            string user = null;
            try
            {
                using (client)
                {
                    var reader = new BinaryReader(client.GetStream());
                    var writer = new BinaryWriter(client.GetStream());
                    while (true)
                    {
                        // When the client closes the connection, ReadString throws
                        // EndOfStreamException, which ends the loop as a normal disconnect.
                        string command = reader.ReadString(), name = reader.ReadString(), value = reader.ReadString();
                        Action<BinaryWriter> answer;
                        try
                        {
                            answer = Prepare(command, name, value, ref user);
                        }
                        catch (Exception err)
                        {
                            Logger.GetLog<FileServer>().ErrorFormat("{0} {1} {2} refused:{3}", remote, command, name, err.Message);
                            writer.Write(false);
                            writer.Write(err.Message);
                            writer.Flush();
                            // A refused request leaves the connection open for the next one.
                            continue;
                        }
                        writer.Write(true);
                        // Login returns no callback, so its answer is the bool alone.
                        answer?.Invoke(writer);
                        writer.Flush();
                        if (command == "login")
                            Logger.GetLog<FileServer>().InfoFormat("{0} login from {1}", user, remote);
                        if (command == "get")
                            Logger.GetLog<FileServer>().InfoFormat("sent {0}/{1} to {2}", name, value, remote);
                    }
                }
            }
            catch (EndOfStreamException)
            {
                Logger.GetLog<FileServer>().InfoFormat("{0} disconnected", remote);
            }
            catch (Exception err)
            {
                // Any other failure, such as a write to a closed socket, ends this connection
                // only; the using block disposes the client.
                Logger.GetLog<FileServer>().ErrorFormat("{0} connection error:{1}", remote, err.Message);
            }
        }

        /// <summary>Checks a request and returns what writes its answer; throws with the message the client gets.</summary>
        private Action<BinaryWriter> Prepare(string command, string name, string value, ref string user)
        {
            if (command == "login")
            {
                // An unknown user gives null, which never equals the password read from the
                // stream, so the login is refused.
                if (mSection.Users[name]?.Value != value)
                    throw new Exception("user name or password error!");
                // Assigned only after the check, so a failed later login keeps the earlier user.
                user = name;
                return null;
            }
            if (user == null)
                throw new Exception("please login first!");
            // Utils.Path gives a full path ending in a separator, which the prefix check in get
            // relies on.
            string folder = Utils.Path(mSection.Apps[name]?.Value ?? throw new Exception(string.Format("app {0} not found!", name)));
            if (command == "list")
            {
                // ToList does the listing and hashing here, so any failure is reported as a
                // refusal before true is written.
                var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => (
                    Name: Path.GetRelativePath(folder, f).Replace('\\', '/'),
                    Size: new FileInfo(f).Length,
                    Hash: Utils.FileHash(f),
                    Mode: OperatingSystem.IsWindows() ? 0 : (int)File.GetUnixFileMode(f))).ToList();
                return w =>
                {
                    w.Write(files.Count);
                    foreach (var f in files)
                    {
                        w.Write(f.Name);
                        w.Write(f.Size);
                        w.Write(f.Hash);
                        w.Write(f.Mode);
                    }
                };
            }
            if (command == "get")
            {
                // GetFullPath resolves ".." segments. A value such as "../other/x" then fails the
                // prefix check and is answered as not found.
                string path = Path.GetFullPath(Path.Combine(folder, value));
                if (!path.StartsWith(folder) || !File.Exists(path))
                    throw new Exception(string.Format("file {0} not found in {1}!", value, name));
                // Opened here so that an open failure becomes a refusal; the callback disposes the
                // file after sending it.
                var file = File.OpenRead(path);
                return w =>
                {
                    using (file)
                    {
                        w.Write(file.Length);
                        // The size must reach the stream before CopyTo writes the content straight
                        // to the underlying stream.
                        w.Flush();
                        file.CopyTo(w.BaseStream);
                    }
                };
            }
            throw new Exception(string.Format("unknown command {0}!", command));
        }
    }
}
