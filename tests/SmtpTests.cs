/*
 * Tests Smtp on its own, without forms. ValidateEmail is tried on single and ';'-joined addresses.
 * Send runs against a MailSink, or with one input broken so that each failure leaves its own
 * LastError. The Smtp helper saves an "Office" profile with a local server, applies change, and
 * reads the profile back for the constructor.
 */
using System;
using System.Collections.Generic;
using SolviDor.Properties;
using Xunit;

namespace SolviDor.Tests
{
    /// <summary>
    /// The rules of the mail to the gateway and of e-mail addresses.
    /// </summary>
    public class SmtpTests : IDisposable
    {
        private readonly HostData _data = new HostData();

        public void Dispose()
        {
            _data.Dispose();
        }

        private Smtp Smtp(Action<ConfigureTab> change)
        {
            _data.Profile("Office", tab =>
            {
                tab.Smtp.Server = "127.0.0.1";
                change(tab);
            });
            // A new ProfilesManager reads the saved profile back, so Smtp sees what Profile
            // stored.
            return new Smtp((Profile)HostData.Profiles()["Office"]);
        }

        [Theory]
        [InlineData("ops@example.com", true)]
        [InlineData("ops@example.com;fax@example.com", true)]
        [InlineData("not-an-address", false)]
        [InlineData("ops@example.com;fax", false)]
        [InlineData("ops@example", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void ValidateEmailTakesOneOrSeveralWellFormedAddresses(string email, bool valid)
        {
            Assert.Equal(valid, SolviDor.Smtp.ValidateEmail(email));
        }

        [Fact]
        public void SendPutsTheOptionsFirstAndLeavesOutRecipientsWithoutFaxNumber()
        {
            using (var sink = new MailSink())
            {
                var smtp = Smtp(tab => tab.Smtp.Port = sink.Port);
                var fields = new FaxFields { BillingCode = "12", CoverPage = "urgent", ScheduledTime = "9:05:00" };
                fields.Priority.Priority = FaxPriority.ePriority.Low;
                var recipients = new List<FaxRecipient> { new FaxRecipient { FirstName = "Ann" }, new FaxRecipient { FaxNumber = "5559876" } };
                Assert.True(smtp.Send(fields, recipients, "ops@example.com", "Invoice", "Note", _data.File("scan.pdf", "scan")), smtp.LastError);
                Assert.Equal(new[] { "5559876@faxmaker.com" }, sink.Recipients);
                // The recipient without a fax number gets no envelope address. The time "9:05:00"
                // appears as "09:05" on the options line before the note.
                Assert.Contains("\n::H,p=low,B=12,c=urgent,09:05\nNote", Assert.Single(sink.Messages));
            }
        }

        [Fact]
        public void SendTellsWhichStepFailed()
        {
            var recipients = new List<FaxRecipient> { new FaxRecipient { FaxNumber = "5559876" } };
            var scan = _data.File("scan.pdf", "scan");

            var smtp = Smtp(tab => { });
            // Each case breaks one input: a missing scan file, then an empty gateway domain, then
            // an empty sender.
            Assert.False(smtp.Send(new FaxFields(), recipients, "ops@example.com", "", "", scan + ".missing"));
            Assert.Equal(Resources.SmtpErrFaxNotFound, smtp.LastError);

            smtp = Smtp(tab => tab.LandetroFm.Domain = "");
            Assert.False(smtp.Send(new FaxFields(), recipients, "ops@example.com", "", "", scan));
            Assert.Equal(Resources.SmtpErrFmd, smtp.LastError);

            smtp = Smtp(tab => { });
            Assert.False(smtp.Send(new FaxFields(), recipients, "", "", "", scan));
            Assert.Equal(Resources.SmtpErrMailMsg, smtp.LastError);
        }
    }
}
