using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// A publish action that copies the link to the user's clipboard
/// </summary>
public class CopyLinkAction : PublishAction, IMultiLanguagePublishAction
{
    public Dictionary<ILanguage, Uri>? Links { get; set; }
    public bool HasMultipleLanguages => Links?.Count > 1;

    public void Execute(ILanguage? language)
    {
        // Covers both a null and an empty dictionary.
        if (Links?.Count is null or 0)
        {
            // This shouldn't happen, but we'll handle anyway...
            return;
        }

        // With a single link the language is ignored.
        if (Links.Count == 1)
        {
            // Use the only link that we have
            CopyToClipboard(Links.First().Value.AbsoluteUri);
            return;
        }

        // If there is no link for the language, nothing is copied.
        if (Links.TryGetValue(language, out Uri? link))
        {
            CopyToClipboard(link.AbsoluteUri);
        }
    }

    private void CopyToClipboard(string link)
    {
        if (string.IsNullOrWhiteSpace(link))
        {
            return;
        }

        ClipboardEx.SetText(link);
    }
}
