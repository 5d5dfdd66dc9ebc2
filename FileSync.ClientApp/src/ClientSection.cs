using System.Configuration;
using System.ComponentModel;
using System.CodeDom.Compiler;

namespace FileSync.ClientApp
{
    public class ClientSection : ConfigurationSection
    {
        #region Constants
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ClientSectionSectionName = "clientSection";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string XmlnsPropertyName = "xmlns";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string HostPropertyName = "host";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PortPropertyName = "port";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string UserNamePropertyName = "userName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PassWordPropertyName = "passWord";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string TimerPropertyName = "timer";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string AppsPropertyName = "apps";

        #endregion

        #region Static Properties
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public static ClientSection Instance
        {
            get
            {
                return ((ClientSection)(ConfigurationManager.GetSection(ClientSection.ClientSectionSectionName)));
            }
        }

        #endregion

        #region Public Properties

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public string Xmlns
        {
            get
            {
                return ((string)(this[XmlnsPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(HostPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
[Description("The Host.")]
        public virtual string Host
        {
            get
            {
                return ((string)(this[HostPropertyName]));
            }
            set
            {
                this[HostPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(PortPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = ((int)(9087)))]
[Description("The Port.")]
        public virtual int Port
        {
            get
            {
                return ((int)(this[PortPropertyName]));
            }
            set
            {
                this[PortPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(UserNamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
[Description("The UserName.")]
        public virtual string UserName
        {
            get
            {
                return ((string)(this[UserNamePropertyName]));
            }
            set
            {
                this[UserNamePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(PassWordPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
[Description("The PassWord.")]
        public virtual string PassWord
        {
            get
            {
                return ((string)(this[PassWordPropertyName]));
            }
            set
            {
                this[PassWordPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(TimerPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = ((int)(60000)))]
[Description("The Timer.")]
        public virtual int Timer
        {
            get
            {
                return ((int)(this[TimerPropertyName]));
            }
            set
            {
                this[TimerPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(AppsPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
[Description("The Apps.")]
        public virtual AppCollection Apps
        {
            get
            {
                return ((AppCollection)(this[AppsPropertyName]));
            }
            set
            {
                this[AppsPropertyName] = value;
            }
        }
        #endregion
    }
}
