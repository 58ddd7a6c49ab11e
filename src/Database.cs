/*
 * Keeps fax recipients and sender addresses in memory and saves them as XML in data.xml under the
 * connector's data path. The constructor loads the file through ReadDb and falls back to an empty
 * DBElements when the file is absent or unreadable. It then copies every recipient into a
 * FaxRecipientsLookup, so lookups by first character match the keyed recipient list. Recipient
 * add, edit and delete update both structures but write nothing to disk; AddSender is the only
 * method here that calls WriteDb. ReadDb and WriteDb hold a per-instance mutex around file access.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using eCopyShareScanSDK;
using System.Diagnostics;
using System.Threading;

namespace SolviDor
{
    public class Database
    {
        /// <summary>
        /// Deserialized state: recipients are keyed by FaxRecipient.ToString(), and senders are a
        /// plain string list.
        /// </summary>
        private DBElements _dbElements;
        private string _dbPath = string.Empty;
        /// <summary>
        /// Unnamed, so it serializes ReadDb and WriteDb only between threads sharing this instance,
        /// not across processes.
        /// </summary>
        private Mutex _mutexLock = new Mutex();
        /// <summary>
        /// Secondary index over the same recipients; every change to _recipientList is mirrored
        /// here by the methods below.
        /// </summary>
        FaxRecipientsLookup _recipLookup = new FaxRecipientsLookup();

        public Database()
        {
            _dbPath = ConnectorInfo.GetDataPath(this.GetType()) + @"\data.xml";
            // ReadDb leaves _dbElements null on failure, so this branch guarantees a non-null
            // container before the loop below.
            if (!File.Exists(_dbPath) || !ReadDb())
            {
                _dbElements = new DBElements();
            }

            foreach ( FaxRecipient recip in _dbElements._recipientList.Values)
            {
                _recipLookup.Add(recip);
            }
        }

        public bool EditRecipient(FaxRecipient oldRecipient, FaxRecipient newRecipient)
        {
            // When old and new are equal, the duplicate check and lookup edit are skipped, yet the
            // entry is still removed and re-added, replacing the stored object under its key.
            if (!oldRecipient.Equals(newRecipient))
            {
               // Rejects the edit if the new key already exists, so two recipients never share a
               // key.
               if (_dbElements._recipientList.ContainsKey(newRecipient.ToString()))
                {
                    SDKTrace.WriteLine("ERROR, Database::EditRecipient, Cannot edit recipient with the same FirstName & FaxNumber.");
                    Trace.WriteLine("ERROR, Database::EditRecipient, Cannot edit recipient with the same FirstName & FaxNumber.", "SolviDor");
                    return false;
                }

               _recipLookup.Edit(oldRecipient, newRecipient);
            }

            // If the old key is unknown, Remove returns false, which is ignored, and the new entry
            // is still added.
            _dbElements._recipientList.Remove(oldRecipient.ToString());
            _dbElements._recipientList.Add(newRecipient.ToString(), newRecipient);
            return true;
        }

        public bool AddRecipient(FaxRecipient recipient)
        {
            if (null == recipient)
                return false;

            // Both FirstName and FaxNumber must be set before the duplicate check is reached.
            if ( (string.IsNullOrEmpty(recipient.FirstName)) || (string.IsNullOrEmpty(recipient.FaxNumber)))
            {
                SDKTrace.WriteLine("ERROR, Database::AddRecipient, Cannot add recipient with either FirstName or FaxNumber not set.");
                Trace.WriteLine("ERROR, Database::AddRecipient, Cannot add recipient with either FirstName or FaxNumber not set.", "SolviDor");
                return false;
            }

            if (_dbElements._recipientList.ContainsKey(recipient.ToString()))
            {
                SDKTrace.WriteLine("ERROR, Database::AddRecipient, Cannot add recipient with the same FirstName & FaxNumber.");
                Trace.WriteLine("ERROR, Database::AddRecipient, Cannot add recipient with the same FirstName & FaxNumber.", "SolviDor");
                return false;
            }

            // The lookup is updated first; the dictionary Add below cannot hit a duplicate key
            // because its absence was just checked.
            _recipLookup.Add(recipient);
            _dbElements._recipientList.Add(recipient.ToString(), recipient);
            return true;
        }

        public bool DeleteRecipient(FaxRecipient recipient)
        {
            _recipLookup.Delete(recipient);
            // Returns whether the key existed; the lookup Delete runs in either case.
            return _dbElements._recipientList.Remove(recipient.ToString());
        }

        public IList<FaxRecipient> GetRecipients()
        {
            return _dbElements._recipientList.Values;
        }

        public FaxRecipient FindRecipient(string sRecipient)
        {
            // Only an exact key match is found, such as the string a recipient's ToString()
            // produces; null or empty input returns null.
            if (string.IsNullOrEmpty(sRecipient))
                return null;

            if (_dbElements._recipientList.ContainsKey(sRecipient))
                return _dbElements._recipientList[sRecipient];

            return null;
        }

        public List<FaxRecipient> FindRecipientsStartWith(char startChar)
        {
            return  _recipLookup.LookUp(startChar);
        }

        public bool AddSender(string sSender)
        {
	    // The new sender is compared without case against existing senders; a match returns true
	    // without writing the file.
	    if (string.IsNullOrEmpty(sSender))
                return false;

            foreach (string s in _dbElements._senderList)
            {
                if (sSender.Equals(s, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            _dbElements._senderList.Add(sSender);
            // Rewrites the whole database file, and the result reports whether that write
            // succeeded.
            return WriteDb();
        }

        public StringCollection FindSendersStartingWith(string searchString, int maxCount)
        {
            StringCollection matchedSenders = new StringCollection();
            int count = 0;

            foreach (string senderString in _dbElements._senderList)
            {
                // An empty searchString matches every sender. The prefix test ignores case using
                // the current culture. Count is checked after each add, so a maxCount of 10 yields
                // at most 10, while 0 or a negative value still yields one match.
                if (string.IsNullOrEmpty(searchString) || senderString.StartsWith(searchString, true , null))
                {
                    matchedSenders.Add(senderString);
                    if (++count >= maxCount)
                        break;
                }
            }

            return matchedSenders;
        }

        public bool ReadDb()
        {
            try
            {
                _mutexLock.WaitOne();

                // Cleared first so that any failure below leaves null and the method returns
                // false.
                _dbElements = null;
                System.Diagnostics.Trace.WriteLine("INFO, Database::ReadDb...", "SolviDor");
                using (TextReader reader = new StreamReader(_dbPath))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(DBElements));
                    _dbElements = (DBElements)deserializer.Deserialize(reader);
                }
                System.Diagnostics.Trace.WriteLine("INFO, Database::ReadDb...OK", "SolviDor");

            }
            catch (Exception ex)
            {
                SDKTrace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine("ERROR, Database::ReadDb, " + ex.Message, "SolviDor");
            }
            finally
            {
                _mutexLock.ReleaseMutex();
            }
            if (null != _dbElements)
                return true;

            return false;
        }

        public bool WriteDb()
        {
            bool bStatus = false;
            try
            {
                _mutexLock.WaitOne();

                System.Diagnostics.Trace.WriteLine("INFO, Database::WriteDb...", "SolviDor");
                // StreamWriter overwrites the file; bStatus is set only after Serialize completes.
                using (TextWriter writer = new StreamWriter(_dbPath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DBElements));
                    serializer.Serialize(writer, _dbElements);
                    bStatus = true;
                }
                System.Diagnostics.Trace.WriteLine("INFO, Database::WriteDb...OK", "SolviDor");
            }
            catch (Exception ex)
            {
                SDKTrace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine("ERROR, Database::WriteDb, " + ex.Message, "SolviDor");
            }
            finally
            {
                _mutexLock.ReleaseMutex();
            }
            return bStatus;
        }
    }
}
