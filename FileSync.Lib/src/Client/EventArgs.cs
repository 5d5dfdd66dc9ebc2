/*
 * Event data the client raises. LogEventArgs carries a message and whether it is an error.
 * FileTransferEventArgs carries one file's download progress, which callers can read only through
 * IsUploadData and ToString.
 */
using System;

namespace FileSync.Lib.Client
{
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(bool error, string message)
        {
            Error = error;
            Message = message;
        }

        public bool Error { get; }

        public string Message { get; }
    }

    /// <summary>A block of a file received (IsUploadData), or the file complete.</summary>
    public class FileTransferEventArgs : EventArgs
    {
        private readonly string mFile;
        private readonly long mReceived;
        private readonly long mSize;

        public FileTransferEventArgs(string file, long received, long size, bool isUploadData)
        {
            mFile = file;
            mReceived = received;
            mSize = size;
            IsUploadData = isUploadData;
        }

        public bool IsUploadData { get; }

        public override string ToString()
        {
            // A final event for a 5-byte a.txt reads "a.txt 5/5 bytes completed"; a block event
            // has no suffix.
            return string.Format("{0} {1}/{2} bytes{3}", mFile, mReceived, mSize, IsUploadData ? "" : " completed");
        }
    }
}
