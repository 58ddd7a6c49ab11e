/*
 * Handles the events of a fax form during a scan device session. Each handler takes a Request,
 * sets the form to send back through an out parameter, and reports through sendChangesOnly whether
 * only changes are sent. Form_Load fills Fields from the profile's configure tab and seeds the
 * sender, subject and cover-note boxes; btnFormat_Click later copies those Fields into the format
 * form, so Load must run first. The search handlers build suggestion lists from the Database and,
 * for recipients, from ADFaxRecipients when the address book enables it. next_Click validates
 * recipient and sender, records the sender and starts XPS processing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Resources;
using eCopyShareScanSDK;
using SolviDor.Properties;
using System.DirectoryServices;
using System.Diagnostics;


namespace SolviDor
{
    /// <summary>
    /// XmlRoot names the root element "form" when XmlSerializer handles this class.
    /// </summary>
    [Serializable()]
    [ComVisible(false)]
    [XmlRoot("form")]

    public class MainForm : Form
    {
        /// <summary>
        /// Fax settings shared between handlers; created anew on each Form_Load and read by
        /// btnFormat_Click.
        /// </summary>
        public FaxFields Fields;

        public bool Form_Load(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            // These casts run outside the try, so a missing "configure" tab throws out of the
            // handler instead of being traced.
            SSManagerComm mediator = (SSManagerComm)Mediator;
            Profile deviceProfile = (Profile)mediator.DeviceProfile;
            ConfigureTab tabConfig = (ConfigureTab)deviceProfile.Tab["configure"];
            
            try
            {
                Fields = new FaxFields();

                Fields.BillingCode = tabConfig.Format.BillingCode;
                // Stored integers are cast straight to enum values, so the configured numbers must
                // match the enum members.
                Fields.Priority.Priority = (FaxPriority.ePriority)tabConfig.Format.Priority;
                Fields.Resolution.Resolution = (FaxResolution.eResolution)tabConfig.Format.Resolution;

                TextBox txtFrom = (TextBox)ControlsNode["txtFrom"];
                TextBox txtSubject = (TextBox)ControlsNode["txtSubject"];
                TextBox txtCoverNote = (TextBox)ControlsNode["txtCoverNote"];
                
                // Only an empty sender box is seeded, which keeps text already entered; the box is
                // also disabled when the delivery report setting is not configurable.
                if (string.IsNullOrEmpty(txtFrom.Text))
                {
                    //no configuration and tab locked, disable the control
                    if (!tabConfig.DeliveryReport.Configurable)
                        txtFrom.Enabled = BoolOptions.False;
                    txtFrom.Text = tabConfig.DeliveryReport.Email;
                }

                //lock the configuration of cover page
                if (!tabConfig.CoverPage.bCoverPageEnabled)
                {
                     // With cover pages disabled, both cover fields are locked; when enabled, each
                     // empty field gets its configured default.
                     txtSubject.Enabled = BoolOptions.False;
                     txtCoverNote.Enabled = BoolOptions.False;   
                }    
                else
                {
                    if( string.IsNullOrEmpty(Fields.CoverPage) )
                        Fields.CoverPage = tabConfig.CoverPage.CoverPage;
                    //initialize subject
                    if (string.IsNullOrEmpty(txtSubject.Text))
                        txtSubject.Text = tabConfig.CoverPage.CoverSubject;

                    if (string.IsNullOrEmpty(txtCoverNote.Text))
                        txtCoverNote.Text = tabConfig.CoverPage.CoverNote;
                }
             }
            catch(Exception ex)
            {
                Trace.WriteLine("ERROR, Main::Load, Exception:" + ex.Message, "SolviDor");
            }

            // Returned even after an exception, so the form still loads with whatever was filled
            // in before the failure.
            responseForm = this;
            sendChangesOnly = false;
            return true;
        }

        public bool PreScan_Get(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            // No form is returned before scanning, unlike PostScan_Get, which returns this form.
            responseForm = null;
            sendChangesOnly = false;
            return true;
        }
        
        public bool PostScan_Get(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            responseForm = this;
            sendChangesOnly = false;
            return true;
        }

        public bool next_Click(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            SSManagerComm mediator = (SSManagerComm)Mediator;
            // Cleared so that an error left by an earlier request is not reported for this one.
            mediator.LastError = string.Empty;

            // validate recipient
            try
            {
                TextBox txtRecipient = (TextBox)ControlsNode["txtRecipient"];

                // An empty recipient returns false with this form, so the user can correct the
                // entry.
                if (string.IsNullOrEmpty(txtRecipient.Text))
                {
                    Refresh = BoolOptions.Default;
                    mediator.LastError = Glossary.GetString("$ValidRecipientEmpty");

                    responseForm = this;
                    sendChangesOnly = false;
                    return false;
                }

                // A single entry without ';' must be a valid ADFaxRecipients recipient; text
                // containing ';' skips this check. On failure the box and its suggestions are
                // cleared and this form is returned with Refresh at its default.
                if( (!txtRecipient.Text.Contains(";")) &&
                    (!mediator.ADFaxRecipients.ValidADRecipient(txtRecipient.Text)))
                {

                    Refresh = BoolOptions.Default;
                    txtRecipient.Text = string.Empty;
                    txtRecipient.ItemsDictionary.Clear();
                    mediator.LastError = Glossary.GetString("$ValidRecipient");

                    responseForm = this;
                    sendChangesOnly = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Validation exceptions are only traced, so processing continues as if the
                // recipient had passed.
                Trace.WriteLine("ERROR, Main::Next, Validate recipient exception:" + ex.Message, "SolviDor");
            }

            // validate sender
            try
            {
                TextBox txtFrom = (TextBox)ControlsNode["txtFrom"];
                // Unlike recipient errors, an invalid sender returns a null form along with the
                // LastError message.
                if (!Smtp.ValidateEmail(txtFrom.Text))
                {
                    mediator.LastError = Glossary.GetString("$ValidDeliveryEmail");
                    responseForm = null;
                    sendChangesOnly = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::Next, Validate from e-mail exception:" + ex.Message, "SolviDor");
            }
            
            // add sender to database
            try
            {
                string sSender = ((TextBox)ControlsNode["txtFrom"]).Text;
                // AddSender ignores duplicates that differ only in case and otherwise writes the
                // database file; a failure here is traced and does not stop the send.
                mediator.Database.AddSender(sSender);
            }
            catch (Exception ex)
            {
                SDKTrace.WriteLine("ERROR, Main::Next, Failed to add sender to database: " + ex.Message);
                Trace.WriteLine("ERROR, Main::Next, Failed to add sender to database: " + ex.Message, "SolviDor");
            }

            // start XPS processing
            try
            {
                // BeginProcessing receives this form, so Fields and control values must be final
                // by now; when it returns false, this method sets no LastError of its own.
                if (!mediator.FinalDocumentProcess.BeginProcessing(this, DocumentProcessType.XPS))
                {
                    responseForm = null;
                    sendChangesOnly = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // On exception, sendChangesOnly keeps its incoming value while responseForm is
                // null.
                mediator.LastError = Glossary.GetString("$ProcessFaxFailed");
                Trace.WriteLine("ERROR, Main::Next, Processing exception:" + ex.Message, "SolviDor");
                responseForm = null;
                return false;
            }

            sendChangesOnly = false;
            responseForm = null;
            return true;
        }

        public bool back_Click(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            try
            {
                SSManagerComm mediator = (SSManagerComm)Mediator;
                // Returns the form named by the request target; on failure the form is null but
                // the handler still reports true.
                responseForm = mediator.FormsManager[curRequest.Target, true];
                sendChangesOnly = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::Back, Exception: " + ex.Message, "SolviDor");
                responseForm = null;
            }
            return true;
        }

        public bool txtFrom_Search(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            SSManagerComm mediator = (SSManagerComm)Mediator;

            try
            {
                string sSender = ((TextBox)ControlsNode["txtFrom"]).Text;
                // Empty input returns the form unchanged, with no suggestions.
                if (string.IsNullOrEmpty(sSender))
                {
                    responseForm = this;
                    sendChangesOnly = false;
                    return true;
                }

                // Returns at most 10 senders matched by prefix without case; for example, input
                // "jo" matches a stored sender beginning "Jo".
                StringCollection matchedSenders = mediator.Database.FindSendersStartingWith(sSender, 10);

                // Reuses pending changes when there are any; otherwise builds a minimal form
                // holding only txtFrom, so the response carries just the suggestions.
                Form changesForm = GetChanges();
                if (null == changesForm)
                {
                    changesForm = new Form(Id);
                    changesForm.ControlsNode = new Controls();
                    changesForm.ControlsNode["txtFrom"] = new TextBox("txtFrom");
                }

                TextBox txtFrom = (TextBox)changesForm.ControlsNode["txtFrom"];
                // Matches are appended to whatever items the box already holds; the list is not
                // cleared first.
                foreach ( string currSender in matchedSenders)
                {
                    txtFrom.ItemsDictionary.Add(new Item(currSender));
                }

                responseForm = changesForm;
                sendChangesOnly = false;

            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::FromSearch, Exception:" + ex.Message, "SolviDor");
                responseForm = null;
            }

            return true;
        }

        public bool txtFrom_OnLeave(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            bool sendChanges = true;

            try
            {
                TextBox txtFrom = (TextBox)ControlsNode["txtFrom"];

                string sSender = txtFrom.Text;
                // An invalid address clears the box and sets LastError; false is returned with
                // only the changes sent.
                if (!Smtp.ValidateEmail(sSender))
                {
                    txtFrom.Text = string.Empty;  //clear the txtFrom
                    SSManagerComm mediator = (SSManagerComm)Mediator;
                    mediator.LastError = Glossary.GetString("$ValidDeliveryEmail");
                    sendChanges = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::FromLeave, From email validation exception:" + ex.Message, "SolviDor");
            }

            responseForm = this;
            sendChangesOnly = true;
            return sendChanges;
        }

        /// <summary>
        /// Suggestions need at least 3 characters of the entry after the last ';'. The text is
        /// lowercased so that local matches are compared case-insensitively.
        /// </summary>
        public bool txtRecipient_Search(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            SSManagerComm mediator = (SSManagerComm)Mediator;
            Profile pProfile = (Profile)mediator.DeviceProfile;
            ConfigureTab tabConfig = (ConfigureTab)pProfile.Tab["configure"];

            string sRecipient = ((TextBox)ControlsNode["txtRecipient"]).Text.ToLowerInvariant();
            sRecipient = sRecipient.Substring(sRecipient.LastIndexOf(';') + 1).Trim();
            if (string.IsNullOrEmpty(sRecipient) || (sRecipient.Length < 3))
            {

                responseForm = this;
                sendChangesOnly = true;
                return true; 
            }

            Form changesForm = this.GetChanges();
            if (null == changesForm)
            {
                changesForm = new Form(Id);
                changesForm.ControlsNode = new Controls();
                changesForm.ControlsNode["txtRecipient"] = new TextBox("txtRecipient");
            }

            TextBox txtRecipient = (TextBox)changesForm.ControlsNode["txtRecipient"];

            // Cleared so that suggestions from an earlier keystroke do not remain.
            txtRecipient.ItemsDictionary.Clear();
            try
            {
                if (tabConfig.AddrBook.bADLookup)
                {
                    // Directory results are added as returned, without the prefix filter applied
                    // to database results below.
                    foreach (FaxRecipient recip in mediator.ADFaxRecipients.ADSearchFaxRecipients(sRecipient))
                    {
                        txtRecipient.ItemsDictionary.Add(new Item(recip.ToString()));
                    }
                }
            }

            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::OnRecipSearch, ADLookup exception: " + ex.Message, "SolviDor");
            }

            try
            {
                // The lookup narrows by first character only; StartsWith then enforces the full
                // lowercased prefix, so "joh" keeps a recipient whose ToString() begins "John" but
                // drops one beginning "Jane".
                List<FaxRecipient> databaseRecipients = mediator.Database.FindRecipientsStartWith(sRecipient[0]);
                foreach (FaxRecipient recip in databaseRecipients)
                {
                    if (recip.ToString().ToLowerInvariant().StartsWith(sRecipient))
                    {
                        txtRecipient.ItemsDictionary.Add(new Item(recip.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::OnRecipSearch, DBLookup exception: " + ex.Message, "SolviDor");
            }

            responseForm = changesForm;
            sendChangesOnly = true;
            return true;
        }

        public bool txtRecipient_Select(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            SSManagerComm mediator = (SSManagerComm)Mediator;
            Profile pProfile = (Profile)mediator.DeviceProfile;
            ConfigureTab tabConfig = (ConfigureTab)pProfile.Tab["configure"];

            // Selections are checked only when address book lookup is enabled; otherwise any
            // selection is kept.
            if (tabConfig.AddrBook.bADLookup)
            {
                try
                {
                    TextBox txtRecipient = (TextBox)ControlsNode["txtRecipient"];
                    if (!mediator.ADFaxRecipients.ValidADRecipient(txtRecipient.SelectedText))
                    {
                        //disallow invalid recipients if AD lookup is enabled
                        string newContent = txtRecipient.Text.Remove(txtRecipient.Text.Length - 1);
                        // Drops the last character, then everything after the last remaining ';'.
                        // For example, "x;y;bad" becomes "x;y;ba", then "x;y;". Without any ';'
                        // the text becomes empty; with empty text the first Remove throws, and the
                        // exception is caught and traced.
                        txtRecipient.Text = newContent.Remove(newContent.LastIndexOf(';') + 1);
                        txtRecipient.ItemsDictionary.Clear();

                        // Returns the error form instead of this one, with its Ok_Click handler
                        // targeting "main".
                        Form formError = mediator.FormsManager["error", true];
                        Label lblError = (Label)formError.ControlsNode["lblError"];
                        lblError.Text = Resources.ValidRecipient;
                        formError.HandlersNode["Ok_Click"].Target = "main";

                        responseForm = formError;
                        sendChangesOnly = false;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("ERROR, Main::OnRecipSelect, ADLookup verification exception: " + ex.Message, "SolviDor");
                }
            }

            responseForm = this;
            sendChangesOnly = true;
            return true;
        }

        public bool btnRecipient_Click(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            try
            {
                SSManagerComm mediator = (SSManagerComm)Mediator;
                // Like back_Click, navigates to the target form and reports true even when the
                // lookup fails.
                responseForm = mediator.FormsManager[curRequest.Target, true];
                sendChangesOnly = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::OnRecipBtnClick, Exception: " + ex.Message, "SolviDor");
                responseForm = null;
            }
            return true;
        }

        public bool btnFormat_Click(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            try
            {
                SSManagerComm mediator = (SSManagerComm)Mediator;
                Form formChanges = mediator.FormsManager[curRequest.Target, true];

                ComboBox cmbResolution = (ComboBox)formChanges.ControlsNode["cmbResolution"];
                // Enum values serve as list indexes, so the combo box items must be in enum order.
                // Fields is set by Form_Load; if it is null, the exception is caught and a null
                // form is returned.
                cmbResolution.SelectedIndex = (int)Fields.Resolution.Resolution;

                ComboBox cmbPriority = (ComboBox)formChanges.ControlsNode["cmdPriority"];
                cmbPriority.SelectedIndex = (int)Fields.Priority.Priority;

                TextBox txtBillingCode = (TextBox)formChanges.ControlsNode["txtBillingCode"];
                txtBillingCode.Text = Fields.BillingCode;

                TextBox txtCoverPage = (TextBox)formChanges.ControlsNode["txtCoverPage"];
                txtCoverPage.Text = Fields.CoverPage;

                TextBox txtSchTime = (TextBox)formChanges.ControlsNode["txtScheduledTime"];
                txtSchTime.Text = Fields.ScheduledTime;

                TextBox txtSchDate = (TextBox)formChanges.ControlsNode["txtScheduledDate"];
                txtSchDate.Text = Fields.ScheduledDate;

                responseForm = formChanges;
                sendChangesOnly = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR, Main::OnFormatFrom, Exception: " + ex.Message, "SolviDor");
                responseForm = null;
            }
            return true;
        }
    }
}
