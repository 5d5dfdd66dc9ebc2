// Stand-in for the Windows service manager, which machines other than Windows lack (the real
// System.ServiceProcess.ServiceController package throws PlatformNotSupportedException there).
// It holds only what UpdateItem calls and keeps each named service's status for the life of the
// process; a service not seen before counts as running.
using System.Collections.Concurrent;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController : IDisposable
    {
        private static readonly ConcurrentDictionary<string, ServiceControllerStatus> sStatus = new ConcurrentDictionary<string, ServiceControllerStatus>();
        private readonly string mName;

        public ServiceController(string name)
        {
            mName = name;
        }

        public ServiceControllerStatus Status
        {
            get { return sStatus.GetOrAdd(mName, ServiceControllerStatus.Running); }
        }

        public void Stop()
        {
            Change(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped);
        }

        public void Start()
        {
            Change(ServiceControllerStatus.Stopped, ServiceControllerStatus.Running);
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            if (Status != status)
                throw new TimeoutException(string.Format("service {0} did not reach {1}", mName, status));
        }

        public void Dispose()
        {
        }

        private void Change(ServiceControllerStatus from, ServiceControllerStatus to)
        {
            if (Status != from)
                throw new InvalidOperationException(string.Format("service {0} is not {1}", mName, from));
            sStatus[mName] = to;
        }
    }
}
