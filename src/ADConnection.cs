using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;

namespace SolviDor
{
    public class ADConnection
    {
        #region Basic Functions
        /// <summary>
        /// Enumerates the children of the bare "LDAP:" entry and returns the first one. The
        /// provider-level entry is disposed when the method returns, but the child is handed to the
        /// caller, who must dispose it.
        /// </summary>
        public static DirectoryEntry GetLDAPRoot()
        {
            try 
            {
                using (DirectoryEntry de = LDAPDirectoryEntry())
                {
                    IEnumerator children = de.Children.GetEnumerator();
                    children.MoveNext();
                    return children.Current as DirectoryEntry;
                }
            }
            catch(Exception e) 
            {
                Trace.WriteLine("ERROR, ADConnection::GetLDAPRoot, " + e.Message, "SolviDor");
                // Any failure, including one raised while enumerating the children, is traced and
                // wrapped here, so callers see a single exception type with the cause kept as its
                // inner exception.
                throw new Exception("Cannot retrieve LDAP root", e);
            }
        }

        /// <summary>
        /// Works the same way as GetLDAPRoot, but over "GC:". ADFaxRecipientsLookup uses the
        /// returned child as its search root and disposes it through a using block.
        /// </summary>
        public static DirectoryEntry GetGCRoot()
        {
            try 
            {
                using (DirectoryEntry de = GCDirectoryEntry())
                {
                    IEnumerator children = de.Children.GetEnumerator();
                    children.MoveNext();
                    return children.Current as DirectoryEntry;
                }
            }
            catch(Exception e) 
            {
                Trace.WriteLine("ERROR, ADConnection::GetGCRoot, " + e.Message, "SolviDor");
                throw new Exception("Cannot retrieve GC root", e);
            }
        }

        public static DirectoryEntry LDAPDirectoryEntry()
        {
            return GetDirectoryEntry("LDAP");
        }

        public static DirectoryEntry LDAPDirectoryEntry(string path)
        {
            return GetDirectoryEntry("LDAP", path);
        }

        public static DirectoryEntry GCDirectoryEntry()
        {
            return GetDirectoryEntry("GC");
        }

        public static DirectoryEntry GCDirectoryEntry(string path)
        {
            return GetDirectoryEntry("GC", path);
        }

        public static DirectoryEntry GetDirectoryEntry(string protocol)
        {
            return GetDirectoryEntry(protocol, string.Empty);
        }

        public static DirectoryEntry GetDirectoryEntry(string protocol, string path)
        {
            try 
            {
                if (string.IsNullOrEmpty(path))
                {
                    return new DirectoryEntry(string.Format("{0}:", protocol));
                }
                else
                {
                    return new DirectoryEntry(string.Format("{0}://{1}", protocol, path));
                }
            }
            catch (Exception e) 
            {
                // The error text names the path only when one was supplied, following the same
                // branch as the constructor call above.
                string err;
                if (string.IsNullOrEmpty(path))
                {
                    err = string.Format("Cannot create DirectoryEntry [protocol: {0}]", protocol);
                }
                else
                {
                    err = string.Format("Cannot create DirectoryEntry [protocol: {0}, path: {1}]", protocol, path);
                }

                Trace.WriteLine("ERROR, ADConnection::GetDirectoryEntry, " + err + " - " + e.Message, "SolviDor");
                throw new Exception("ERROR, ADConnection::GetDirectoryEntry, " + err, e);
            }
        }
        #endregion
    }
}
