using eCopyShareScanSDK;

namespace SolviDor
{
    /// <summary>
    /// The connector's start: the host creates one for each device session. It holds the local
    /// address book, the directory lookup and the document processing that the forms reach through
    /// their Mediator.
    /// </summary>
    public class SSManagerComm : ShareScanManagerComm
    {
        public Database Database = new Database();
        public ADFaxRecipientsLookup ADFaxRecipients = new ADFaxRecipientsLookup();
        public FinalDocumentProcess FinalDocumentProcess;

        public SSManagerComm()
        {
            FinalDocumentProcess = new DocumentProcess(this);
        }
    }
}
