/*
 * Sends a finished scan as one PDF by mail. It reads the recipients, sender, subject and
 * cover-note boxes from the main form and resolves each recipient entry. It then passes them, with
 * the form's fields and the document name, to Smtp, which is built from the device profile. On a
 * failed send the combined error text is stored on ManagerComm. Only the one-PDF mode can return
 * true.
 */
using System;
using System.Collections.Generic;
using eCopyShareScanSDK;

namespace SolviDor
{
    internal class DocumentProcess : FinalDocumentProcess
    {
        public DocumentProcess(ShareScanManagerComm parent) : base(parent) { }

        /// <summary>
        /// A process type the switch does not list falls through with bSent still false.
        /// </summary>
        public override bool ProcessDocument(string documentName, Form infoForm, DocumentProcessType docProcessType)
        {
            var bSent = false;

            switch (docProcessType)
            {
                case DocumentProcessType.kmProcessAsOnePDF:
                {
                    // These casts expect a Profile, a MainForm and an SSManagerComm; any other
                    // type throws InvalidCastException.
                    var config = (Profile)ManagerComm.DeviceProfile;
                    var mainForm = (MainForm)infoForm;
                    var ssComm = (SSManagerComm)mainForm.Mediator;

                    var recipients = new List<FaxRecipient>();
                    var recipientsField = ((TextBox)mainForm.ControlsNode[FormConstants.idTxtRecipients]).Text;
                    // Both ';' and ',' separate entries, so "a;b,c" gives three items; empty entries
                    // are dropped and each entry is trimmed before lookup.
                    var faxnumbers = recipientsField.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var entry in faxnumbers)
                    {
                        var number = entry.Trim();
                        // Lookup order is directory first, then the local database, so a directory
                        // match wins over a database entry for the same text.
                        var recip = ssComm.ADFaxRecipients.FindADRecipient(number);
                        if (recip == null)
                        {
                            recip = ssComm.Database.FindRecipient(number);
                            if (recip == null)
                            {
                                // Unmatched text becomes a recipient whose only field is the fax
                                // number.
                                recip = new FaxRecipient {FaxNumber = number};
                            }
                        }
                        // Each entry is kept in input order, and duplicates are not removed.
                        recipients.Add(recip);
                    }

                    var from = ((TextBox) mainForm.ControlsNode[FormConstants.idTxtFrom]).Text;
                    var subject = ((TextBox) mainForm.ControlsNode[FormConstants.idTxtSubject]).Text;
                    var coverNote = ((TextBox) mainForm.ControlsNode[FormConstants.idTxtCoverNote]).Text;
                        
                    // A new Smtp is built for each document, so its LastError reflects only this
                    // send.
                    var smtp = new Smtp(config);
                    bSent = smtp.Send(mainForm.Fields, recipients, from, subject, coverNote, documentName);
                    if (!bSent)
                    {
                        // The glossary message, filled with the process type and the document's
                        // name, is set apart from the mail error so the device shows both.
                        ManagerComm.LastError = string.Format(Glossary.GetString(@"$ProcessDocErr"), docProcessType, documentName) + ": " + smtp.LastError;
                    }
                    break;
                }
                case DocumentProcessType.kmIndividualPDFFiles:
                    throw new Exception("ProcessDocument - ProcessIndividualPages not implemented");
                case DocumentProcessType.kmRawPages:
                    throw new Exception("ProcessDocument - ProcessRawPages not implemented");
            }

            // Still false when the send failed.
            return bSent;
        }
    }
}
