/*
 * Describes the XML form of the configuration tab that a profile stores, under a "configuretab"
 * root. Each settings group is one child element, held in a nested class whose public fields map
 * to XML attributes. Every group field starts as a new instance, so a newly built tab has all six
 * groups even before any XML is read. Profile.TabArray maps its configuretab elements to this
 * type, and the element and attribute names here must match the strings in ProfileConstants.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using eCopyShareScanSDK;

namespace SolviDor
{
    [Serializable]
    [XmlRoot("configuretab")]
    public class ConfigureTab : FmlElementBase
    {
        /// <summary>
        /// Server, port, SSL flag and login that DocumentProcess reaches by handing the whole
        /// profile to Smtp.
        /// </summary>
        [XmlElement("SMTP")]
        public SmtpElement Smtp = new SmtpElement();
        public class SmtpElement
        {
            [XmlAttribute("Tested")]
            public bool Tested;
            [XmlAttribute("Server")]
            public string Server;
            /// <summary>
            /// An absent attribute leaves the int default of 0.
            /// </summary>
            [XmlAttribute("Port")]
            public int Port;
            [XmlAttribute("Ssl")]
            public bool UseSsl;
            [XmlAttribute("Username")]
            public string Username;
            /// <summary>
            /// Stored as given: AdminUI.SaveProfile hands it in encrypted, and Smtp decrypts it.
            /// </summary>
            [XmlAttribute("Password")]
            public string Password;
        }
        [XmlElement("DeliveryReport")]
        public DelRepElement DeliveryReport = new DelRepElement();
        public class DelRepElement
        {
            [XmlAttribute("Email")]
            public string Email;
            [XmlAttribute("Configurable")]
            public bool Configurable;
        }
        /// <summary>
        /// The element name must stay identical to ProfileConstants.LandetroFmElement.
        /// </summary>
        [XmlElement("LANDETROFaxMaker")]
        public LandetroFmElement LandetroFm = new LandetroFmElement();
        public class LandetroFmElement
        {
            [XmlAttribute("Domain")]
            public string Domain;
        }
        [XmlElement("Format")]
        public FrmtElement Format = new FrmtElement();
        public class FrmtElement
        {
            /// <summary>
            /// Both values are plain ints; this type places no range on them.
            /// </summary>
            [XmlAttribute("Resolution")]
            public int Resolution;
            [XmlAttribute("Priority")]
            public int Priority;
            [XmlAttribute("BillingCode")]
            public string BillingCode;
        }
        [XmlElement("CoverPage")]
        public CvrPgElement CoverPage = new CvrPgElement();
        public class CvrPgElement
        {
            /// <summary>
            /// The XML attribute is "Enabled" even though the field is bCoverPageEnabled.
            /// </summary>
            [XmlAttribute("Enabled")]
            public bool bCoverPageEnabled;
            [XmlAttribute("CoverPage")]
            public string CoverPage;
            [XmlAttribute("CoverNote")]
            public string CoverNote;
            [XmlAttribute("CoverSubject")]
            public string CoverSubject;
        }
        [XmlElement("AddressBook")]
        public AddrBkElement AddrBook = new AddrBkElement();
        public class AddrBkElement
        {
            /// <summary>
            /// The attribute name matches ProfileConstants.AddrBkADLookupAttrib.
            /// </summary>
            [XmlAttribute("ADLookup")]
            public bool bADLookup;
        }
    }
}
