/*
 * Drives the connector's device forms end to end through DeviceSession. Each test saves an
 * "Office" profile into a fresh HostData folder and opens a session on it. It then types into
 * controls, presses handlers by name, and reads back controls and Comm.LastError. AddRecipient
 * goes through the recipient form, so entries reach the address book the way a user adds them.
 * Address book entries and senders outlive a session, so a second DeviceSession on the same
 * profile sees what the first one stored. Mail is checked against a MailSink listening on a local
 * port.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using eCopyShareScanSDK;
using Host;
using SolviDor.Properties;
using Xunit;

namespace SolviDor.Tests
{
    /// <summary>
    /// The jobs at the device, through a session of the host stand-in.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own data folder, removed by Dispose, since xUnit builds a new
        /// instance of this class for every test.
        /// </summary>
        private readonly HostData _data = new HostData();

        public void Dispose()
        {
            _data.Dispose();
        }

        /// <summary>
        /// Every call saves "Office" again, starting from the default profile, so a second Start in
        /// one test drops the first call's changes. The sender address and local mail server are
        /// set before change runs, so change can override them.
        /// </summary>
        private DeviceSession Start(Action<ConfigureTab> change = null)
        {
            _data.Profile("Office", tab =>
            {
                tab.Smtp.Server = "127.0.0.1";
                tab.DeliveryReport.Email = "ops@example.com";
                if (change != null)
                    change(tab);
            });
            return new DeviceSession("Office");
        }

        private static string[] Suggestions(DeviceSession session, string id)
        {
            // Returns the suggestion texts in list order, so the assertions also check ordering.
            return session.Control<TextBox>(id).ItemsDictionary.Select(i => i.Text).ToArray();
        }

        private static void AddRecipient(DeviceSession session, string first, string last, string fax)
        {
            session.Press("btnRecipient_Click");
            session.Type("txtFirstName", first);
            session.Type("txtLastName", last);
            session.Type("txtFaxNumber", fax);
            // LastError is the assert message, so a refused entry shows why it was refused.
            Assert.True(session.Press("Ok_Click"), session.Comm.LastError);
        }

        [Fact]
        public void StartSeedsTheMainFormFromTheProfile()
        {
            var session = Start(tab =>
            {
                tab.CoverPage.CoverSubject = "Invoice";
                tab.CoverPage.CoverNote = "See attached";
            });
            Assert.Equal("main", session.Current.Id);
            Assert.Equal("ops@example.com", session.Control<TextBox>("txtFrom").Text);
            Assert.Equal(BoolOptions.Default, session.Control<TextBox>("txtFrom").Enabled);
            Assert.Equal("Invoice", session.Control<TextBox>("txtSubject").Text);
            Assert.Equal("See attached", session.Control<TextBox>("txtCoverNote").Text);

            // Here the configurable delivery report and the cover page are off. The sender is
            // still filled but locked, and the subject stays empty although CoverSubject is set.
            session = Start(tab =>
            {
                tab.DeliveryReport.Configurable = false;
                tab.CoverPage.bCoverPageEnabled = false;
                tab.CoverPage.CoverSubject = "Invoice";
            });
            Assert.Equal("ops@example.com", session.Control<TextBox>("txtFrom").Text);
            Assert.Equal(BoolOptions.False, session.Control<TextBox>("txtFrom").Enabled);
            Assert.Equal(BoolOptions.False, session.Control<TextBox>("txtSubject").Enabled);
            Assert.Equal(BoolOptions.False, session.Control<TextBox>("txtCoverNote").Enabled);
            Assert.Equal("", session.Control<TextBox>("txtSubject").Text);
        }

        [Fact]
        public void RecipientSearchListsAddressBookEntriesStartingWithTheLetters()
        {
            var session = Start();
            AddRecipient(session, "Ann", "Lee", "5551234");
            AddRecipient(session, "anna", "", "5550000");
            AddRecipient(session, "Bob", "Ray", "5559999");

            // Matching ignores case and takes first names that begin with the letters. An entry
            // without a last name shows as "anna <5550000>", with no space before the bracket.
            session.Type("txtRecipient", "ANN");
            session.Press("txtRecipient_Search");
            Assert.Equal(new[] { "Ann Lee <5551234>", "anna <5550000>" }, Suggestions(session, "txtRecipient"));

            // the letters after the last ';' are searched
            session.Type("txtRecipient", "5550000;bob");
            session.Press("txtRecipient_Search");
            Assert.Equal(new[] { "Bob Ray <5559999>" }, Suggestions(session, "txtRecipient"));

            // Two letters bring no suggestions here, although both Ann entries begin with them.
            session.Type("txtRecipient", "an");
            session.Press("txtRecipient_Search");
            Assert.Empty(Suggestions(session, "txtRecipient"));

            // an edited entry whose old first letter has no list is filed under its new one
            Assert.True(session.Comm.Database.EditRecipient(new FaxRecipient { FirstName = "Zed", FaxNumber = "5551111" },
                                                            new FaxRecipient { FirstName = "Amy", FaxNumber = "5552222" }));
            // "Zed" was never added, yet EditRecipient returns true and the new name is found by
            // the search.
            session.Type("txtRecipient", "amy");
            session.Press("txtRecipient_Search");
            Assert.Equal(new[] { "Amy <5552222>" }, Suggestions(session, "txtRecipient"));
        }

        [Fact]
        public void RecipientFormStoresTheEntryAndAppendsItToTheRecipients()
        {
            var session = Start();
            session.Type("txtRecipient", "5550000");
            session.Press("btnRecipient_Click");
            Assert.Equal("recipient", session.Current.Id);
            session.Type("txtFirstName", "Ann");
            session.Type("txtCompany", "ACME");
            // With first name and company but no last name or fax number, the entry is refused and
            // the form stays open.
            Assert.False(session.Press("Ok_Click"));
            Assert.Equal(Resources.RecipientAddFailed, session.Comm.LastError);
            Assert.Equal("recipient", session.Current.Id);

            session.Type("txtLastName", "Lee");
            session.Type("txtFaxNumber", "5551234");
            Assert.True(session.Press("Ok_Click"));
            Assert.Equal("main", session.Current.Id);
            // The new entry is appended after the number already typed, and each recipient ends in
            // ';'.
            Assert.Equal("5550000;Ann Lee <5551234>;", session.Control<TextBox>("txtRecipient").Text);

            session.Press("btnRecipient_Click");
            // After an entry is stored, reopening the form shows every text box empty.
            Assert.All(session.Current.ControlsNode.Items.Cast<TextBox>(), box => Assert.Equal("", box.Text));

            // A fresh session on the same profile finds the entry, company included, so it was
            // stored beyond the first session.
            var next = new DeviceSession("Office");
            next.Type("txtRecipient", "ann");
            next.Press("txtRecipient_Search");
            Assert.Equal(new[] { "Ann Lee <5551234>" }, Suggestions(next, "txtRecipient"));
            Assert.Equal("ACME", next.Comm.Database.FindRecipient("Ann Lee <5551234>").Company);
        }

        [Fact]
        public void RecipientFormRefusesAnEntryAlreadyInTheAddressBook()
        {
            var session = Start();
            AddRecipient(session, "Ann", "Lee", "5551234");
            session.Press("btnRecipient_Click");
            session.Type("txtFirstName", "ann");
            session.Type("txtLastName", "lee");
            session.Type("txtFaxNumber", "5551234");
            // Names compare without regard to case, so "ann lee" with the same fax number counts
            // as already present.
            Assert.False(session.Press("Ok_Click"));
            Assert.Equal(Resources.RecipientAddFailed, session.Comm.LastError);
            // A new session reads the stored book, which still holds one entry.
            Assert.Single(new DeviceSession("Office").Comm.Database.GetRecipients());
        }

        [Fact]
        public void SenderSearchListsAtMostTenEarlierSendersAndLeavingRejectsAMalformedOne()
        {
            var session = Start();
            AddRecipient(session, "Ann", "Lee", "5551234");
            // Thirteen senders go straight into the database; the new session below then searches
            // them.
            for (var i = 0; i < 12; i++)
                session.Comm.Database.AddSender("sender" + i + "@example.com");
            session.Comm.Database.AddSender("other@example.com");

            session = new DeviceSession("Office");

            session.Type("txtFrom", "SEND");
            session.Press("txtFrom_Search");
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "sender" + i + "@example.com"), Suggestions(session, "txtFrom"));

            session.Type("txtFrom", "not-an-address");
            // Leaving the field with a malformed address fails, clears the field and sets the
            // error.
            Assert.False(session.Press("txtFrom_OnLeave"));
            Assert.Equal("", session.Control<TextBox>("txtFrom").Text);
            Assert.Equal(Resources.ValidDeliveryEmail, session.Comm.LastError);
        }

        [Fact]
        public void FormatFormShowsTheOptionsAndStoresThemIntoTheMainForm()
        {
            var session = Start(tab =>
            {
                tab.Format.Priority = (int)FaxPriority.ePriority.Low;
                tab.Format.BillingCode = "77";
                tab.CoverPage.CoverPage = "standard";
            });
            session.Press("btnFormat_Click");
            Assert.Equal("format", session.Current.Id);
            // Resolution is not set in the profile, so the form shows Normal.
            Assert.Equal((int)FaxResolution.eResolution.Normal, session.Control<ComboBox>("cmbResolution").SelectedIndex);
            Assert.Equal((int)FaxPriority.ePriority.Low, session.Control<ComboBox>("cmdPriority").SelectedIndex);
            Assert.Equal("77", session.Control<TextBox>("txtBillingCode").Text);
            Assert.Equal("standard", session.Control<TextBox>("txtCoverPage").Text);

            // "24:00" is refused and the format form stays open.
            session.Type("txtScheduledTime", "24:00");
            Assert.False(session.Press("Ok_Click"));
            Assert.Equal(Resources.ValidScheduledTime, session.Comm.LastError);
            Assert.Equal("format", session.Current.Id);

            // Index 0 of both lists comes out as High in the fields checked below.
            session.Choose("cmbResolution", 0);
            session.Choose("cmdPriority", 0);
            session.Type("txtBillingCode", "12");
            session.Type("txtCoverPage", "urgent");
            session.Type("txtScheduledTime", "9:05");
            session.Type("txtScheduledDate", "2026-12-24");
            Assert.True(session.Press("Ok_Click"));
            Assert.Equal("main", session.Current.Id);
            var fields = ((MainForm)session.Current).Fields;
            Assert.Equal(FaxResolution.eResolution.High, fields.Resolution.Resolution);
            Assert.Equal(FaxPriority.ePriority.High, fields.Priority.Priority);
            // The time typed as "9:05" is stored with seconds, "9:05:00"; the other fields keep
            // the typed text.
            Assert.Equal(new[] { "12", "urgent", "9:05:00", "2026-12-24" },
                         new[] { fields.BillingCode, fields.CoverPage, fields.ScheduledTime, fields.ScheduledDate });
        }

        [Fact]
        public void NextMailsTheScanToTheGatewayAndStoresTheSender()
        {
            using (var sink = new MailSink())
            {
                var session = Start(tab =>
                {
                    tab.Smtp.Port = sink.Port;
                    tab.CoverPage.CoverSubject = "Invoice";
                    tab.CoverPage.CoverNote = "See attached";
                });
                AddRecipient(session, "Ann", "Lee", "5551234");
                // One recipient is an address book entry given by its display text, the other a
                // bare number. Both are mailed as their fax number at the gateway domain, in that
                // order.
                session.Type("txtRecipient", "Ann Lee <5551234>;5559876");
                session.Type("txtFrom", "clerk@example.com");
                session.Scan(_data.File("scan.pdf", "%PDF-1.4 scan"));
                Assert.True(session.Press("next_Click"), session.Comm.LastError);

                Assert.Equal(new[] { "5551234@faxmaker.com", "5559876@faxmaker.com" }, sink.Recipients);
                var mail = Assert.Single(sink.Messages);
                Assert.Contains("From: clerk@example.com", mail);
                Assert.Contains("Subject: Invoice", mail);
                // The cover note comes on the line after the "::N" options line.
                Assert.Contains("\n::N\nSee attached", mail);
                Assert.Contains("filename=scan.pdf", mail);
                // The scan file is attached, base64 encoded.
                Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("%PDF-1.4 scan")), mail);

                // spaces after a separator, a doubled one and a trailing one
                session.Type("txtRecipient", "5559876; Ann Lee <5551234>;;");
                Assert.True(session.Press("next_Click"), session.Comm.LastError);
                // Skip(2) passes over the first mail's two recipients, since the sink keeps every
                // envelope recipient. The padded, doubled and trailing parts still yield just the
                // two numbers.
                Assert.Equal(new[] { "5559876@faxmaker.com", "5551234@faxmaker.com" }, sink.Recipients.Skip(2));

                // The sender of a successful send is stored, so it is suggested afterwards.
                session.Type("txtFrom", "cle");
                session.Press("txtFrom_Search");
                Assert.Equal(new[] { "clerk@example.com" }, Suggestions(session, "txtFrom"));
            }
        }

        [Fact]
        public void NextRefusesNoRecipientsAndReportsAMailServerThatIsNotThere()
        {
            // ClosedPort gives a local port with no listener, so connecting fails.
            var session = Start(tab => tab.Smtp.Port = MailSink.ClosedPort());
            var scan = _data.File("scan.pdf", "%PDF-1.4 scan");
            session.Scan(scan);
            // With an empty recipient field the send is refused with its own error.
            Assert.False(session.Press("next_Click"));
            Assert.Equal(Resources.ValidRecipientEmpty, session.Comm.LastError);

            session.Type("txtRecipient", "5559876");
            Assert.False(session.Press("next_Click"));
            // The send error names the document type and the scan path ahead of the SMTP error
            // text.
            Assert.Equal("There was a problem processing the document file of type kmProcessAsOnePDF with the name "
                + scan + ": " + Resources.SmtpErrSend, session.Comm.LastError);
        }

        [Fact]
        public void BackAndScanHandlersAnswerAsWritten()
        {
            // Calls the handlers directly, not through Press, to see their out and ref results.
            var main = (MainForm)Start().Current;
            Form response;
            var changesOnly = true;
            Assert.True(main.back_Click(new Request(), out response, ref changesOnly));
            // back and PreScan return true with no response form.
            Assert.Null(response);
            Assert.True(main.PreScan_Get(new Request(), out response, ref changesOnly));
            Assert.Null(response);
            Assert.True(main.PostScan_Get(new Request(), out response, ref changesOnly));
            // PostScan answers with the main form itself and sets changesOnly to false.
            Assert.Same(main, response);
            Assert.False(changesOnly);
        }
    }
}
