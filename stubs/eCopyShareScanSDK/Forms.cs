// Stand-in for the scanning host's SDK (eCopyShareScanSDK), not the real library: device forms as the
// host loads them from their XML definitions, their controls and handlers. Only the members that the
// connector calls, and those that the host stand-in (example/) drives.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace eCopyShareScanSDK
{
    public enum BoolOptions { Default, False, Set, NotSet }

    [XmlRoot("form")]
    public class Form
    {
        private Dictionary<string, string> _shown = new Dictionary<string, string>();

        public Form()
        {
            ControlsNode = new Controls();
            HandlersNode = new Handlers();
        }

        public Form(string id) : this() { Id = id; }

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlElement("controls")]
        public Controls ControlsNode { get; set; }

        [XmlElement("handlers")]
        public Handlers HandlersNode { get; set; }

        [XmlIgnore]
        public ShareScanManagerComm Mediator { get; set; }

        [XmlIgnore]
        public BoolOptions Refresh { get; set; }

        /// <summary>
        /// Host side: the device now shows the form as it stands, with the user's input.
        /// </summary>
        public void MarkShown()
        {
            _shown = ControlsNode.Items.ToDictionary(c => c.Id, c => c.State());
        }

        /// <summary>
        /// A form holding the controls changed since the form was last shown, or null.
        /// </summary>
        public Form GetChanges()
        {
            string state;
            var changed = ControlsNode.Items.Where(c => !_shown.TryGetValue(c.Id, out state) || state != c.State()).ToList();
            if (changed.Count == 0)
                return null;
            var changes = new Form(Id);
            changes.ControlsNode.Items.AddRange(changed);
            return changes;
        }
    }

    public class Controls
    {
        [XmlElement("textbox", typeof(TextBox))]
        [XmlElement("combobox", typeof(ComboBox))]
        [XmlElement("label", typeof(Label))]
        public List<Control> Items = new List<Control>();

        public Control this[string id]
        {
            get { return Items.Find(c => c.Id == id); }
            set
            {
                Items.RemoveAll(c => c.Id == id);
                Items.Add(value);
            }
        }
    }

    public abstract class Control
    {
        [XmlAttribute("id")]
        public string Id;

        internal abstract string State();
    }

    public class TextBox : Control
    {
        public TextBox() { }

        public TextBox(string id) { Id = id; }

        [XmlAttribute("text")]
        public string Text = string.Empty;

        [XmlAttribute("enabled")]
        public BoolOptions Enabled;

        /// <summary>
        /// The suggestions the device lists under the field.
        /// </summary>
        [XmlElement("item")]
        public List<Item> ItemsDictionary = new List<Item>();

        /// <summary>
        /// The suggestion the user picked last.
        /// </summary>
        [XmlIgnore]
        public string SelectedText;

        internal override string State()
        {
            return Text + "\n" + Enabled + "\n" + string.Join("\n", ItemsDictionary.Select(i => i.Text));
        }
    }

    public class ComboBox : Control
    {
        [XmlElement("item")]
        public List<Item> Items = new List<Item>();

        [XmlAttribute("selected")]
        public int SelectedIndex = -1;

        internal override string State()
        {
            return SelectedIndex.ToString();
        }
    }

    public class Label : Control
    {
        [XmlAttribute("text")]
        public string Text = string.Empty;

        internal override string State()
        {
            return Text;
        }
    }

    public class Item
    {
        public Item() { }

        public Item(string text) { Text = text; }

        [XmlAttribute("text")]
        public string Text;
    }

    public class Handlers
    {
        [XmlElement("handler")]
        public List<Handler> Items = new List<Handler>();

        public Handler this[string name]
        {
            get { return Items.Find(h => h.Name == name); }
        }
    }

    public class Handler
    {
        [XmlAttribute("name")]
        public string Name;

        /// <summary>
        /// The form that the handler's request names, as its definition gives it.
        /// </summary>
        [XmlAttribute("target")]
        public string Target;
    }

    public class Request
    {
        public string Target;
    }

    /// <summary>
    /// The device forms of one session: each is loaded once from Forms/&lt;id&gt;.xml beside the
    /// connector, into the connector's class that the definition names, and handed back afterwards.
    /// </summary>
    public class FormsManager
    {
        private readonly ShareScanManagerComm _mediator;
        private readonly Dictionary<string, Form> _forms = new Dictionary<string, Form>();

        public FormsManager(ShareScanManagerComm mediator)
        {
            _mediator = mediator;
        }

        public Form this[string id, bool load]
        {
            get
            {
                Form form;
                if (!_forms.TryGetValue(id, out form) && load)
                {
                    var connector = _mediator.GetType().Assembly;
                    var file = Path.Combine(Path.GetDirectoryName(connector.Location), "Forms", id + ".xml");
                    var definition = XDocument.Load(file);
                    var type = connector.GetType(definition.Root.Attribute("class").Value, true);
                    using (var reader = definition.CreateReader())
                        form = (Form)new XmlSerializer(type).Deserialize(reader);
                    form.Mediator = _mediator;
                    _forms[id] = form;
                }
                return form;
            }
        }
    }
}
