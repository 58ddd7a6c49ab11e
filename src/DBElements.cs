using System.Collections.Generic;
using System.Xml.Serialization;

namespace SolviDor
{
    /// <summary>
    /// The root of data.xml: the address book and the senders used before.
    /// </summary>
    [XmlRoot("database")]
    public class DBElements
    {
        public FaxRecipients _recipientList = new FaxRecipients();
        public List<string> _senderList = new List<string>();
    }
}
