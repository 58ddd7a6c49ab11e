/*
 * A dialog that edits the profile's Configure settings, one WinForms input per setting in a
 * two-column table whose labels come from the resources. Each public property reads or writes its
 * control directly, so a caller assigns the values before showing the dialog and reads them back
 * after it closes with OK. The Test button runs TestSmtp, which opens a TCP connection to the
 * server and port entered, reads the first line the server sends and sets SmtpTested from it.
 * SmtpTested is also assignable, and its setter keeps the result label in step with the flag.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using SolviDor.Properties;

namespace SolviDor
{
    /// <summary>
    /// The Edit dialog: every setting of the Configure tab in one input each. SmtpTested is not
    /// typed in: it is the result of the SMTP test of the server entered.
    /// </summary>
    internal class AdminForm : Form
    {
        /// <summary>
        /// Each AddRow call adds a label and then an input, so with two columns every setting fills
        /// one row.
        /// </summary>
        private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 2 };
        /// <summary>
        /// Shows the success text when SmtpTested is set to true, the failed or invalid text that
        /// TestSmtp writes, or nothing.
        /// </summary>
        private readonly Label _testResult = new Label { AutoSize = true, Name = "lblTestResult" };
        private readonly TextBox _server = new TextBox();
        /// <summary>
        /// The minimum stays at NumericUpDown's default of 0, so setting SmtpPort outside 0 to
        /// 65535 throws ArgumentOutOfRangeException.
        /// </summary>
        private readonly NumericUpDown _port = new NumericUpDown { Maximum = 65535 };
        private readonly CheckBox _useSsl = new CheckBox();
        private readonly TextBox _username = new TextBox();
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox _delRepEmail = new TextBox();
        private readonly CheckBox _delRepConfigurable = new CheckBox();
        private readonly TextBox _domain = new TextBox();
        /// <summary>
        /// DropDownList allows only the listed values to be chosen; while nothing is selected,
        /// FrmtResolution and FrmtPriority read null.
        /// </summary>
        private readonly ComboBox _resolution = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _priority = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _billingCode = new TextBox();
        private readonly CheckBox _cvrPgEnabled = new CheckBox();
        private readonly TextBox _coverPage = new TextBox();
        private readonly TextBox _coverNote = new TextBox();
        private readonly TextBox _coverSubject = new TextBox();
        private readonly CheckBox _adLookup = new CheckBox();
        /// <summary>
        /// Backing field of SmtpTested; only the property's setter changes it, so the label cannot
        /// fall out of step.
        /// </summary>
        private bool _smtpTested;

        public AdminForm()
        {
            Text = "Configure";
            Width = 760;
            Height = 640;
            _resolution.Items.AddRange(FaxResolution.GetValues());
            _priority.Items.AddRange(FaxPriority.GetValues());

            var btnTest = new Button { Text = "Test", Name = "btnTest" };
            btnTest.Click += (s, e) => TestSmtp();
            var testRow = new FlowLayoutPanel { AutoSize = true };
            testRow.Controls.Add(btnTest);
            testRow.Controls.Add(_testResult);

            // The order of these calls is the order of the rows, with the test row first.
            AddRow("SmtpTested", testRow);
            AddRow("SmtpServer", _server);
            AddRow("SmtpPort", _port);
            AddRow("SmtpSsl", _useSsl);
            AddRow("SmtpUsername", _username);
            AddRow("SmtpPassword", _password);
            AddRow("DeliveryReportEmail", _delRepEmail);
            AddRow("DeliveryReportConfigurable", _delRepConfigurable);
            AddRow("LandetroFmDomain", _domain);
            AddRow("FaxFormatResolution", _resolution);
            AddRow("FaxFormatPriority", _priority);
            AddRow("FaxFormatBillingCode", _billingCode);
            AddRow("CoverPageEnabled", _cvrPgEnabled);
            AddRow("CoverPageCoverPage", _coverPage);
            AddRow("CoverPageNote", _coverNote);
            AddRow("CoverPageSubject", _coverSubject);
            AddRow("AddrBkADLookup", _adLookup);

            // A button with a DialogResult closes the dialog with that result; AcceptButton and
            // CancelButton also bind Enter and Esc to them.
            var ok = new Button { Text = "OK", Name = "btnOk", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Name = "btnCancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            // The filled table is added before the bottom-docked buttons, so WinForms lays out the
            // buttons first and the table takes the space above them.
            Controls.Add(_table);
            Controls.Add(buttons);
        }

        public bool SmtpTested
        {
            get { return _smtpTested; }
            // Assigning true shows the success text and assigning false clears the label, so the
            // caller's stored flag is displayed as well as kept.
            set
            {
                _smtpTested = value;
                _testResult.Text = value ? Resources.TestSuccess : string.Empty;
            }
        }

        public string SmtpServer { get { return _server.Text; } set { _server.Text = value; } }
        /// <summary>
        /// NumericUpDown holds a decimal, which the getter casts to int.
        /// </summary>
        public int SmtpPort { get { return (int)_port.Value; } set { _port.Value = value; } }
        public bool SmtpUseSsl { get { return _useSsl.Checked; } set { _useSsl.Checked = value; } }
        public string SmtpUsername { get { return _username.Text; } set { _username.Text = value; } }
        public string SmtpPassword { get { return _password.Text; } set { _password.Text = value; } }
        public string DelRepEmail { get { return _delRepEmail.Text; } set { _delRepEmail.Text = value; } }
        public bool DelRepConfigurable { get { return _delRepConfigurable.Checked; } set { _delRepConfigurable.Checked = value; } }
        public string LandetroFmDomain { get { return _domain.Text; } set { _domain.Text = value; } }
        public string FrmtResolution { get { return (string)_resolution.SelectedItem; } set { _resolution.SelectedItem = value; } }
        public string FrmtPriority { get { return (string)_priority.SelectedItem; } set { _priority.SelectedItem = value; } }
        public string FrmtBillingCode { get { return _billingCode.Text; } set { _billingCode.Text = value; } }
        public bool CvrPgEnabled { get { return _cvrPgEnabled.Checked; } set { _cvrPgEnabled.Checked = value; } }
        public string CvrPgCoverPage { get { return _coverPage.Text; } set { _coverPage.Text = value; } }
        public string CvrPgCoverNote { get { return _coverNote.Text; } set { _coverNote.Text = value; } }
        public string CvrPgCoverSubject { get { return _coverSubject.Text; } set { _coverSubject.Text = value; } }
        public bool AddrBkADLookup { get { return _adLookup.Checked; } set { _adLookup.Checked = value; } }

        /// <summary>
        /// A row of the dialog: the setting's label from the resources, and its input named after it.
        /// </summary>
        private void AddRow(string resourceName, Control input)
        {
            // Each input is named after its resource key, e.g. "SmtpServer", which is also the key
            // of its label.
            input.Name = resourceName;
            if (input is TextBox)
                input.Width = 320;
            // A maximum size of 360 by 0 makes long labels wrap at 360 pixels while their height
            // is not limited.
            _table.Controls.Add(new Label { Text = Resources.ResourceManager.GetString(resourceName), AutoSize = true, MaximumSize = new System.Drawing.Size(360, 0) });
            _table.Controls.Add(input);
        }

        /// <summary>
        /// The server entered passes when it greets with "220"; it is invalid when none is entered
        /// or it greets otherwise, and the test fails when it cannot be reached.
        /// </summary>
        private void TestSmtp()
        {
            // Cleared first, so an earlier pass and its success text do not survive a new test.
            SmtpTested = false;
            // Stays "invalid" when no server or a port of 0 is entered, and when the server greets
            // with anything other than 220.
            string result = Resources.TestInvalid;
            try
            {
                if (_server.Text.Trim().Length > 0 && SmtpPort > 0)
                {
                    using (TcpClient client = new TcpClient())
                    {
                        // Connecting is given 5 seconds; a timeout throws and is reported as a
                        // failed test, the same as a refused connection.
                        if (!client.ConnectAsync(_server.Text.Trim(), SmtpPort).Wait(5000))
                            throw new TimeoutException();
                        NetworkStream stream = client.GetStream();
                        // A server that connects but sends nothing makes ReadLine throw after 5
                        // seconds, which also counts as failed.
                        stream.ReadTimeout = 5000;
                        string greeting = new StreamReader(stream).ReadLine();
                        // "220 mail ready" passes; "554 no service" fails; null, when the server
                        // closes without a line, fails.
                        SmtpTested = greeting != null && greeting.StartsWith("220");
                        // If writing QUIT throws after a 220 greeting, SmtpTested is already true,
                        // so the method still returns as passed.
                        byte[] quit = Encoding.ASCII.GetBytes("QUIT\r\n");
                        stream.Write(quit, 0, quit.Length);
                    }
                }
            }
            catch (Exception)
            {
                // Every exception, whether DNS, connection, timeout or read error, turns the
                // result into "failed".
                result = Resources.TestFailed;
            }

            // On success the setter has already written the success text, so neither a message nor
            // the result text is needed.
            if (SmtpTested)
                return;
            _testResult.Text = result;
            // The message box is chosen by comparing result with the failed text: one box for an
            // unreachable server, another for an invalid one.
            MessageBox.Show(result == Resources.TestFailed ? Resources.ValidSmtpTestFailed : Resources.ValidSmtpTestInvalid,
                            Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
