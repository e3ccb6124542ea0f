using System.Collections.Generic;
using System.Xml.Serialization;
using System;

namespace Zaldaren.Design.Publish.Player
{
	/// <summary>
	/// List of languages found in well known player language list
	/// </summary>
    [Serializable]
    [XmlRoot("languages")]
    public sealed class KnownPlayerLanguages : List<KnownPlayerLanguage>
    {
        /// <summary>
        /// Returns a copy, so callers cannot change the list itself through it.
        /// </summary>
        IList<KnownPlayerLanguage> Languages
        {
            get
            {
                var l = new List<KnownPlayerLanguage>();
                foreach (var klang in this)
                {
                    l.Add(klang);
                }
                return l;
            }
        }
    }
}
