// Stand-in for the scanning host, not the real host: "device <profile>" runs a device session with
// typed commands; "admin <profile>" opens the console's window with the connector's setup screen.
using System;
using System.Windows.Forms;
using eCopyShareScanSDK;
using eCopyShareScanSDK.Helpers;
using SolviDor;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// The usage text, printed at start and again for any command that is not listed.
        /// </summary>
        private const string Commands =
            "show | type <control> <text> | choose <combo> <index> | pick <control> <n> | press <handler> | scan <file> | quit";

        /// <summary>
        /// WinForms needs a single-threaded apartment for the admin window and its controls.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "device")
                return Device(args[1]);
            if (args.Length == 2 && args[0] == "admin")
                return Admin(args[1]);
            // Exit code 2 marks wrong arguments; both modes return 0 when they end normally.
            Console.Error.WriteLine("usage: Host.exe device <profile> | admin <profile>");
            return 2;
        }

        private static int Device(string profileName)
        {
            // An unknown profile throws from the constructor here, outside the loop's try, and
            // ends the program.
            var session = new DeviceSession(profileName);
            Console.WriteLine(Commands);
            Console.WriteLine(session.Render());
            string line;
            // Ends on end of input or a "quit" line; surrounding spaces are ignored.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // At most three parts, so the text keeps its spaces: "type To 555 12;" gives
                // "type", "To" and "555 12;".
                var words = line.Trim().Split(new[] { ' ' }, 3);
                try
                {
                    switch (words[0])
                    {
                        // Does nothing itself; the form is rendered after the switch like every
                        // other command.
                        case "show":
                            break;
                        case "type":
                            // "type <control>" with no text clears the field.
                            session.Type(words[1], words.Length > 2 ? words[2] : string.Empty);
                            break;
                        case "choose":
                            session.Choose(words[1], int.Parse(words[2]));
                            break;
                        case "pick":
                            Console.WriteLine("result: " + session.Pick(words[1], int.Parse(words[2])));
                            break;
                        case "press":
                            Console.WriteLine("result: " + session.Press(words[1]));
                            break;
                        case "scan":
                            session.Scan(words[1]);
                            break;
                        // Prints the usage and, through continue, skips the LastError and form
                        // output below.
                        default:
                            Console.WriteLine(Commands);
                            continue;
                    }
                }
                catch (Exception ex)
                {
                    // Press calls handlers by reflection, which wraps their exceptions in another
                    // one, so the inner message is the handler's own; missing words or a bad
                    // number are also reported here.
                    Console.WriteLine("host: " + (ex.InnerException ?? ex).Message);
                }
                // Printed after every listed command, failed or not, since Press clears it before
                // each handler.
                Console.WriteLine("LastError: " + session.Comm.LastError);
                Console.WriteLine(session.Render());
            }
            return 0;
        }

        /// <summary>
        /// The console: the connector's AdminUI for one profile, with Save, Save As and Reset.
        /// </summary>
        private static int Admin(string profileName)
        {
            // AdminUI is looked up by name in the connector's assembly; passing true to
            // CreateInstance allows a non-public constructor.
            var type = typeof(SSManagerComm).Assembly.GetType("SolviDor.AdminUI");
            var ui = (AdminUIControl)Activator.CreateInstance(type, true);
            ui.Dock = DockStyle.Fill;
            ui.OpenProfile(profileName);

            var window = new System.Windows.Forms.Form { Width = 820, Height = 620 };
            var toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            var newName = new System.Windows.Forms.TextBox { Width = 120 };
            Action<string, Action> button = (text, click) =>
            {
                var b = new Button { Text = text, AutoSize = true };
                b.Click += (s, e) => click();
                toolbar.Controls.Add(b);
            };
            button("Save", () => ui.SaveProfile(profileName, profileName));
            toolbar.Controls.Add(newName);
            // The name moves to the new profile only when SaveProfile returns true, so Save and
            // Reset then act on it.
            button("Save As", () =>
            {
                if (ui.SaveProfile(newName.Text, profileName))
                    profileName = newName.Text;
            });
            button("Reset", () => ui.ResetProfile(profileName));
            // Polls every 200 ms, so the title shows "(changed)" shortly after the ui becomes
            // dirty.
            var timer = new Timer { Interval = 200, Enabled = true };
            timer.Tick += (s, e) => window.Text = "Console - profile " + profileName + (ui.Dirty ? " (changed)" : "");

            // The filled ui is added before the top-docked toolbar, so WinForms docks the toolbar
            // first and the ui fills the space below it.
            window.Controls.Add(ui);
            window.Controls.Add(toolbar);
            Application.Run(window);
            return 0;
        }
    }
}
