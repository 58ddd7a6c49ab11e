/*
 * Checks that recipient search and sending also draw on a directory, given as an LDIF file whose
 * path is put in the DIRECTORY_LDIF environment variable. Directory writes that file and can be
 * called again mid-test to change the people an open session sees. Start writes the People table,
 * saves the profile with directory lookup on or off, and stores one address book entry. Searches
 * list directory people in file order ahead of the address book entry. Picking and sending look
 * the person up in the current file.
 */
using System;
using System.Linq;
using System.Text;
using eCopyShareScanSDK;
using Host;
using SolviDor.Properties;
using Xunit;

namespace SolviDor.Tests
{
    /// <summary>
    /// Recipients from the domain's directory, an LDIF file here.
    /// </summary>
    public class DirectoryTests : IDisposable
    {
        /// <summary>
        /// One person has no fax number and one has '*' in the first name, to check how each is
        /// listed and matched.
        /// </summary>
        private static readonly string[][] People =
        {
            new[] { "Anna", "Smith", "5550001" },
            new[] { "Ann", "Nofax", null },
            new[] { "Ann*Marie", "Star", "5550004" },
            new[] { "Bob", "Jones", "5550005" },
        };

        private readonly HostData _data = new HostData();

        public void Dispose()
        {
            _data.Dispose();
        }

        /// <summary>
        /// Writes the people (first name, last name, fax number or null) as the directory.
        /// </summary>
        private void Directory(params string[][] people)
        {
            var ldif = new StringBuilder();
            for (var i = 0; i < people.Length; i++)
            {
                // cn joins first and last name, which is also how the person is shown in
                // suggestions.
                var cn = people[i][0] + " " + people[i][1];
                ldif.AppendFormat("dn: CN={0},OU=People,DC=example,DC=com\nobjectCategory: person\ncn: {0}\n", cn);
                ldif.AppendFormat("givenName: {0}\nsn: {1}\n", people[i][0], people[i][1]);
                if (people[i][2] != null)
                    ldif.AppendFormat("facsimileTelephoneNumber: {0}\n", people[i][2]);
                // The Guid's first field is i + 1, so each person gets a different objectGUID.
                ldif.AppendFormat("objectGUID:: {0}\n\n", Convert.ToBase64String(new Guid(i + 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11).ToByteArray()));
            }
            // Writes the same file name in the data folder each time, so a later call replaces the
            // directory for a session already open.
            Environment.SetEnvironmentVariable("DIRECTORY_LDIF", _data.File("people.ldif", ldif.ToString()));
        }

        private DeviceSession Start(bool lookup, int port = 25)
        {
            Directory(People);
            _data.Profile("Office", tab =>
            {
                tab.Smtp.Server = "127.0.0.1";
                tab.Smtp.Port = port;
                tab.DeliveryReport.Email = "ops@example.com";
                tab.AddrBook.bADLookup = lookup;
            });
            var session = new DeviceSession("Office");
            session.Comm.Database.AddRecipient(new FaxRecipient { FirstName = "Ann", LastName = "Lee", FaxNumber = "5551234" });
            return session;
        }

        private static string[] Search(DeviceSession session, string text)
        {
            session.Type("txtRecipient", text);
            session.Press("txtRecipient_Search");
            return session.Control<TextBox>("txtRecipient").ItemsDictionary.Select(i => i.Text).ToArray();
        }

        [Fact]
        public void SearchListsDirectoryPeopleBesideTheAddressBookWhenLookupIsOn()
        {
            var session = Start(true);
            // A directory person without a fax number is listed by name alone.
            Assert.Equal(new[] { "Anna Smith <5550001>", "Ann Nofax", "Ann*Marie Star <5550004>", "Ann Lee <5551234>" }, Search(session, "ann"));
            // '*' in the search text is taken literally and matches only the name that holds it.
            Assert.Equal(new[] { "Ann*Marie Star <5550004>" }, Search(session, "ann*"));

            session = Start(false);
            Assert.Equal(new[] { "Ann Lee <5551234>" }, Search(session, "ann"));
        }

        [Fact]
        public void SearchReadsAtMostPageSizeDirectoryPeople()
        {
            var session = Start(true);
            // 52 directory people whose first names begin with "Ann", written after the session
            // has started.
            Directory(Enumerable.Range(0, 52).Select(i => new[] { "Ann" + i, "Many", "555" + i }).ToArray());
            // Only 50 of them reach the list.
            Assert.Equal(50, Search(session, "ann").Count(s => s.Contains("Many")));
        }

        [Fact]
        public void PickingChecksThePersonAgainstTheDirectory()
        {
            var session = Start(true);
            // Priority is set to High first, to check that the error round trip below keeps it.
            session.Press("btnFormat_Click");
            session.Choose("cmdPriority", 0);
            session.Press("Ok_Click");

            Search(session, "5559876;ann");
            // Pick counts from 1: position 1 is the first suggestion, "Anna Smith".
            Assert.True(session.Pick("txtRecipient", 1));
            Assert.Equal("main", session.Current.Id);
            Assert.Equal("5559876;Anna Smith <5550001>;", session.Control<TextBox>("txtRecipient").Text);

            Search(session, "5559876;Anna Smith <5550001>;ann");
            // Position 2 is "Ann Nofax", who has no fax number, so the pick opens the error form.
            session.Pick("txtRecipient", 2);
            Assert.Equal("error", session.Current.Id);
            Assert.Equal(Resources.ValidRecipient, session.Control<Label>("lblError").Text);
            session.Press("Ok_Click");
            Assert.Equal("main", session.Current.Id);
            Assert.Equal("5559876;Anna Smith <5550001>;", session.Control<TextBox>("txtRecipient").Text);
            Assert.Equal(FaxPriority.ePriority.High, ((MainForm)session.Current).Fields.Priority.Priority);

            Search(session, "5559876;Anna Smith <5550001>;ann");
            // Anna is removed from the directory while the list still shows her, so picking her
            // now fails.
            Directory(People.Skip(1).ToArray());
            session.Pick("txtRecipient", 1);
            Assert.Equal("error", session.Current.Id);
        }

        [Fact]
        public void NextSendsToThePickedPersonsDirectoryFaxNumber()
        {
            using (var sink = new MailSink())
            {
                var session = Start(true, sink.Port);
                Search(session, "anna");
                session.Pick("txtRecipient", 1);
                // The fax number changes after the pick and the mail goes to the new one, so the
                // number is read at send time.
                Directory(new[] { "Anna", "Smith", "5550099" });
                session.Scan(_data.File("scan.pdf", "scan"));
                Assert.True(session.Press("next_Click"), session.Comm.LastError);
                Assert.Equal(new[] { "5550099@faxmaker.com" }, sink.Recipients);
            }
        }
    }
}
