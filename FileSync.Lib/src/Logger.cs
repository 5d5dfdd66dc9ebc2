using log4net;
using log4net.Config;

namespace FileSync.Lib
{
    public static class Logger
    {
        static Logger()
        {
            // Reads the log4net section of the program's App.config.
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(Logger).Assembly));
        }

        public static ILog GetLog<T>()
        {
            return LogManager.GetLogger(typeof(T));
        }
    }
}
