using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Capture.Actions.Helper;

/// <summary>
/// Can add Captions to any action by checking Settings
/// </summary>
public sealed class CaptureCaptions
{
    /// <summary>
    /// Keyed by language code; each entry has a matching item in languages, added together in Add.
    /// </summary>
    private readonly Dictionary<string, ActionDescriptions> captions;

    private readonly List<Settings.Language> languages;

    /// <summary>
    /// Note this is language specific
    /// </summary>
    public CaptureCaptions()
    {
        captions = [];
        languages = [];
    }

    /// <summary>
    /// Removes languages
    /// </summary>
    public void Clear()
    {
        captions.Clear();
        languages.Clear();
    }

    /// <summary>
    /// Current Language grammar
    /// </summary>
    public List<Settings.Language> Languages
    {
        get { return languages; }
    }

    /// <summary>
    /// Gets the appropriate caption for the specified action given the availability of options
    /// Example Left click on Options element.  If optional or optionCount = 0, then the caption will be just Left click
    /// Example Select the Option Choose Music.  If option is true and optionCount = 1, then the caption will be Select the option Choose Music.
    /// Example Select the Option Choose Music. If option is true and optionCount > 1, then the caption will be Select the option Choose Music. One of multipoule options.
    /// </summary>
    /// <param name="languageCode"></param>
    /// <param name="role">Type of Element</param>
    /// <param name="action">Action for the caption</param>
    /// <param name="hasOptions">If the option is true, user can choose from multiple options.  If false, user must select this action.</param>
    /// <param name="option">Option count</param>
    /// <returns></returns>
    public string GetDescription(string languageCode, AccessibilityHelper.Role role, ActionType action,
        bool hasOptions, int option)
    {
        if (captions is null)
        {
            return string.Empty;
        }

        // An unknown language code yields an empty caption rather than an exception.
        if (captions.ContainsKey(languageCode))
        {
            return captions[languageCode].GetDescription(role.ToString(), action, hasOptions, option);
        }

        return string.Empty;
    }

    /// <summary>
    ///  Load from Content\ActionDescriptions.xml in the startup folder
    /// </summary>
    /// <returns></returns>
    public static CaptureCaptions LoadFromResourceXML()
    {
        StreamReader stream =
            new StreamReader(ZaldarenApplication.StartupPath + "\\Content\\ActionDescriptions.xml");

        // The reader is closed in the finally block even when the XML fails to parse, so the file
        // handle is always released.
        try
        {
            string x = stream.ReadToEnd();

            // An empty file gives a CaptureCaptions with no languages instead of an XmlException.
            if (!string.IsNullOrEmpty(x))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(x);
                return Load(document);
            }
            return new CaptureCaptions();
        }
        finally
        {
            stream.Close();
        }
    }

    /// <summary>
    /// Load from filename XML
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static CaptureCaptions LoadFromXml(string filename)
    {
        XmlDocument document = new XmlDocument();
        // Unlike LoadFromResourceXML, a missing or malformed file here throws to the caller.
        document.Load(filename);
        return Load(document);
    }

    private static CaptureCaptions Load(XmlDocument document)
    {
        CaptureCaptions current = new CaptureCaptions();

        // A null document returns an empty CaptureCaptions, so callers always get a usable
        // instance.
        if (document is null)
        {
            return current;
        }

        XmlNode node = document.SelectSingleNode("/Captions");
        if (node != null)
        {
            // The XPath starts with "//", so it matches ActionDescriptions elements anywhere in
            // the document, not only direct children of the Captions root.
            XmlNodeList nodes = node.SelectNodes("//ActionDescriptions");
            if (nodes != null)
            {
                foreach (XmlNode description in nodes)
                {
                    ActionDescriptions descriptions = ActionDescriptions.Load(description);
                    if (descriptions != null)
                    {
                        current.Add(descriptions);
                    }
                }
            }
        }
        return current;
    }

    private void Add(ActionDescriptions descriptions)
    {
        // The first block for a language code wins; later blocks with the same code are ignored,
        // so the language list never holds duplicates.
        if (!captions.ContainsKey(descriptions.LanguageCode))
        {
            captions.Add(descriptions.LanguageCode, descriptions);
            languages.Add(new Settings.Language(descriptions.LanguageCode, descriptions.Language));
        }
    }
}
