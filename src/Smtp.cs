/*
 * Turns a scanned document into one mail to the fax gateway, using the SMTP settings and domain of
 * the profile's Configure tab, which are read when the object is constructed. Send runs its stages
 * in a fixed order: it checks the document and domain, builds the client, builds the message and
 * then sends. Each stage that fails returns through Fail, which records a resource message in
 * LastError and traces the exception if there is one. Options builds the first body line from the
 * fax fields, and ValidateEmail is a standalone check on address lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using eCopyEncryption;
using eCopyShareScanSDK;
using SolviDor.Properties;

namespace SolviDor
{
    /// <summary>
    /// Mails a scanned document to the fax gateway through the profile's SMTP server. The gateway
    /// faxes to each "&lt;fax number&gt;@&lt;domain&gt;" recipient, reads its options from the first
    /// line of the body and sends the delivery report to the sender.
    /// </summary>
    public class Smtp
    {
        private static readonly Regex EmailPattern = new Regex(@"^[\w.'+-]+@[\w-]+(\.[\w-]+)+$");
        private readonly ConfigureTab _config;

        public Smtp(Profile profile)
        {
            // Throws InvalidCastException if the profile's configure tab is not a ConfigureTab.
            _config = (ConfigureTab)profile.Tab[ProfileConstants.ConfigureIdVal];
            LastError = string.Empty;
        }

        public string LastError { get; private set; }

        /// <summary>
        /// True for one well-formed address or several separated by ';'.
        /// </summary>
        public static bool ValidateEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;

            string[] addresses = email.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string address in addresses)
            {
                if (!EmailPattern.IsMatch(address.Trim()))
                    return false;
            }
            return addresses.Length > 0;
        }

        /// <summary>
        /// Sends one mail to every recipient that has a fax number; on failure LastError tells which
        /// step failed.
        /// </summary>
        public bool Send(FaxFields fields, List<FaxRecipient> recipients, string from, string subject, string coverNote, string documentName)
        {
            // Checked before any network work, so a missing file or domain fails without creating
            // a client.
            if (!File.Exists(documentName))
                return Fail(Resources.SmtpErrFaxNotFound, null);

            if (string.IsNullOrEmpty(_config.LandetroFm.Domain))
                return Fail(Resources.SmtpErrFmd, null);

            SmtpClient client;
            try
            {
                client = new SmtpClient(_config.Smtp.Server, _config.Smtp.Port) { EnableSsl = _config.Smtp.UseSsl };
                if (!string.IsNullOrEmpty(_config.Smtp.Username))
                {
                    // The password is kept encrypted and is decrypted only when a username is set;
                    // a failed decryption is reported as a client error.
                    string password = Encryption.GetInstance().DecryptString(_config.Smtp.Password, Encryption.EncType.MultiLastDigits);
                    client.Credentials = new NetworkCredential(_config.Smtp.Username, password);
                }
            }
            catch (Exception ex)
            {
                return Fail(Resources.SmtpErrClient, ex);
            }

            MailMessage message;
            try
            {
                message = new MailMessage();
                message.From = new MailAddress(from.Split(';')[0].Trim());
                foreach (FaxRecipient recipient in recipients)
                {
                    // Recipients without a fax number are skipped; if none has one, the message
                    // has no recipients and SmtpClient.Send throws, which is reported as a send
                    // error.
                    if (!string.IsNullOrEmpty(recipient.FaxNumber))
                        message.To.Add(new MailAddress(recipient.FaxNumber.Trim() + "@" + _config.LandetroFm.Domain));
                }
                message.Subject = subject;
                // The gateway reads its options from the first line, so the options line must come
                // before the cover note.
                message.Body = Options(fields) + Environment.NewLine + coverNote;
                message.Attachments.Add(new Attachment(documentName));
            }
            catch (Exception ex)
            {
                return Fail(Resources.SmtpErrMailMsg, ex);
            }

            try
            {
                // Both are disposed even when sending throws, which also releases the attachment's
                // file.
                using (message)
                using (client)
                {
                    client.Send(message);
                }
            }
            catch (Exception ex)
            {
                return Fail(Resources.SmtpErrSend, ex);
            }
            return true;
        }

        /// <summary>
        /// The gateway's options line, e.g. "::H,p=high,B=12,c=cover,2026-12-24-09:05:00".
        /// </summary>
        private static string Options(FaxFields fields)
        {
            List<string> options = new List<string>();
            // Any resolution other than Normal gives "H"; a priority other than High or Low adds
            // nothing.
            options.Add(fields.Resolution.Resolution == FaxResolution.eResolution.Normal ? "N" : "H");
            if (fields.Priority.Priority == FaxPriority.ePriority.High)
                options.Add("p=high");
            else if (fields.Priority.Priority == FaxPriority.ePriority.Low)
                options.Add("p=low");
            if (!string.IsNullOrEmpty(fields.BillingCode))
                options.Add("B=" + fields.BillingCode);
            if (!string.IsNullOrEmpty(fields.CoverPage))
                options.Add("c=" + fields.CoverPage);

            TimeSpan time;
            // If ScheduledTime cannot be parsed, time stays at zero, e.g. "9:05" gives 09:05:00
            // but "soon" gives 00:00:00.
            TimeSpan.TryParse(fields.ScheduledTime, CultureInfo.InvariantCulture, out time);
            DateTime date;
            // With a date, e.g. time "9:05", the entry is the date as yyyy-MM-dd, a '-' and
            // "09:05:00"; without a valid date but with a time it is "09:05"; with neither nothing
            // is added.
            if (DateTime.TryParse(fields.ScheduledDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                options.Add(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "-" + time.ToString(@"hh\:mm\:ss"));
            else if (!string.IsNullOrEmpty(fields.ScheduledTime))
                options.Add(time.ToString(@"hh\:mm"));

            // E.g. Normal resolution, High priority and billing code 12 give "::N,p=high,B=12".
            return "::" + string.Join(",", options);
        }

        /// <summary>
        /// Returns false so each stage of Send can return its result directly; a trace line is
        /// written only when there is an exception.
        /// </summary>
        private bool Fail(string error, Exception ex)
        {
            LastError = error;
            if (ex != null)
                SDKTrace.WriteLine("ERROR, Smtp::Send, " + error + ": " + ex.Message);
            return false;
        }
    }
}
