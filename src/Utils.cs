using System;
using System.Collections.Generic;
using System.Text;

namespace SolviDor
{
    public static class Utils
    {
        /// <summary>
        /// The bytes as hex, two digits a byte, in their order, e.g. for a "&lt;GUID=...&gt;" bind.
        /// </summary>
        public static string HexToString(Array bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Compares characters without regard to case, so the address book's first-letter index finds
    /// "Ann" for "a".
    /// </summary>
    public class CharIComparer : IEqualityComparer<char>
    {
        public bool Equals(char x, char y)
        {
            return char.ToLowerInvariant(x) == char.ToLowerInvariant(y);
        }

        public int GetHashCode(char c)
        {
            return char.ToLowerInvariant(c).GetHashCode();
        }
    }
}
