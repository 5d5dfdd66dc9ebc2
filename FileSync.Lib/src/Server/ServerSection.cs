using System.Configuration;

namespace FileSync.Lib.Server
{
    /// <summary>The server's config section: where it listens, who may log in, and the folder of each app.</summary>
    public class ServerSection : ConfigurationSection
    {
        #region Constants
        internal const string HostPropertyName = "host";

        internal const string PortPropertyName = "port";

        internal const string UsersPropertyName = "users";

        internal const string AppsPropertyName = "apps";
        #endregion

        #region Public Properties
        /// <summary>The address to listen on; empty means all.</summary>
        [ConfigurationProperty(HostPropertyName, IsRequired = false, DefaultValue = "")]
        public virtual string Host
        {
            get
            {
                return ((string)(this[HostPropertyName]));
            }
        }

        [ConfigurationProperty(PortPropertyName, IsRequired = false, DefaultValue = ((int)(9087)))]
        public virtual int Port
        {
            get
            {
                return ((int)(this[PortPropertyName]));
            }
        }

        /// <summary>User names (name) and their passwords (value).</summary>
        [ConfigurationProperty(UsersPropertyName, IsRequired = true)]
        public virtual NameValueConfigurationCollection Users
        {
            get
            {
                return ((NameValueConfigurationCollection)(this[UsersPropertyName]));
            }
        }

        /// <summary>App names (name) and their folders on the server (value).</summary>
        [ConfigurationProperty(AppsPropertyName, IsRequired = true)]
        public virtual NameValueConfigurationCollection Apps
        {
            get
            {
                return ((NameValueConfigurationCollection)(this[AppsPropertyName]));
            }
        }
        #endregion
    }
}
