// Stand-in for the scanning host's device side, not the real host: one session at the printer for a
// profile. It starts the connector, shows its forms, passes the user's input and calls the handlers
// by name, as the host does.
using System;
using System.Linq;
using System.Resources;
using System.Text;
using eCopyShareScanSDK;
using SolviDor;

namespace Host
{
    public class DeviceSession
    {
        public DeviceSession(string profileName)
        {
            Glossary.Resources = new ResourceManager("SolviDor.Properties.Resources", typeof(SSManagerComm).Assembly);
            var profiles = new ProfilesManager();
            profiles.SetProfileType(typeof(Profile));
            Comm = new SSManagerComm();
            Comm.DeviceProfile = profiles[profileName];
            if (Comm.DeviceProfile == null)
                throw new ArgumentException("There is no profile " + profileName);
            Show(Comm.FormsManager[FormConstants.idDlgMain, true], false);
        }

        public SSManagerComm Comm { get; private set; }

        /// <summary>
        /// The form the device shows.
        /// </summary>
        public Form Current { get; private set; }

        public T Control<T>(string id) where T : eCopyShareScanSDK.Control
        {
            return (T)Current.ControlsNode[id];
        }

        /// <summary>
        /// Typing replaces the field's text and closes its list of suggestions.
        /// </summary>
        public void Type(string id, string text)
        {
            var box = Control<TextBox>(id);
            if (box.Enabled == BoolOptions.False)
                throw new InvalidOperationException(id + " is disabled");
            box.Text = text;
            box.ItemsDictionary.Clear();
            Current.MarkShown();
        }

        public void Choose(string id, int index)
        {
            Control<ComboBox>(id).SelectedIndex = index;
            Current.MarkShown();
        }

        /// <summary>
        /// Picks the n-th suggestion (from 1): it takes the place of the entry after the last ';'.
        /// </summary>
        public bool Pick(string id, int n)
        {
            var box = Control<TextBox>(id);
            box.SelectedText = box.ItemsDictionary[n - 1].Text;
            box.Text = box.Text.Substring(0, box.Text.LastIndexOf(';') + 1) + box.SelectedText + ";";
            Current.MarkShown();
            return Press(id + "_Select");
        }

        /// <summary>
        /// The file that the device's next scan produces.
        /// </summary>
        public void Scan(string file)
        {
            Comm.ScannedDocument = file;
        }

        /// <summary>
        /// Calls the current form's handler and shows the form it answers with.
        /// </summary>
        public bool Press(string handler)
        {
            var definition = Current.HandlersNode[handler];
            if (definition == null)
                throw new ArgumentException("The form " + Current.Id + " has no handler " + handler);
            Comm.LastError = string.Empty;
            var args = new object[] { new Request { Target = definition.Target }, null, false };
            var result = (bool)Current.GetType().GetMethod(handler).Invoke(Current, args);
            Show((Form)args[1], (bool)args[2]);
            return result;
        }

        /// <summary>
        /// No form keeps the current one. A form of changes only updates the one with its id. A
        /// form newly shown in full loads first, unless it asks for no refresh.
        /// </summary>
        private void Show(Form response, bool changesOnly)
        {
            if (response == null)
                return;
            var form = Comm.FormsManager[response.Id, true];
            if (form != response)
            {
                foreach (var changed in response.ControlsNode.Items.OfType<TextBox>())
                {
                    var box = (TextBox)form.ControlsNode[changed.Id];
                    if (changed.Text.Length > 0)
                        box.Text = changed.Text;
                    box.ItemsDictionary = changed.ItemsDictionary.ToList();
                }
            }
            else if (form != Current && !changesOnly && form.Refresh != BoolOptions.False && form.HandlersNode["Form_Load"] != null)
            {
                Current = form;
                Press("Form_Load");
                return;
            }
            Current = form;
            form.MarkShown();
        }

        public string Render()
        {
            var text = new StringBuilder("[" + Current.Id + "]");
            foreach (var control in Current.ControlsNode.Items)
            {
                var box = control as TextBox;
                var combo = control as ComboBox;
                if (box != null)
                {
                    text.AppendFormat("\n  {0}: \"{1}\"{2}", box.Id, box.Text, box.Enabled == BoolOptions.False ? " (disabled)" : "");
                    for (var i = 0; i < box.ItemsDictionary.Count; i++)
                        text.AppendFormat("\n      {0}) {1}", i + 1, box.ItemsDictionary[i].Text);
                }
                else if (combo != null)
                {
                    text.AppendFormat("\n  {0}: {1}", combo.Id, string.Join(" | ", combo.Items.Select((item, i) => i == combo.SelectedIndex ? "[" + item.Text + "]" : item.Text)));
                }
                else
                {
                    text.AppendFormat("\n  {0}: {1}", control.Id, ((Label)control).Text);
                }
            }
            return text.ToString();
        }
    }
}
