/*
 * Holds the per-fax options: priority, resolution, schedule, cover page and billing code. Priority
 * and resolution convert between enum values and the localized strings in Resources. PriorityList
 * and ResolutionList are StringConverters that offer those strings as an exclusive set of standard
 * values to TypeConverter-aware editors. Parsing compares text case-insensitively in the current
 * culture and never throws; unmatched text falls back to Normal for priority and High for
 * resolution. Each enum number equals that value's index in GetValues, which lets FormatForm cast
 * a combo box SelectedIndex straight to the enum.
 */
using System;
using System.ComponentModel;
using SolviDor.Properties;


namespace SolviDor
{
    public class FaxFields
    {
        /// <summary>
        /// The parameterless constructors give Normal priority and High resolution.
        /// </summary>
        public FaxPriority Priority = new FaxPriority();
        public FaxResolution Resolution = new FaxResolution();

        public string ScheduledTime;
        public string ScheduledDate;
        public string CoverPage;
        public string BillingCode;

        /// <summary>
        /// The text options start as empty strings, not null.
        /// </summary>
        public FaxFields()
        {
            ScheduledTime = string.Empty;
            ScheduledDate = string.Empty;
            CoverPage = string.Empty;
            BillingCode = string.Empty;
        }
    }
    public class PriorityList : StringConverter
    {
        // Sets the list of standards values
        // returns a standard set of values that can be picked from a list
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Because the list is exclusive and supported, only these strings count as valid
            // values.
            return new TypeConverter.StandardValuesCollection(FaxPriority.GetValues());
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    public class ResolutionList : StringConverter
    {
        // Sets the list of standards values
        // returns a standard set of values that can be picked from a list
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Offers only the two resolution strings, High then Normal.
            return new TypeConverter.StandardValuesCollection(FaxResolution.GetValues());
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    public class FaxPriority
    {
        public ePriority Priority
        {
            get
            {
                return _Priority;
            }
            set
            {
                _Priority = value;
            }
        }

        /// <summary>
        /// Each number matches the string's position in GetValues (High, Normal, Low), and
        /// FormatForm depends on this when casting SelectedIndex.
        /// </summary>
        public enum ePriority : int
        {
            High = 0,
            Normal = 1,
            Low = 2
        }
        private ePriority   _Priority;
       
        public FaxPriority()
        {
            _Priority = ePriority.Normal;
        }

        public FaxPriority(string priority)
        {
            // Null or unrecognised text gives Normal through StringToPriority.
            SetPriorityByString(priority);
        }

        public FaxPriority(ePriority priority)
        {
            _Priority   = priority;
        }

        public override string ToString()
        {
            return PriorityToString(_Priority);
        }

        public void SetPriorityByString(string priority)
        {
            _Priority = StringToPriority(priority);
        }

        public static string[] GetValues()
        {
            // This order must stay aligned with the ePriority numbers.
            return new string[] {Resources.High, Resources.Normal, Resources.Low};
        }

        public static string PriorityToString(ePriority priority)
        {
            switch (priority)
            {
                case ePriority.High:
                    return Resources.High;
                case ePriority.Normal:
                    return Resources.Normal;
                case ePriority.Low:
                    return Resources.Low;
                default:
                    // Only an int cast outside 0–2 reaches this branch, and such a value displays
                    // as Normal.
                    return Resources.Normal;
            }
        }

        /// <summary>
        /// Only a case-insensitive match with Resources.High or Resources.Low selects those values.
        /// Any other text, including null, gives Normal.
        /// </summary>
        public static ePriority StringToPriority(string priority)
        {
                if (String.Equals(priority, Resources.High, StringComparison.CurrentCultureIgnoreCase))
                {
                    return ePriority.High;
                }
                else if (String.Equals(priority, Resources.Low, StringComparison.CurrentCultureIgnoreCase))
                {
                    return ePriority.Low;
                }
                else
                {
                    return ePriority.Normal;
                }
        }
    }

    public class FaxResolution
    {
        public eResolution Resolution
        {
            get
            {
                return _Resolution;
            }
            set
            {
                _Resolution = value;
            }
        }
        /// <summary>
        /// As with ePriority, the numbers mirror the GetValues order: High, then Normal.
        /// </summary>
        public enum eResolution
        {
            High = 0,
            Normal = 1
        }
        private eResolution _Resolution;

        public FaxResolution()
        {
             // The default here is High, whereas FaxPriority defaults to Normal.
             _Resolution = eResolution.High;
        }

        public FaxResolution(string resolution)
        {
             SetResolutionByString(resolution);
        }

        public FaxResolution(eResolution resolution)
        {
            _Resolution = resolution;
        }

        public override string ToString()
        {
            return ResolutionToString(_Resolution);
        }

        public void SetResolutionByString(string resolution)
        {
            _Resolution = StringToResolution(resolution);
        }

        public static string[] GetValues()
        {
            return new string[] { Resources.High, Resources.Normal };
        }

        public static string ResolutionToString(eResolution resolution)
        {
            switch (resolution)
            {
                case eResolution.High:
                    return Resources.High;
                case eResolution.Normal:
                    return Resources.Normal;
                default:
                    // An out-of-range value displays as High.
                    return Resources.High;
            }
        }

        public static eResolution StringToResolution(string resolution)
        {
                // Only a match with Resources.Normal gives Normal. Anything else, including null,
                // gives High.
                if (String.Equals(resolution, Resources.Normal, StringComparison.CurrentCultureIgnoreCase))
                {
                    return eResolution.Normal;
                }
                else
                {
                    return eResolution.High;
                }
        }
    }
}
