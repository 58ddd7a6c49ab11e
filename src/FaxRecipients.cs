/*
 * Models a fax recipient and three ways of holding recipients. A single recipient can fill itself
 * from an LDAP directory entry. A case-insensitive sorted list is keyed by each recipient's
 * display text and reads and writes itself as XML. An in-memory index files recipients by the
 * first character of their first name. ToString's display text is both the list key and the basis
 * of equality, so two recipients with the same first name, last name and fax number count as the
 * same one. The index relies on this when it removes entries.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using eCopyShareScanSDK;

namespace SolviDor
{
    [Serializable]
    public class FaxRecipient : IEquatable<FaxRecipient>
    {
        public string FirstName = string.Empty;
        public string LastName = string.Empty;
        public string Email = string.Empty;
        public string Company = string.Empty;
        public string Department = string.Empty;
        public string FaxNumber = string.Empty;
        public string VoiceNumber = string.Empty;

        /// <summary>
        /// Returns false for a null or empty guid, for an object with neither givenName nor cn, for
        /// one with no fax number, or on any exception. Fields set before such a return keep their
        /// new values.
        /// </summary>
        public bool Load(String guid)
        {
            if (string.IsNullOrEmpty(guid))
                return false;

            try
            {
                System.Diagnostics.Trace.WriteLine("INFO, FaxRecipient::Load, Loading LDAP object <" + guid + ">...", "SolviDor");
                // The directory entry is disposed when the block ends, including on the early
                // returns.
                using (var entry = ADConnection.LDAPDirectoryEntry(guid))
                {
                    System.Diagnostics.Trace.WriteLine("INFO, FaxRecipient::Load, Loading LDAP object <" + guid + ">...OK", "SolviDor");

                    // cn stands in for the first name when givenName is missing; with neither, the
                    // object is rejected.
                    if (entry.Properties["givenName"].Count > 0)
                        FirstName = entry.Properties["givenName"][0].ToString();
                    else if (entry.Properties["cn"].Count > 0)
                        FirstName = entry.Properties["cn"][0].ToString();
                    else
                        return false;

                    if (entry.Properties["sn"].Count > 0)
                        LastName = entry.Properties["sn"][0].ToString();

                    if (entry.Properties["mail"].Count > 0)
                        Email = entry.Properties["mail"][0].ToString();

                    if (entry.Properties["company"].Count > 0)
                        Company = entry.Properties["company"][0].ToString();

                    if (entry.Properties["department"].Count > 0)
                        Department = entry.Properties["department"][0].ToString();

                    // An object with no fax number is rejected, because a recipient is only usable
                    // with one.
                    if (entry.Properties["facsimileTelephoneNumber"].Count > 0)
                        FaxNumber = entry.Properties["facsimileTelephoneNumber"][0].ToString();
                    else
                        return false;

                    if (entry.Properties["telephoneNumber"].Count > 0)
                        VoiceNumber = entry.Properties["telephoneNumber"][0].ToString();
                    return true;
                }
            }
            catch (Exception ex)
            {
                SDKTrace.WriteLine("ERROR, FaxRecipient::Load, "+ex.Message);
                System.Diagnostics.Trace.WriteLine("ERROR, FaxRecipient::Load, " + ex.Message, "SolviDor");
                return false;
            }
        }

        /// <summary>
        /// Builds the display text. For example, "Ann" with no last name and fax "123" gives "Ann
        /// &lt;123&gt;", and "Ann" "Lee" "123" gives "Ann Lee &lt;123&gt;".
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(LastName))
            {
                if (string.IsNullOrEmpty(FaxNumber))
                    return FirstName;
                return String.Format("{0} <{1}>", FirstName, FaxNumber);
            }
            if (string.IsNullOrEmpty(FaxNumber))
                return String.Format("{0} {1}", FirstName, LastName);
            return String.Format("{0} {1} <{2}>", FirstName, LastName, FaxNumber);
        }

        /// <summary>
        /// Compares only the display text, so email, company, department and voice number are
        /// ignored. other must not be null.
        /// </summary>
        public bool Equals(FaxRecipient other)
        {
            return ToString() == other.ToString();
        }
    }

    [Serializable]
    public class FaxRecipients : SortedList<string, FaxRecipient>, IXmlSerializable
    {
        /// <summary>
        /// Keys compare ordinally without case, so "ann &lt;1&gt;" and "Ann &lt;1&gt;" collide, and
        /// Add throws ArgumentException on such a duplicate.
        /// </summary>
        public FaxRecipients() : base(StringComparer.OrdinalIgnoreCase) { }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var serializer = new XmlSerializer(typeof(FaxRecipient));
            // An empty element has no end tag, so after stepping past it there is nothing more to
            // read; otherwise the end tag is read after the recipients.
            var wasEmpty = reader.IsEmptyElement;
            // Moves past the wrapper's start tag.
            reader.Read();
            if (wasEmpty)
                return;

            // Each pass deserializes one recipient element until the wrapper's end tag is reached.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                var recipient = (FaxRecipient)serializer.Deserialize(reader);
                // A second recipient with the same display text throws here and stops the read.
                Add(recipient.ToString(), recipient);
                // Skips whitespace so the loop test sees the next element or the end tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the child recipients, in key order; the wrapper element is written outside
        /// this method.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var serializer = new XmlSerializer(typeof(FaxRecipient));
            foreach (var recipient in Values)
            {
                serializer.Serialize(writer, recipient);
            }
        }
    }


    public class FaxRecipientsLookup
    {
        /// <summary>
        /// Maps a first character to the recipients filed under it; CharIComparer decides which
        /// characters share an entry.
        /// </summary>
        private readonly Dictionary<char, List<FaxRecipient>> _recipLookup =
            new Dictionary<char, List<FaxRecipient>>(new CharIComparer());

        /// <summary>
        /// FirstName must be non-empty: indexing an empty string throws. "Ann" is filed under 'A'.
        /// </summary>
        public void Add(FaxRecipient recipient)
        {
            var initLetter = recipient.FirstName[0];
            if (!_recipLookup.ContainsKey(initLetter))
            {
                _recipLookup.Add(initLetter, new List<FaxRecipient>());
            }
            _recipLookup[initLetter].Add(recipient);
        }

        /// <summary>
        /// Removes oldRecip from its letter's list and files newRecip under its own letter. The
        /// removal matches by display-text equality. Both branches add newRecip, even when oldRecip
        /// was never indexed.
        /// </summary>
        public void Edit(FaxRecipient oldRecip, FaxRecipient newRecip)
        {
            var oldstartChar = oldRecip.FirstName[0];
            var newstartChar = newRecip.FirstName[0];
            if (_recipLookup.ContainsKey(oldstartChar))
            {
                _recipLookup[oldstartChar].Remove(oldRecip);
                // An emptied list is dropped along with its key, as Delete does.
                if (_recipLookup[oldstartChar].Count == 0)
                {
                    _recipLookup.Remove(oldstartChar);
                }

                if (!_recipLookup.ContainsKey(newstartChar))
                {
                    _recipLookup.Add(newstartChar, new List<FaxRecipient>());
                }
                _recipLookup[newstartChar].Add(newRecip);
            }
            else
            {
                // The old letter has no list, so there is nothing to remove; the new recipient is
                // filed under its own letter.
                if (!_recipLookup.ContainsKey(newstartChar))
                {
                    _recipLookup.Add(newstartChar, new List<FaxRecipient>());
                }
                _recipLookup[newstartChar].Add(newRecip);
            }
        }

        public void Delete(FaxRecipient recipient)
        {
            var initLetter = recipient.FirstName[0];
            if (_recipLookup.ContainsKey(initLetter))
            {
                _recipLookup[initLetter].Remove(recipient);
                //Make sure to remove the list too if it is empty, as this prevents all fax entries to be found.
                if (_recipLookup[initLetter].Count == 0)
                {
                    _recipLookup.Remove(initLetter);
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself when the character has one, so a caller that changes it
        /// changes the index. Otherwise a fresh empty list is returned.
        /// </summary>
        public List<FaxRecipient> LookUp(char startChar)
        {
            List<FaxRecipient> recipients;
            _recipLookup.TryGetValue(startChar, out recipients);
            return recipients ?? (new List<FaxRecipient>());
        }
    }
}
