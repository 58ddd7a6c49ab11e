/*
 * Runs the dialog that adds a new fax recipient. On load, it clears every entry box and returns
 * itself. On OK, it builds a FaxRecipient from the boxes, adds it to the database and writes the
 * database out. It then appends the recipient's display text to the recipients box of the form
 * that the request targets and returns that form. If the add or the write fails, it sets LastError
 * and returns no form.
 */
using System;
using System.Xml.Serialization;
using eCopyShareScanSDK;

namespace SolviDor
{
    [Serializable, XmlRoot("form"), System.Runtime.InteropServices.ComVisible(false)]
    public class RecipientForm : Form
    {
        /// <summary>
        /// Clearing every box means a reopened dialog does not show the last recipient's values.
        /// </summary>
        public bool Form_Load(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            ((TextBox)ControlsNode[FormConstants.idTxtFirstName]).Text = string.Empty;
            ((TextBox)ControlsNode[FormConstants.idTxtLastName]).Text = string.Empty;
            ((TextBox)ControlsNode[FormConstants.idTxtEmail]).Text = string.Empty;
            ((TextBox)ControlsNode[FormConstants.idTxtCompany]).Text = string.Empty;
            ((TextBox)ControlsNode[FormConstants.idTxtDepartment]).Text = string.Empty;
            ((TextBox)ControlsNode[FormConstants.idTxtFaxNumber]).Text = string.Empty;
            ((TextBox)ControlsNode[FormConstants.idTxtVoiceNumber]).Text = string.Empty;
            responseForm = this;
            sendChangesOnly = true;
            return true;
        }

        public bool Ok_Click(Request curRequest, out Form responseForm, ref bool sendChangesOnly)
        {
            var ssComm = (SSManagerComm)Mediator;

            // add new contact
            FaxRecipient recip = null;
            // An exception in here is traced and, like a failed add, leaves the user on an error
            // with no form returned.
            try
            {
                recip = new FaxRecipient();
                recip.FirstName = ((TextBox)ControlsNode[FormConstants.idTxtFirstName]).Text;
                recip.LastName = ((TextBox)ControlsNode[FormConstants.idTxtLastName]).Text;
                recip.Email = ((TextBox)ControlsNode[FormConstants.idTxtEmail]).Text;
                recip.Company = ((TextBox)ControlsNode[FormConstants.idTxtCompany]).Text;
                recip.Department = ((TextBox)ControlsNode[FormConstants.idTxtDepartment]).Text;
                recip.FaxNumber = ((TextBox)ControlsNode[FormConstants.idTxtFaxNumber]).Text;
                recip.VoiceNumber = ((TextBox)ControlsNode[FormConstants.idTxtVoiceNumber]).Text;
                // Because of the short-circuit, WriteDb runs only after AddRecipient succeeds.
                if (!ssComm.Database.AddRecipient(recip) || !ssComm.Database.WriteDb())
                {
                    ssComm.LastError = Glossary.GetString(@"$RecipientAddFailed");
                    responseForm = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ERROR, Recipient::OkClick, Exception:" + ex.Message, "SolviDor");
                ssComm.LastError = Glossary.GetString(@"$RecipientAddFailed");
                responseForm = null;
                return false;
            }

            // The form under the request's target receives the new recipient and becomes the
            // response.
            var prevForm = ssComm.FormsManager[curRequest.Target, true];
            try
            {
                var txtRecipients = (TextBox)prevForm.ControlsNode[FormConstants.idTxtRecipients];
                // Adds a separator only when needed. "Ann <1>" becomes "Ann <1>;", then "Ann
                // <1>;Bob <2>;", which DocumentProcess later splits on ';'.
                if (!String.IsNullOrEmpty(txtRecipients.Text) && txtRecipients.Text[txtRecipients.Text.Length - 1] != ';')
                {
                    txtRecipients.Text += ";";
                }
                txtRecipients.Text += recip + ";";
            }
            catch (Exception ex)
            {
                SDKTrace.WriteLine("ERROR, Recipient::OkClick, Exception:" + ex.Message);
                System.Diagnostics.Trace.WriteLine("ERROR, Recipient::OkClick, Exception:" + ex.Message, "SolviDor");
            }

            responseForm = prevForm;
            sendChangesOnly = true;
            return true;
        }
    }
}
