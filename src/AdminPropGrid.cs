/*
 * Holds the Configure tab's settings for a PropertyGrid, one auto-property per setting with no
 * logic of its own. The grid takes each property's category, label and description from the three
 * Res attributes below, which look their text up in the resources by key. The keys match the row
 * names used in AdminForm, so both views show the same texts.
 */
using System.ComponentModel;
using SolviDor.Properties;

namespace SolviDor
{
    /// <summary>
    /// The Configure tab's property grid object: one row a setting of the profile's configure tab,
    /// its category, label and description taken from the resources.
    /// </summary>
    internal class AdminPropGrid
    {
        /// <summary>
        /// ReadOnly lets the grid show the test result without letting it be edited there; only
        /// code sets it.
        /// </summary>
        [ResCategory("SmtpCategory"), ResDisplayName("SmtpTested"), ResDescription("SmtpTested"), ReadOnly(true)]
        public bool SmtpTested { get; set; }

        [ResCategory("SmtpCategory"), ResDisplayName("SmtpServer"), ResDescription("SmtpServer")]
        public string SmtpServer { get; set; }

        [ResCategory("SmtpCategory"), ResDisplayName("SmtpPort"), ResDescription("SmtpPort")]
        public int SmtpPort { get; set; }

        /// <summary>
        /// The resource key is "SmtpSsl" rather than the property's name, the same key that names
        /// AdminForm's row for this setting.
        /// </summary>
        [ResCategory("SmtpCategory"), ResDisplayName("SmtpSsl"), ResDescription("SmtpSsl")]
        public bool SmtpUseSsl { get; set; }

        [ResCategory("SmtpCategory"), ResDisplayName("SmtpUsername"), ResDescription("SmtpUsername")]
        public string SmtpUsername { get; set; }

        /// <summary>
        /// PasswordPropertyText makes the grid mask the value; the property itself still holds the
        /// plain string.
        /// </summary>
        [ResCategory("SmtpCategory"), ResDisplayName("SmtpPassword"), ResDescription("SmtpPassword"), PasswordPropertyText(true)]
        public string SmtpPassword { get; set; }

        [ResCategory("DeliveryReportCategory"), ResDisplayName("DeliveryReportEmail"), ResDescription("DeliveryReportEmail")]
        public string DelRepEmail { get; set; }

        [ResCategory("DeliveryReportCategory"), ResDisplayName("DeliveryReportConfigurable"), ResDescription("DeliveryReportConfigurable")]
        public bool DelRepConfigurable { get; set; }

        [ResCategory("LandetroFmCategory"), ResDisplayName("LandetroFmDomain"), ResDescription("LandetroFmDomain")]
        public string LandetroFmDomain { get; set; }

        /// <summary>
        /// The grid converts and lists this property's values through ResolutionList, and those of
        /// FrmtPriority below through PriorityList.
        /// </summary>
        [ResCategory("FaxFormatCategory"), ResDisplayName("FaxFormatResolution"), ResDescription("FaxFormatResolution"), TypeConverter(typeof(ResolutionList))]
        public string FrmtResolution { get; set; }

        [ResCategory("FaxFormatCategory"), ResDisplayName("FaxFormatPriority"), ResDescription("FaxFormatPriority"), TypeConverter(typeof(PriorityList))]
        public string FrmtPriority { get; set; }

        [ResCategory("FaxFormatCategory"), ResDisplayName("FaxFormatBillingCode"), ResDescription("FaxFormatBillingCode")]
        public string FrmtBillingCode { get; set; }

        [ResCategory("CoverPageCategory"), ResDisplayName("CoverPageEnabled"), ResDescription("CoverPageEnabled")]
        public bool CvrPgEnabled { get; set; }

        [ResCategory("CoverPageCategory"), ResDisplayName("CoverPageCoverPage"), ResDescription("CoverPageCoverPage")]
        public string CvrPgCoverPage { get; set; }

        [ResCategory("CoverPageCategory"), ResDisplayName("CoverPageNote"), ResDescription("CoverPageNote")]
        public string CvrPgCoverNote { get; set; }

        [ResCategory("CoverPageCategory"), ResDisplayName("CoverPageSubject"), ResDescription("CoverPageSubject")]
        public string CvrPgCoverSubject { get; set; }

        [ResCategory("AddrBkCategory"), ResDisplayName("AddrBkADLookup"), ResDescription("AddrBkADLookup")]
        public bool AddrBkADLookup { get; set; }
    }

    /// <summary>
    /// The text is looked up once, when the attribute is constructed, in the current UI culture;
    /// ResourceManager.GetString gives null for a key it does not find.
    /// </summary>
    internal sealed class ResCategoryAttribute : CategoryAttribute
    {
        public ResCategoryAttribute(string name) : base(Resources.ResourceManager.GetString(name)) { }
    }

    /// <summary>
    /// Same lookup as ResCategory, but the text becomes the row's label in the grid.
    /// </summary>
    internal sealed class ResDisplayNameAttribute : DisplayNameAttribute
    {
        public ResDisplayNameAttribute(string name) : base(Resources.ResourceManager.GetString(name)) { }
    }

    /// <summary>
    /// Same lookup again; the text becomes the help line the grid shows under the selected row.
    /// </summary>
    internal sealed class ResDescriptionAttribute : DescriptionAttribute
    {
        public ResDescriptionAttribute(string name) : base(Resources.ResourceManager.GetString(name)) { }
    }
}
