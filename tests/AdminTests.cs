/*
 * Drives the console's setup screen for a profile Office, which the constructor seeds with SMTP
 * settings, an encrypted password, a delivery report address and high resolution. Each test checks
 * what the grid shows and what editing, the Edit dialog, saving and resetting do. OnScreen runs
 * the body through Ui.Run on a window holding the screen, after the profile has been opened.
 * Message boxes and dialogs raised by an action are handled in Ui.Answering's callback. xUnit
 * builds a new instance for each test, so each test starts from fresh host data, disposed
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using eCopyEncryption;
using Host;
using SolviDor.Properties;
using Xunit;

namespace SolviDor.Tests
{
    /// <summary>
    /// The console's setup screen, in a window under Xvfb.
    /// </summary>
    public class AdminTests : IDisposable
    {
        private readonly HostData _data = new HostData();

        public AdminTests()
        {
            _data.Profile("Office", tab =>
            {
                tab.Smtp.Server = "mail.example.com";
                tab.Smtp.Username = "fax";
                // The password is stored encrypted; one test expects the grid to show it
                // decrypted, and the save test expects the saved XML never to hold it in the
                // clear.
                tab.Smtp.Password = Encryption.GetInstance().EncryptString("s3cret", Encryption.EncType.MultiLastDigits);
                tab.DeliveryReport.Email = "ops@example.com";
                // Stored as the enum's int value; the grid is expected to show it as
                // Resources.High.
                tab.Format.Resolution = (int)FaxResolution.eResolution.High;
            });
        }

        public void Dispose()
        {
            _data.Dispose();
        }

        /// <summary>
        /// Runs body on the setup screen of the profile Office, shown in a window.
        /// </summary>
        private static void OnScreen(Action<AdminUI, PropertyGrid> body)
        {
            Ui.Run(() =>
            {
                using (var window = new System.Windows.Forms.Form())
                {
                    var ui = new AdminUI { Dock = DockStyle.Fill };
                    window.Controls.Add(ui);
                    window.Show();
                    // The body only runs once the profile has loaded; a false return fails the
                    // test here.
                    Assert.True(ui.OpenProfile("Office"));
                    // The true argument makes Find search nested controls, and the first match is
                    // taken.
                    body(ui, (PropertyGrid)ui.Controls.Find("propertyGrid", true)[0]);
                }
            });
        }

        private static AdminPropGrid Values(PropertyGrid grid)
        {
            return (AdminPropGrid)grid.SelectedObject;
        }

        private static string Message(System.Windows.Forms.Form box)
        {
            // Reads a message box's text from its non-public instance field msgbox_text, so box
            // must be a window that has that field.
            return (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
        }

        [Fact]
        public void OpeningFillsTheGridWithThePasswordDecrypted()
        {
            OnScreen((ui, grid) =>
            {
                var values = Values(grid);
                // Port 25, the faxmaker.com domain and Normal priority are never set in the seed,
                // so they are expected as defaults.
                Assert.Equal(new object[] { "mail.example.com", 25, "fax", "s3cret", "ops@example.com", "faxmaker.com", Resources.High, Resources.Normal },
                             new object[] { values.SmtpServer, values.SmtpPort, values.SmtpUsername, values.SmtpPassword, values.DelRepEmail, values.LandetroFmDomain, values.FrmtResolution, values.FrmtPriority });
                Assert.True(values.CvrPgEnabled);
                Assert.False(ui.Dirty);
            });
        }

        [Fact]
        public void TheGridRefusesAMalformedDeliveryReportEmail()
        {
            OnScreen((ui, grid) =>
            {
                // Walks up from the selected item to the grid's root, then looks one level of
                // categories down for the single row labelled with the delivery report email text.
                // Single throws if no row or several rows match.
                var root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                var row = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == Resources.DeliveryReportEmail);
                // Sets the value through the row's descriptor, then calls the grid's non-public
                // OnPropertyValueChanged with the old value, so the screen's handler sees the
                // change as a user's edit.
                Action<string> edit = value =>
                {
                    var old = row.Value;
                    row.PropertyDescriptor.SetValue(grid.SelectedObject, value);
                    typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                        .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(row, old) });
                };

                // A malformed address must raise exactly one box with the ValidEmail text and
                // leave the old address in place.
                var boxes = Ui.Answering(() => edit("not-an-address"), box => box.Close());
                Assert.Equal(Resources.ValidEmail, Message(Assert.Single(boxes)));
                Assert.Equal("ops@example.com", Values(grid).DelRepEmail);

                // Addresses joined by ';' are accepted: no box, the new value kept, and the screen
                // marked dirty.
                Assert.Empty(Ui.Answering(() => edit("ops@example.com;fax@example.com"), box => box.Close()));
                Assert.Equal("ops@example.com;fax@example.com", Values(grid).DelRepEmail);
                Assert.True(ui.Dirty);
            });
        }

        [Fact]
        public void EditCopiesTheDialogsValuesOnOkOnlyAndTestsTheSmtpServer()
        {
            using (var sink = new MailSink())
            {
                OnScreen((ui, grid) =>
                {
                    var edit = (ToolStripMenuItem)((MenuStrip)ui.Controls.Find("menuStrip", true)[0]).Items[0];
                    var messages = new System.Collections.Generic.List<string>();
                    Action<int, string> editWith = (port, button) => Ui.Answering(edit.PerformClick, window =>
                    {
                        var dialog = window as AdminForm;
                        if (dialog == null)
                        {
                            messages.Add(Message(window));
                            window.Close();
                            return;
                        }
                        Assert.Equal("mail.example.com", dialog.SmtpServer);
                        dialog.SmtpServer = "127.0.0.1";
                        dialog.SmtpPort = port;
                        dialog.FrmtBillingCode = "42";
                        dialog.BeginInvoke((Action)(() =>
                        {
                            ((Button)dialog.Controls.Find("btnTest", true)[0]).PerformClick();
                            ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
                        }));
                    });

                    // Cancel copies nothing back, even though the dialog's test against the sink
                    // ran, and the screen stays clean.
                    editWith(sink.Port, "btnCancel");
                    Assert.Equal(new object[] { "mail.example.com", 25, false, "" }, new object[] { Values(grid).SmtpServer, Values(grid).SmtpPort, Values(grid).SmtpTested, Values(grid).FrmtBillingCode });
                    Assert.False(ui.Dirty);

                    // OK with a port from MailSink.ClosedPort: the failed test raises the one box
                    // with ValidSmtpTestFailed, and SmtpTested stays false. Because messages holds
                    // only that box, the cancelled run raised none.
                    editWith(MailSink.ClosedPort(), "btnOk");
                    Assert.Equal(new[] { Resources.ValidSmtpTestFailed }, messages);
                    Assert.False(Values(grid).SmtpTested);

                    // Puts the server back because the callback asserts that the dialog opens with
                    // mail.example.com.
                    Values(grid).SmtpServer = "mail.example.com";
                    // OK after a passing test copies the server, port, passed-test flag and
                    // billing code, and marks the screen dirty.
                    editWith(sink.Port, "btnOk");
                    Assert.Equal(new object[] { "127.0.0.1", sink.Port, true, "42" }, new object[] { Values(grid).SmtpServer, Values(grid).SmtpPort, Values(grid).SmtpTested, Values(grid).FrmtBillingCode });
                    Assert.True(ui.Dirty);
                });
            }
        }

        [Fact]
        public void SaveWritesTheProfileAndSaveAsASecondOne()
        {
            OnScreen((ui, grid) =>
            {
                var values = Values(grid);
                // Normal and Low are expected to be written as Resolution="1" Priority="2".
                values.FrmtResolution = Resources.Normal;
                values.FrmtPriority = Resources.Low;
                values.CvrPgCoverSubject = "Invoice";
                Assert.True(ui.SaveProfile("Office", "Office"));
                var saved = File.ReadAllText(Path.Combine(_data.Root, "profiles", "Office.xml"));
                Assert.DoesNotContain("s3cret", saved);
                Assert.Contains("Resolution=\"1\" Priority=\"2\"", saved);
                // An untested SMTP setup saves as NotSet; the copy saved as Branch after
                // SmtpTested is set is expected as Set.
                Assert.Contains("configured=\"NotSet\"", saved);

                values.SmtpTested = true;
                Assert.True(ui.SaveProfile("Branch", "Office"));
                Assert.Contains("configured=\"Set\"", File.ReadAllText(Path.Combine(_data.Root, "profiles", "Branch.xml")));
                // Saving clears the dirty flag.
                Assert.False(ui.Dirty);
            });

            // A device session on Branch, built after the window has closed, must see the cover
            // subject, the low priority and a password that decrypts to s3cret.
            var session = new DeviceSession("Branch");
            Assert.Equal("Invoice", session.Control<eCopyShareScanSDK.TextBox>("txtSubject").Text);
            Assert.Equal(FaxPriority.ePriority.Low, ((MainForm)session.Current).Fields.Priority.Priority);
            Assert.Equal("s3cret", Encryption.GetInstance().DecryptString(((ConfigureTab)((Profile)session.Comm.DeviceProfile).Tab["configure"]).Smtp.Password, Encryption.EncType.MultiLastDigits));
        }

        [Fact]
        public void ResetPutsTheFactoryValuesBack()
        {
            OnScreen((ui, grid) =>
            {
                // A change made before the reset must be undone by it.
                Values(grid).AddrBkADLookup = true;
                Assert.True(ui.ResetProfile("Office"));
                var values = Values(grid);
                // Reset gives the factory values rather than the seeded ones: empty server and
                // password, port 25, Normal resolution. It leaves the screen dirty because nothing
                // has been saved yet.
                Assert.Equal(new object[] { "", 25, "", "faxmaker.com", Resources.Normal, Resources.Normal, true, false },
                             new object[] { values.SmtpServer, values.SmtpPort, values.SmtpPassword, values.LandetroFmDomain, values.FrmtResolution, values.FrmtPriority, values.CvrPgEnabled, values.AddrBkADLookup });
                Assert.True(ui.Dirty);
            });
        }
    }
}
