/*
 * Searches the global catalog for person objects whose cn starts with typed text, and yields each
 * one as a FaxRecipient. For every recipient it yields, it records an "<GUID=...>" bind string in
 * a per-instance map keyed by recipient.ToString(). ValidADRecipient and FindADRecipient later use
 * that map to reload a recipient through FaxRecipient.Load. Entries are only ever added or
 * overwritten, so a name can be looked up only after an earlier search on the same instance has
 * yielded it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.DirectoryServices;
using System.Windows.Forms;

namespace SolviDor
{
    public class ADFaxRecipientsLookup
    {
        /// <summary>
        /// Only these attributes are requested from the directory, and the loop below reads each of
        /// them.
        /// </summary>
        private string[] PROPERTIES_TO_LOAD = new string[] { "givenName", "cn", "sn", "facsimileTelephoneNumber", "objectGUID" };
        /// <summary>
        /// Maps a recipient's display text to its GUID bind string. If a later result has the same
        /// text, its GUID replaces the earlier one.
        /// </summary>
        private Dictionary<string, string>  _recipientsGuids = new Dictionary<string,string>();

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration starts, not even the GC
        /// connection, and errors from GetGCRoot surface at that point. The directory objects stay
        /// open until the enumeration ends or is disposed. Null or empty input yields nothing.
        /// </summary>
        public IEnumerable<FaxRecipient> ADSearchFaxRecipients(string startWith)
        {
            if (!string.IsNullOrEmpty(startWith))
            {
                Trace.WriteLine("INFO, ADFaxRecipientsLookup::ADSearchFaxRecipients, Getting GC Root...", "SolviDor");
                using (DirectoryEntry root = ADConnection.GetGCRoot())
                {
                    Trace.WriteLine("INFO, ADFaxRecipientsLookup::ADSearchFaxRecipients, Getting GC Root...OK!", "SolviDor");
                    using (DirectorySearcher searcher = new DirectorySearcher(root))
                    {
                        // The input is escaped so that characters typed by the user match
                        // literally, and only the appended * acts as a wildcard. For example,
                        // "O(B" gives "(&(objectCategory=person)(cn=O\28B*))".
                        searcher.Filter = string.Format("(&(objectCategory=person)(cn={0}*))", EscapeLdapFilterValue(startWith));
                        searcher.SearchScope = SearchScope.Subtree;
                        // 50 is the server page size, and the loop below also reuses it as the cap
                        // on recipients yielded.
                        searcher.PageSize = 50;
                        //Adding properties need to be loaded from AD
                        searcher.PropertiesToLoad.AddRange(PROPERTIES_TO_LOAD);

                        Trace.WriteLine("INFO, ADFaxRecipientsLookup::ADSearchFaxRecipients, Searching for [" + searcher.Filter + "]...", "SolviDor");
                        using (SearchResultCollection results = searcher.FindAll())
                        {
                            Trace.WriteLine("INFO, ADFaxRecipientsLookup::ADSearchFaxRecipients, Search returns [" + results.Count + "] contacts.", "SolviDor");
                            int cnt = 0;
                            foreach (SearchResult result in results)
                            {
                                // At most PageSize recipients are yielded; skipped entries do not
                                // count toward the cap.
                                if (cnt >= searcher.PageSize)
                                {
                                    break;
                                }

                                FaxRecipient recipient = new FaxRecipient();

                                // A name is chosen in this order: givenName becomes FirstName,
                                // with sn as LastName when present; otherwise cn becomes
                                // FirstName. An entry with neither attribute is skipped.
                                if (result.Properties["givenName"].Count > 0)
                                {
                                    recipient.FirstName = result.Properties["givenName"][0].ToString();
                                    if (result.Properties["sn"].Count > 0)
                                    {
                                        recipient.LastName = result.Properties["sn"][0].ToString();
                                    }
                                }
                                else if (result.Properties["cn"].Count > 0)
                                {
                                    recipient.FirstName = result.Properties["cn"][0].ToString();
                                }
                                else
                                {
                                    continue;
                                }

                                // The fax number is optional, and a recipient without one is still
                                // yielded.
                                if (result.Properties["facsimileTelephoneNumber"].Count > 0)
                                {
                                    recipient.FaxNumber = result.Properties["facsimileTelephoneNumber"][0].ToString();
                                }

                                //Adding also the AD GUID for fast search
                                if (result.Properties["objectGUID"].Count > 0)
                                {
                                    // The raw objectGUID value is converted by Utils.HexToString
                                    // into a bind string used later for reloading. A named result
                                    // that has no objectGUID is neither yielded nor counted toward
                                    // the cap.
                                    string guid = "<GUID=" + Utils.HexToString((Array)result.Properties["objectGUID"][0]) + ">";
                                    // The key is the recipient's ToString(), taken after its name
                                    // and fax fields have been set.
                                    _recipientsGuids[recipient.ToString()] = guid;
                                    cnt++;
                                    yield return recipient;
                                }
                            }//foreach (SearchResult result in results)
                        }//using (SearchResultCollection results = searcher.FindAll())
                    }//using (DirectorySearcher searcher = new DirectorySearcher(root))
                }//using (DirectoryEntry root = ADConnection.GetGCRoot())
            }//if (!string.IsNullOrEmpty(startWith))

            // This point is reached for empty input and after all results are consumed or the cap
            // is hit.
            yield break;
        }

        /// <summary>
        /// Replaces backslash, asterisk, both parentheses and NUL with a backslash plus two hex
        /// digits, and passes every other character through unchanged. For example, "a*b" becomes
        /// "a\2ab".
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append(@"\5c");
                        break;
                    case '*':
                        sb.Append(@"\2a");
                        break;
                    case '(':
                        sb.Append(@"\28");
                        break;
                    case ')':
                        sb.Append(@"\29");
                        break;
                    case '\0':
                        sb.Append(@"\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Look up validate AD recipient by Name
        /// </summary>
        public bool ValidADRecipient(string sRecipient)
        {
            // Returns true for an empty name and for any name not in the map. Only names yielded
            // by an earlier search are actually checked, by reloading through the stored GUID and
            // returning Load's result.
            if (!string.IsNullOrEmpty(sRecipient))
            {
                if (_recipientsGuids.ContainsKey(sRecipient))
                {
                    //GUID is already exists.
                    FaxRecipient recipient   = new FaxRecipient();
                    return recipient.Load(_recipientsGuids[sRecipient]);
                }
            }
            return true;
        }


        /// <summary>
        /// Finds a previously looked up AD recipient by Name
        /// </summary>
        public FaxRecipient FindADRecipient(string sRecipient)
        {
            // Returns null when the name is empty, unknown to this instance, or fails to load.
            // Otherwise it returns a freshly loaded recipient, not the object the search yielded.
            if (!string.IsNullOrEmpty(sRecipient))
            {
                if (_recipientsGuids.ContainsKey(sRecipient))
                {
                    //GUID is already exists.
                    FaxRecipient recipient = new FaxRecipient();
                    if (recipient.Load(_recipientsGuids[sRecipient]))
                    {
                        return recipient;
                    }
                }
            }
            return null;
        }
    }
}
