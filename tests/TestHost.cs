/*
 * Support code for the tests. HostData gives each test a temporary data folder and saves profiles
 * into it. MailSink is a minimal SMTP server on the loopback address that records envelope
 * recipients and message bodies. Ui runs window code on an STA thread and answers modal dialogs.
 * HostData sets the static ConnectorInfo.DataRoot and the DIRECTORY_LDIF variable, state shared by
 * the whole process, which is why the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using eCopyShareScanSDK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolviDor.Tests
{
    /// <summary>
    /// A host data folder for one test, with profiles made from the connector's default profile.
    /// </summary>
    public sealed class HostData : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps the folders of successive tests apart.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "solvidor-" + Guid.NewGuid().ToString("N"));

        public HostData()
        {
            Directory.CreateDirectory(Root);
            // Static, so the latest HostData decides where profiles and data files go.
            ConnectorInfo.DataRoot = Root;
            // Clears a directory file path left by an earlier test.
            Environment.SetEnvironmentVariable("DIRECTORY_LDIF", null);
        }

        public static ProfilesManager Profiles()
        {
            var profiles = new ProfilesManager();
            // Makes the manager load entries as this connector's Profile type, which the casts in
            // Profile rely on.
            profiles.SetProfileType(typeof(Profile));
            return profiles;
        }

        /// <summary>
        /// Saves the default profile under name, with change made to its configure tab.
        /// </summary>
        public void Profile(string name, Action<ConfigureTab> change)
        {
            var profiles = Profiles();
            // The default profile is the base; its configure tab is edited before the profile is
            // stored under the new name.
            var profile = profiles["Default"];
            change((ConfigureTab)((Profile)profile).Tab["configure"]);
            profiles[name] = profile;
        }

        public string File(string name, string content)
        {
            var path = Path.Combine(Root, name);
            System.IO.File.WriteAllText(path, content);
            return path;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DIRECTORY_LDIF", null);
            // Removes the folder with everything written into it, profiles and scan files
            // included.
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// A mail server on 127.0.0.1 that keeps the envelope recipients and data of each mail.
    /// </summary>
    public sealed class MailSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, read back through Port.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Recipients = new List<string>();
        public readonly List<string> Messages = new List<string>();

        public MailSink()
        {
            _listener.Start();
            // A background thread, so it does not keep the process alive once the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// A port on 127.0.0.1 where nothing listens.
        /// </summary>
        public static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Serves one client at a time; every command other than DATA and QUIT is
                    // answered "250 ok".
                    using (var client = _listener.AcceptTcpClient())
                    {
                        var reader = new StreamReader(client.GetStream());
                        var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                        writer.WriteLine("220 sink");
                        string line;
                        while ((line = reader.ReadLine()) != null && !line.StartsWith("QUIT"))
                        {
                            if (line.StartsWith("RCPT TO:"))
                                Recipients.Add(line.Substring(8).Trim('<', '>', ' '));
                            if (line == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                var data = new List<string>();
                                // Lines up to the lone "." form the message, joined with '\n'
                                // because ReadLine drops the line ends, which is why the tests
                                // search with "\n".
                                while ((line = reader.ReadLine()) != ".")
                                    data.Add(line);
                                Messages.Add(string.Join("\n", data));
                            }
                            writer.WriteLine("250 ok");
                        }
                        writer.WriteLine("221 bye");
                    }
                }
            }
            catch (Exception)
            {
                // the sink is stopped
            }
        }

        public void Dispose()
        {
            // Stopping the listener makes the blocked AcceptTcpClient throw, which ends Serve.
            _listener.Stop();
        }
    }

    /// <summary>
    /// Windows under Xvfb: each test's window on a thread of its own, and modal dialogs answered
    /// while a call runs.
    /// </summary>
    public static class Ui
    {
        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Rethrows on the caller's thread, keeping the original stack trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Runs call; each modal window that opens meanwhile is handed to answer, which closes it.
        /// Returns the windows answered.
        /// </summary>
        public static List<System.Windows.Forms.Form> Answering(Action call, Action<System.Windows.Forms.Form> answer)
        {
            var answered = new List<System.Windows.Forms.Form>();
            // A Windows Forms timer ticks through this thread's message loop, which a modal dialog
            // keeps pumping while call is blocked in it.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (System.Windows.Forms.Form form in Application.OpenForms)
                    {
                        // Each dialog is handed over once; a form already answered but not yet
                        // closed is passed over.
                        if (form.Modal && form.Visible && !answered.Contains(form))
                        {
                            answered.Add(form);
                            answer(form);
                            // One dialog per tick, since answering can change OpenForms while it
                            // is being enumerated.
                            return;
                        }
                    }
                };
                timer.Start();
                call();
            }
            return answered;
        }
    }
}
