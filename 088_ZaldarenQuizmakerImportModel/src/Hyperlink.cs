/*
 * Copies a single hyperlink's text, target, enabled flag and trigger GUID, and converts a source
 * object's keyed hyperlink table into a new table of TextHyperlink wrappers.
 */
using System.Collections;
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public class Hyperlink : ImportBase
{
    public Hyperlink(object hyperlink)
        : base()
    {
        // A null source leaves every property at its default: false, null strings and Guid.Empty.
        if (hyperlink is not null)
        {
            this.Text = GetProperty<string>(hyperlink, "Text");
            this.Link = GetProperty<string>(hyperlink, "Link");
            this.Enabled = GetProperty<bool>(hyperlink, "Enabled");
            this.TriggerGuid = GetProperty<Guid>(hyperlink, "TriggerGuid");
        }
    }

    public bool Enabled { get; private set; }
    public string Link { get; private set; }
    public string Text { get; private set; }
    public Guid TriggerGuid { get; private set; }

    /// <summary>
    /// This returns null, not an empty table, when the source is null, has no public Hyperlinks
    /// property, or that property is null. Otherwise a new Hashtable is returned with the same
    /// keys, and each value is wrapped in a TextHyperlink.
    /// </summary>
    public static Hashtable? GetHyperlinks(object? hyperlinkSource)
    {
        Hashtable? hyperlinks = null;
        if (hyperlinkSource is not null)
            if (HasProperty(hyperlinkSource, "Hyperlinks"))
            {
                Hashtable? hyperlinksTable = GetProperty<Hashtable>(hyperlinkSource, "Hyperlinks");
                if (hyperlinksTable is not null)
                {
                    hyperlinks = new Hashtable();
                    IDictionaryEnumerator hyperlinkEnumerator = hyperlinksTable.GetEnumerator();
                    while (hyperlinkEnumerator.MoveNext())
                        hyperlinks.Add(hyperlinkEnumerator.Key, new TextHyperlink(hyperlinkEnumerator.Value));
                }
            }
        return hyperlinks;
    }
}
