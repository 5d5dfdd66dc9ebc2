using System.Configuration;
using System.ComponentModel;
using System.CodeDom.Compiler;

namespace FileSync.ClientApp
{
    public class AppItem : ConfigurationElement
    {
        #region Constants
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string AppNamePropertyName = "appName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string LocalPathPropertyName = "localPath";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string LocalAppNamePropertyName = "localAppName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IsServicePropertyName = "isService";

        #endregion

        #region Public Properties
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(AppNamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
[Description("The AppName.")]
        public virtual string AppName
        {
            get
            {
                return ((string)(this[AppNamePropertyName]));
            }
            set
            {
                this[AppNamePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(LocalPathPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
[Description("The LocalPath.")]
        public virtual string LocalPath
        {
            get
            {
                return ((string)(this[LocalPathPropertyName]));
            }
            set
            {
                this[LocalPathPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(LocalAppNamePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
[Description("The LocalAppName.")]
        public virtual string LocalAppName
        {
            get
            {
                return ((string)(this[LocalAppNamePropertyName]));
            }
            set
            {
                this[LocalAppNamePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        [ConfigurationProperty(IsServicePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = ((bool)(true)))]
[Description("The IsService.")]
        public virtual bool IsService
        {
            get
            {
                return ((bool)(this[IsServicePropertyName]));
            }
            set
            {
                this[IsServicePropertyName] = value;
            }
        }
        #endregion
    }
}
