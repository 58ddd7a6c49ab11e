// Stand-in for the scanning host's SDK (eCopyShareScanSDK), not the real library: the session's
// mediator, document processing, glossary, trace, data path and profiles, as the host runs them.
// Only the members that the connector calls, and those that the host stand-in (example/) drives.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Serialization;

namespace eCopyShareScanSDK
{
    public class ShareScanManagerComm
    {
        public ShareScanManagerComm()
        {
            LastError = string.Empty;
            FormsManager = new FormsManager(this);
        }

        public ProfileBase DeviceProfile { get; set; }

        public string LastError { get; set; }

        public FormsManager FormsManager { get; private set; }

        /// <summary>
        /// Host side: the file that the device's scan produced.
        /// </summary>
        public string ScannedDocument { get; set; }
    }

    public enum DocumentProcessType { XPS, kmProcessAsOnePDF, kmIndividualPDFFiles, kmRawPages }

    public abstract class FinalDocumentProcess
    {
        protected FinalDocumentProcess(ShareScanManagerComm managerComm)
        {
            ManagerComm = managerComm;
        }

        public ShareScanManagerComm ManagerComm { get; private set; }

        public abstract bool ProcessDocument(string documentName, Form infoForm, DocumentProcessType docProcessType);

        /// <summary>
        /// The host takes the document that the device scanned and hands it on as one PDF.
        /// </summary>
        public bool BeginProcessing(Form infoForm, DocumentProcessType scanType)
        {
            return ProcessDocument(ManagerComm.ScannedDocument, infoForm, DocumentProcessType.kmProcessAsOnePDF);
        }
    }

    public static class Glossary
    {
        /// <summary>
        /// Host side: the connector's resources.
        /// </summary>
        public static ResourceManager Resources { get; set; }

        /// <summary>
        /// "$Name" is the connector's resource string Name.
        /// </summary>
        public static string GetString(string name)
        {
            return Resources.GetString(name.TrimStart('$'));
        }
    }

    public static class SDKTrace
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(message, "SDK");
        }

        public static void WriteLine(Exception exception)
        {
            Trace.WriteLine(exception.ToString(), "SDK");
        }
    }

    public static class ConnectorInfo
    {
        /// <summary>
        /// Host side: the folder of the host's data, from the setting HOST_DATA, else ./hostdata.
        /// </summary>
        public static string DataRoot = Path.GetFullPath(Environment.GetEnvironmentVariable("HOST_DATA") ?? "hostdata");

        public static string GetDataPath(Type connectorType)
        {
            var path = Path.Combine(DataRoot, connectorType.Assembly.GetName().Name);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public class FmlElementBase
    {
        [XmlAttribute("id")]
        public string Id;
    }

    public class FmlDictionary : Dictionary<string, FmlElementBase>
    {
        public T[] ValuesToArray<T>() where T : FmlElementBase
        {
            return Values.Cast<T>().ToArray();
        }

        public void ArrayToDictionary(FmlElementBase[] elements)
        {
            Clear();
            foreach (var element in elements)
                this[element.Id] = element;
        }
    }

    public class ProfileBase
    {
        [XmlAttribute("id")]
        public string Id;

        [XmlAttribute("label")]
        public string Label;

        [XmlAttribute("image")]
        public string Image;

        [XmlAttribute("configured")]
        public BoolOptions Configured;

        [XmlAttribute("description")]
        public string Description;
    }

    /// <summary>
    /// Profiles of the registered type, as XML files under the host's data folder that the console
    /// and the device side share; the connector's shipped Profiles/&lt;name&gt;.xml stand in for those
    /// never saved. Each is read once and the same instance handed back afterwards.
    /// </summary>
    public class ProfilesManager
    {
        private readonly Dictionary<string, ProfileBase> _profiles = new Dictionary<string, ProfileBase>();
        private Type _profileType;

        public static string Folder
        {
            get { return Path.Combine(ConnectorInfo.DataRoot, "profiles"); }
        }

        public void SetProfileType(Type profileType)
        {
            _profileType = profileType;
        }

        public ProfileBase this[string name]
        {
            get
            {
                ProfileBase profile;
                if (_profiles.TryGetValue(name, out profile))
                    return profile;
                var file = Path.Combine(Folder, name + ".xml");
                if (!File.Exists(file))
                    file = Path.Combine(Path.GetDirectoryName(_profileType.Assembly.Location), "Profiles", name + ".xml");
                if (!File.Exists(file))
                    return null;
                using (var reader = File.OpenText(file))
                    profile = (ProfileBase)new XmlSerializer(_profileType).Deserialize(reader);
                return _profiles[name] = profile;
            }
            set
            {
                Directory.CreateDirectory(Folder);
                using (var writer = File.CreateText(Path.Combine(Folder, name + ".xml")))
                    new XmlSerializer(_profileType).Serialize(writer, value);
                _profiles[name] = value;
            }
        }
    }
}
