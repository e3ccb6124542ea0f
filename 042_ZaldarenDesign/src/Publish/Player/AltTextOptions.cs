/*
 * Holds the alternative text for a published player element: a plain serialized value, a
 * per-language LocalizedString, a fallback default and an enabled flag. When the current project
 * is multi-language, reads and writes of AltText go through the localized store for the project's
 * languages. On those paths the plain field is passed in as the fallback value, or updated by
 * reference when setting. Otherwise only the plain field is used. The read paths fall back to
 * DefaultAltText when the chosen text is empty.
 */
using Zaldaren.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Design.Localization.Properties;
using System;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player;

[Serializable]
public sealed class AltTextOptions
{
    private static class SerializationConstants
    {
        public const string AltText = "altText";
        public const string DefaultAltText = "defaultAltText";
        public const string Enabled = "enabled";
        public const string LocalizedAltText = "localizedAltText";
    }

    private string altText = string.Empty;

    public AltTextOptions()
    {
    }

    /// <summary>
    /// Copy constructor: the localized store is cloned through ObjectCloner with the given options,
    /// so the copy does not share it with the source, while the strings and flag are assigned
    /// directly.
    /// </summary>
    public AltTextOptions(AltTextOptions other, CopyOptions copyOptions)
    {
        altText = other.altText;
        localizedAltText = other.localizedAltText == null ? null : ObjectCloner.CloneMember(other.localizedAltText, copyOptions);
        DefaultAltText = other.DefaultAltText;
        Enabled = other.Enabled;
    }

    [XmlElement(SerializationConstants.LocalizedAltText)]
    public LocalizedString LocalizedAltText
    {
        // Created lazily on first read, so callers never get null, and a setter or the XML
        // deserializer can replace it.
        get => localizedAltText ??= new LocalizedString();
        set => localizedAltText = value;
    }
    [XmlAttribute(SerializationConstants.AltText)]
    public string AltText
    {
        get
        {
            string altText = this.altText;
            if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
            {
                altText = LocalizedAltText[ProjectProvider.Current?.Languages, this.altText];
            }
            // IsNullOrWhiteSpace means whitespace-only text also falls back to the default here.
            // GetAltTextForLanguage and GetPublishText use IsNullOrEmpty, so they return such text
            // as it is.
            if (!string.IsNullOrWhiteSpace(altText))
            {
                return altText;
            }
            return DefaultAltText;
        }
        set
        {
            if (ProjectProvider.Current?.IsMultiLanguageProject ?? false)
            {
                LocalizedAltText.Set(ProjectProvider.Current?.Languages, value, ref this.altText);
            }
            else
            {
                this.altText = value;
            }
        }
    }

    [XmlAttribute(SerializationConstants.DefaultAltText)]
    public string DefaultAltText { get; set; } = string.Empty;

    public bool IsDefault
    {
        get
        {
            // Also true when the stored text is empty, because AltText then returns
            // DefaultAltText; for example, a stored text of "" and a default of "Image" compare
            // equal.
            return AltText == DefaultAltText;
        }
    }

    [XmlAttribute(SerializationConstants.Enabled)]
    public bool Enabled { get; set; } = true;

    private LocalizedString? localizedAltText;

    public void ClearAltTextAndDisable()
    {
        // Goes through the AltText setter, so in a multi-language project it is the localized
        // store that gets cleared.
        AltText = string.Empty;
        Enabled = false;
    }
    public string GetAltTextForLanguage(ILanguage language)
    {
        string altText = this.altText;
        // Unlike the AltText getter, this expects a current project, since it uses the
        // null-forgiving operator rather than a null check.
        if (ProjectProvider.Current!.IsMultiLanguageProject)
        {
            altText = LocalizedAltText[language, this.altText];
        }
        if (!string.IsNullOrEmpty(altText))
        {
            return altText;
        }
        return DefaultAltText;
    }

    public void SetAltTextForLanguage(ILanguage language, string value, string sourceCheckSum = null)
    {
        LocalizedAltText.Set(language, value, sourceCheckSum);
    }

    public string GetPublishText(ILanguage targetLanguage)
    {
        string altText = this.altText;
        // In a multi-language project GetAltTextForLanguage has already applied the default
        // fallback, so the check below matters mainly for the single-language case.
        if (ProjectProvider.Current!.IsMultiLanguageProject)
        {
            altText = GetAltTextForLanguage(targetLanguage);
        }
        if (!string.IsNullOrEmpty(altText))
        {
            return altText;
        }
        return DefaultAltText;
    }
}
