/*
 * Names the profile's XML elements and attributes, grouped by settings section. Their values match
 * the literals in ConfigureTab's XmlElement and XmlAttribute attributes. Changing one side without
 * the other makes stored profiles disagree with the code. Profile.TabArray uses
 * ConfigureTabElement as the element name of its tabs.
 */
namespace SolviDor
{
    public class ProfileConstants
    {
        //Tab definitions
        public const string ConfigureTabElement = "configuretab";
        public const string ConfigureIdVal = "configure";

        //SMTP Configuration
        public const string SmtpElement = @"SMTP";
        public const string SmtpTestedAttrib = @"Tested";
        public const string SmtpServerAttrib = @"Server";
        public const string SmtpPortAttrib = @"Port";
        /// <summary>
        /// Maps to the field UseSsl.
        /// </summary>
        public const string SmtpUseSslAttrib = @"Ssl";
        /// <summary>
        /// No Domain attribute exists on the SMTP element in ConfigureTab; Domain is stored under
        /// LANDETROFaxMaker.
        /// </summary>
        public const string SmtpDomainAttrib = @"Domain";
        public const string SmtpUsernameAttrib = @"Username";
        public const string SmtpPasswordAttrib = @"Password";

        //DeliveryReport Configuration
        public const string DelRepElement = @"DeliveryReport";
        public const string DelRepEmailAttrib = @"Email";
        public const string DelRepConfigurableAttrib = @"Configurable";

        //LANDETROFaxMaker Configuration
        public const string LandetroFmElement = @"LANDETROFaxMaker";
        public const string LandetroFmDomainAttrib = @"Domain";

        //Format Configurations
        public const string FrmtElement = @"Format";
        public const string FrmtResolutionAttrib = @"Resolution";
        public const string FrmtPriorityAttrib = @"Priority";
        public const string FrmtBillingCodeAttrib = @"BillingCode";

        //CoverPage Configurations
        public const string CvrPgElement = @"CoverPage";
        /// <summary>
        /// Maps to the field bCoverPageEnabled.
        /// </summary>
        public const string CvrPgEnabledAttrib = @"Enabled";
        /// <summary>
        /// This attribute has the same name as its element, "CoverPage".
        /// </summary>
        public const string CvrPgCoverPageAttrib = @"CoverPage";
        public const string CvrPgCoverNoteAttrib = @"CoverNote";
        public const string CvrPgCoverSubjectAttrib = @"CoverSubject";

        //Address Book Configurations
        public const string AddrBkElement = @"AddressBook";
        public const string AddrBkADLookupAttrib = @"ADLookup";
    }
}
