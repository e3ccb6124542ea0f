/*
 * Holds known strings loaded from an XML "strings" element and looks them up by id through a
 * lazily built dictionary using ordinal comparison. The dictionary is built on the first Strings
 * read or FindFromId call. Strings added to the list afterwards are still found by a linear scan
 * that then caches them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player
{
	[Serializable]
	[XmlRoot("strings")]
	public sealed class KnownLanguageStrings : List<KnownString>
    {
       /// <summary>
       /// This index is null until first use and does not track changes to the list by itself.
       /// </summary>
       Dictionary<string, KnownString> strings;

       [XmlIgnore]
       public IList<KnownString> Strings
       {
            // Each read returns a new list copy and reindexes every item by id, so a later
            // duplicate id replaces an earlier one.
            get
            {
                var ppStrings = new List<KnownString>();
                strings ??= new Dictionary<string, KnownString>(Count, StringComparer.Ordinal);
                foreach (var knownString in this)
                {
                    strings[knownString.Id] = knownString;
                    ppStrings.Add(knownString);
                }
                return ppStrings;
            }
        }

        public KnownString FindFromId(string id)
        {
            if (strings == null)
            {
                // If two strings share an Id, the later one overwrites the earlier one.
                strings = new Dictionary<string, KnownString>(Count, StringComparer.Ordinal);
                foreach (var str in this)
                {
                    strings[str.Id] = str;
                }
                
            }

            // check dictionary of known strings
            if (strings.TryGetValue(id, out var s))
            {
                return s;
            }

            // old player style
            foreach (var str in this)
            {
                if (string.CompareOrdinal(id, str.Id) == 0)
                {
                    strings.Add(id, str);
                    return str;
                }
            }
            // Returned when no string in the list has the requested id.
            return null;
        }
    }
}
