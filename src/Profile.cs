/*
 * Stores a device profile whose tabs live in an FmlDictionary. The XML serializer goes through
 * TabArray, which converts to and from an array and maps configuretab elements to ConfigureTab.
 * Tab gives direct access and is skipped by the serializer.
 */
using eCopyShareScanSDK;

namespace SolviDor
{
    [System.Serializable]
    [System.Xml.Serialization.XmlRoot("profile")]
    public class Profile : ProfileBase
    {
        private FmlDictionary _tabs;

        /// <summary>
        /// The dictionary exists before deserialization calls the TabArray setter.
        /// </summary>
        public Profile() { _tabs = new FmlDictionary(); }

        [System.Xml.Serialization.XmlElement(ProfileConstants.ConfigureTabElement, typeof(ConfigureTab))]
        public FmlElementBase[] TabArray
        {
            get { return _tabs.ValuesToArray<FmlElementBase>(); }
            set { _tabs.ArrayToDictionary(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public FmlDictionary Tab
        {
            get
            {
                return _tabs;
            }
            set
            {
                _tabs = value;
            }
        }
    }
}
