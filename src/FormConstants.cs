/*
 * Holds the string ids of dialogs and controls and one event-handler name. Code uses them to look
 * up controls in a form's ControlsNode, so each value must match the id in the form definition
 * exactly. The ids are grouped by dialog: main, recipient, add recipients, format and error. A few
 * ids are shared across dialogs.
 */
namespace SolviDor
{
    public class FormConstants
    {
        // form definitions
        public const string idDlgMain = "main";
        public const string idTxtFrom = @"txtFrom";
        /// <summary>
        /// DocumentProcess reads this box and RecipientForm appends new recipients to it.
        /// </summary>
        public const string idTxtRecipients = @"txtRecipient";
        /// <summary>
        /// Also used by the recipient dialog for its fax number box.
        /// </summary>
        public const string idTxtFaxNumber = @"txtFaxNumber";
        public const string idTxtSubject = @"txtSubject";
        public const string idTxtCoverNote = @"txtCoverNote";
        
        public const string idDlgRecipient = "recipient";
        /// <summary>
        /// The recipient dialog's boxes, cleared in Form_Load and read in Ok_Click.
        /// </summary>
        public const string idTxtFirstName = @"txtFirstName";
        public const string idTxtLastName = @"txtLastName";
        public const string idTxtEmail = @"txtEmail";
        public const string idTxtCompany = @"txtCompany";
        public const string idTxtDepartment = @"txtDepartment";
        public const string idTxtVoiceNumber = @"txtVoiceNumber";
        
        public const string idDlgAddRecipients = "addRecipients";
        public const string idLstRecipients = @"lstRecipients";
        public const string idTxtSearch = @"txtSearch";

        public const string idDlgFormat = "format";
        public const string idCmbResolution = @"cmbResolution";
        /// <summary>
        /// The combo box's id is spelled "cmd"; the string must match the form as it stands.
        /// </summary>
        public const string idCmbPriority = @"cmdPriority";
        public const string idTxtBillingCode = @"txtBillingCode";
        public const string idTxtCoverPage = @"txtCoverPage";
        
        public const string idTxtScheduledTime = @"txtScheduledTime";
        public const string idTxtScheduledDate = @"txtScheduledDate";
        public const string idDlgError = @"error";
        public const string idLblError = @"lblError";

        /// <summary>
        /// Same text as the name of RecipientForm.Ok_Click.
        /// </summary>
        public const string idEvntOk = @"Ok_Click";
    }
}
