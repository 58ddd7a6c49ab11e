// Stand-in for the domain's directory (System.DirectoryServices), not the real library: mono's own
// cannot bind the "GC:" and "LDAP:" roots or "<GUID=...>" paths. People are read from the LDIF file
// that the setting DIRECTORY_LDIF names, anew at each bind; search filters are evaluated for real.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.DirectoryServices
{
    public enum SearchScope { Subtree }

    public class DirectoryEntry : IDisposable
    {
        private const string GuidPrefix = "LDAP://<GUID=";

        /// <summary>
        /// "GC:" and "LDAP:" hold one child, the directory's root; "LDAP://&lt;GUID=hex&gt;" is the
        /// person whose objectGUID bytes read so in hex.
        /// </summary>
        public DirectoryEntry(string path)
        {
            Properties = new PropertyCollection();
            // The path is checked and the LDIF file is read here, so a bad path throws at once;
            // the real DirectoryEntry binds lazily, on first use.
            if (path == "GC:" || path == "LDAP:")
            {
                Children = new List<DirectoryEntry> { new DirectoryEntry(Read()) };
            }
            else if (path.StartsWith(GuidPrefix) && path.EndsWith(">"))
            {
                var guid = path.Substring(GuidPrefix.Length, path.Length - GuidPrefix.Length - 1);
                Properties = Read().FirstOrDefault(p => p["objectGUID"].Count > 0 &&
                    string.Equals(BitConverter.ToString((byte[])p["objectGUID"][0]).Replace("-", ""), guid, StringComparison.OrdinalIgnoreCase));
                if (Properties == null)
                    throw new InvalidOperationException("There is no such object on the server: " + path);
            }
            else
            {
                throw new NotSupportedException("The directory stand-in cannot bind " + path);
            }
        }

        private DirectoryEntry(List<PropertyCollection> people)
        {
            Properties = new PropertyCollection();
            People = people;
        }

        public IEnumerable Children { get; private set; }

        public PropertyCollection Properties { get; private set; }

        internal List<PropertyCollection> People { get; private set; }

        public void Dispose() { }

        private static List<PropertyCollection> Read()
        {
            var file = Environment.GetEnvironmentVariable("DIRECTORY_LDIF");
            if (string.IsNullOrEmpty(file))
                throw new InvalidOperationException("No directory: the setting DIRECTORY_LDIF names no LDIF file.");

            var lines = new List<string>();
            foreach (var line in File.ReadAllLines(file))
            {
                if (line.StartsWith(" ") && lines.Count > 0)
                    lines[lines.Count - 1] += line.Substring(1);
                else
                    lines.Add(line);
            }

            var people = new List<PropertyCollection>();
            PropertyCollection person = null;
            foreach (var line in lines)
            {
                if (line.Trim().Length == 0)
                {
                    person = null;
                    continue;
                }
                var colon = line.IndexOf(':');
                if (line.StartsWith("#") || colon < 0)
                    continue;
                var name = line.Substring(0, colon);
                if (person == null && name == "version")
                    continue;
                object value;
                if (colon + 1 < line.Length && line[colon + 1] == ':')
                {
                    var bytes = Convert.FromBase64String(line.Substring(colon + 2).Trim());
                    value = name.Equals("objectGUID", StringComparison.OrdinalIgnoreCase) ? (object)bytes : Encoding.UTF8.GetString(bytes);
                }
                else
                {
                    value = line.Substring(colon + 1).Trim();
                }
                if (person == null)
                    people.Add(person = new PropertyCollection());
                person[name].Add(value);
            }
            return people;
        }
    }

    public class PropertyCollection
    {
        private readonly Dictionary<string, PropertyValueCollection> _values =
            new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The values of an attribute; none for an attribute the entry lacks.
        /// </summary>
        public PropertyValueCollection this[string name]
        {
            get
            {
                PropertyValueCollection values;
                if (!_values.TryGetValue(name, out values))
                    _values[name] = values = new PropertyValueCollection();
                return values;
            }
        }
    }

    public class PropertyValueCollection : List<object> { }

    public class SearchResult
    {
        public PropertyCollection Properties { get; internal set; }
    }

    public class SearchResultCollection : List<SearchResult>, IDisposable
    {
        public void Dispose() { }
    }

    public class DirectorySearcher : IDisposable
    {
        private readonly DirectoryEntry _root;

        public DirectorySearcher(DirectoryEntry searchRoot)
        {
            _root = searchRoot;
            PropertiesToLoad = new StringCollection();
        }

        /// <summary>
        /// Filter starts as null here, so FindAll throws unless it is set; the real searcher
        /// defaults to (objectClass=*).
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// SearchScope and PageSize are kept but never read here; the real searcher uses them for
        /// search depth and paging.
        /// </summary>
        public SearchScope SearchScope { get; set; }

        public int PageSize { get; set; }

        public StringCollection PropertiesToLoad { get; private set; }

        public void Dispose() { }

        /// <summary>
        /// Everyone below the root whom the filter matches, with only the properties asked for.
        /// </summary>
        public SearchResultCollection FindAll()
        {
            var results = new SearchResultCollection();
            foreach (var person in _root.People)
            {
                var position = 0;
                if (!Matches(Filter, ref position, person))
                    continue;
                var loaded = new PropertyCollection();
                // An empty PropertiesToLoad gives results with no properties here; the real
                // searcher then returns all of them.
                foreach (var name in PropertiesToLoad)
                    loaded[name].AddRange(person[name]);
                results.Add(new SearchResult { Properties = loaded });
            }
            return results;
        }

        /// <summary>
        /// Reads one "(...)" at position: "(&amp;(...)(...))", or "(attr=value)" where a trailing
        /// '*' matches any rest and "\xx" is the character of that hex code; case is ignored.
        /// </summary>
        private static bool Matches(string filter, ref int position, PropertyCollection person)
        {
            // Only & and equality terms, plain or with a trailing *, are parsed; the real searcher
            // hands the whole LDAP filter to the server, which also handles |, ! and other
            // operators.
            position++;
            if (filter[position] == '&')
            {
                position++;
                var all = true;
                while (filter[position] == '(')
                    all &= Matches(filter, ref position, person);
                position++;
                return all;
            }

            var close = filter.IndexOf(')', position);
            var term = filter.Substring(position, close - position);
            position = close + 1;
            var equals = term.IndexOf('=');
            var value = term.Substring(equals + 1);
            var prefix = value.EndsWith("*");
            if (prefix)
                value = value.Substring(0, value.Length - 1);
            value = Regex.Replace(value, @"\\([0-9a-fA-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            return person[term.Substring(0, equals)].Any(v => prefix
                ? v.ToString().StartsWith(value, StringComparison.OrdinalIgnoreCase)
                : v.ToString().Equals(value, StringComparison.OrdinalIgnoreCase));
        }
    }
}
