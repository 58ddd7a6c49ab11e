/*
 * Handles OK on the format dialog. It validates the optional scheduled time and adds seconds when
 * they are missing. It then copies resolution, priority, billing code, cover page, scheduled time
 * and date into the target MainForm's Fields and returns that form. An invalid time instead sets
 * mediator.LastError and returns false, keeping this form as the response.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using eCopyShareScanSDK;
using SolviDor.Properties;
using System.Text.RegularExpressions;

namespace SolviDor
{
	[ComVisible(false)]
	[Serializable]
	[XmlRoot("form")]
	public class FormatForm: Form
	{

		public bool Ok_Click(Request curRequest, out Form responseForm, 
			ref bool sendChangesOnly)
		{
            SSManagerComm mediator = (SSManagerComm)Mediator;

            // The error is cleared first, so a message from an earlier attempt does not carry over
            // to a successful one.
            mediator.LastError = string.Empty;

            try
            {
                TextBox txtScheduledTime = (TextBox)ControlsNode["txtScheduledTime"];
                if (!string.IsNullOrEmpty(txtScheduledTime.Text))
                {
                    // Accepts hours 0–23 written with one or two digits, required minutes and
                    // optional seconds. For example, "9:05" matches with group 3 empty and becomes
                    // "9:05:00", while "24:00" fails.
                    Regex r = new Regex(@"^(20|21|22|23|[01]\d|\d)(:[0-5]\d)(:[0-5]\d)?$");
                    Match m = r.Match(txtScheduledTime.Text);
                    if (m.Success)
                    {
                        if (string.IsNullOrEmpty(m.Groups[3].Value))
                            txtScheduledTime.Text += ":00"; //Add second to the time.
                    }
                    else
                    {
                        mediator.LastError = string.Format(Glossary.GetString("$ValidScheduledTime"), txtScheduledTime.Text);
                        responseForm = this;
                        sendChangesOnly = false;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception during validation, such as a missing control, is only traced, and
                // the fields are still copied below.
                Trace.WriteLine("ERROR, Format::OkClick, Validate scheduled-time exception:" + e.Message, "SolviDor");
            }

            MainForm mf;
            try
            {
                mf = (MainForm)mediator.FormsManager[curRequest.Target, true];

                // The casts rely on the combo item order matching the enum numbers. With no
                // selection, the index is -1, and that value displays as the converter's default.
                mf.Fields.Resolution.Resolution = (FaxResolution.eResolution)((ComboBox)ControlsNode["cmbResolution"]).SelectedIndex;
                mf.Fields.Priority.Priority = (FaxPriority.ePriority)((ComboBox)ControlsNode["cmdPriority"]).SelectedIndex;
                mf.Fields.BillingCode = ((TextBox)ControlsNode["txtBillingCode"]).Text;
                mf.Fields.CoverPage = ((TextBox)ControlsNode["txtCoverPage"]).Text;
                // This stores the time text after any seconds were appended above.
                mf.Fields.ScheduledTime = ((TextBox)ControlsNode["txtScheduledTime"]).Text;
                mf.Fields.ScheduledDate = ((TextBox)ControlsNode["txtScheduledDate"]).Text;

                responseForm = mf;
                // Only changed controls are sent back, unlike on the validation-error path.
                sendChangesOnly = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("ERROR, Format::OkClick, Exception:" + e.Message, "SolviDor");
                // On this path, sendChangesOnly keeps whatever value the caller passed in.
                responseForm = null;
                return false;
            }

            return true;
		}
	} // end class FormatForm
}
