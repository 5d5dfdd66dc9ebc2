using System.Configuration;
using System.CodeDom.Compiler;

namespace FileSync.ClientApp
{
    [ConfigurationCollection(typeof(AppItem), CollectionType=ConfigurationElementCollectionType.AddRemoveClearMapAlternate, AddItemName="add", RemoveItemName="remove", ClearItemsName="clear")]
    public class AppCollection : ConfigurationElementCollection
    {
        #region Constants
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string AppItemPropertyName = "appItem";

        #endregion

        #region Public Indexers
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public AppItem this[int index]
        {
            get
            {
                return ((AppItem)(this.BaseGet(index)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public AppItem this[object appName]
        {
            get
            {
                return ((AppItem)(this.BaseGet(appName)));
            }
        }

        #endregion

        #region Public Properties
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.AddRemoveClearMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName
        {
            get
            {
                return AppItemPropertyName;
            }
        }
        #endregion

        #region Protected Methods
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == AppItemPropertyName);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AppItem)(element)).AppName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new AppItem();
        }
        #endregion

        #region Public Methods
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(AppItem appItem)
        {
            this.BaseAdd(appItem);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(AppItem appItem)
        {
            this.BaseRemove(this.GetElementKey(appItem));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public AppItem GetItemAt(int index)
        {
            return ((AppItem)(this.BaseGet(index)));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public AppItem GetItemByKey(string appName)
        {
            return ((AppItem)(this.BaseGet(appName)));
        }
        #endregion

        #region Public Overrides
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion
    }
}
