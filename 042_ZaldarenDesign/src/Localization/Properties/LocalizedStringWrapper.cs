/*
 * Pairs a shape's primary-language text, held in a plain field, with a LocalizedString that holds
 * its other languages. Which one is read or written is decided by the languages of the shape's
 * project. With no shape, project or language, every read returns the primary field. Publishing
 * picks the text according to the output type. The localized part is serialized separately, under
 * a caller-supplied key, through both the XML path and the binary path.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Localization.Properties;

public class LocalizedStringWrapper
{
    private string? primaryLanguageValue;
    private LocalizedString localizedString = new();
    private readonly IShape? shape;
    private readonly string localizedStringSerializationKey;

    public LocalizedStringWrapper(string? primaryLanguageValue, IShape? shape, string localizedStringSerializationKey)
    {
        this.primaryLanguageValue = primaryLanguageValue;
        this.shape = shape;
        this.localizedStringSerializationKey = localizedStringSerializationKey;
    }

    /// <summary>
    /// The primary text is set first because display reads fall back to it. For example, with no
    /// project languages, DisplayLanguageValue already equals the new primary text, so the second
    /// call returns false.
    /// </summary>
    public void InitializeFromOther(LocalizedStringWrapper other)
    {
        SetPrimaryLanguageValue(other.PrimaryLanguageValue);
        SetDisplayLanguageValue(other.DisplayLanguageValue);
    }

    public LocalizedString LocalizedString => localizedString;

    public string? PrimaryLanguageValue => GetLanguageValue(shape?.Project?.Languages?.PrimaryLanguage);

    public string? DisplayLanguageValue => GetLanguageValue(shape?.Project?.Languages?.DisplayLanguage);

    public string? GetLanguageValue(ILanguage? language)
    {
        // When a language is given, asks the localized string for that language and passes the
        // primary text as the fallback.
        return language is null ? primaryLanguageValue : localizedString[language, primaryLanguageValue];
    }

    /// <summary>
    /// Non-localized output always publishes the primary text; otherwise the publish language
    /// picks the value.
    /// </summary>
    public string? GetPublishTimeLanguageValue(IPlayerService service)
    {
        return service.LanguageOutputType == LanguageOutputType.NonLocalized
            ? PrimaryLanguageValue
            : GetLanguageValue(service.PublishSettings?.Language);
    }

    /// <summary>
    /// Returns a language reference object which can be used by the player.
    /// This method is called at publish time to export the localized string to the player.
    /// </summary>
    public bwLanguageTextReference? GetPublishTimeLanguageReference(IPlayerService service, bwSlide slide)
    {
        // Only the combined-folder output embeds every language's text, JSON-encoded, in one
        // reference. All other output types get null.
        return service.LanguageOutputType switch
        {
            LanguageOutputType.CombinedIntoOneFolder =>
                LanguageReferenceHelper.CreateLanguageTextReference(
                    service,
                    slide,
                    lang => JsonUtils.EncodeVarText(GetLanguageValue(lang)),
                    null),
            _ => null
        };
    }
    
    /// <summary>
    /// Returns whether the stored text changed. The comparison is against PrimaryLanguageValue,
    /// which is read through the localized string when the project has a primary language.
    /// </summary>
    public bool SetPrimaryLanguageValue(string? value)
    {
        if (PrimaryLanguageValue == value)
        {
            return false;
        }

        primaryLanguageValue = value;
        return true;
    }

    public bool SetDisplayLanguageValue(string? value)
    {
        if (DisplayLanguageValue == value)
        {
            return false;
        }

        // The primary field is passed by reference, so this call can change the primary text as
        // well.
        localizedString.Set(shape?.Project?.Languages, value, ref primaryLanguageValue);
        return true;
    }

    public void ReadLocalizedStringFromElement(XElement element, IXContext? context)
    {
        var localizedElement = element.Element(localizedStringSerializationKey);

        // If the child element is missing, the current localized string is kept.
        if (localizedElement is null)
        {
            return;
        }

        localizedString = new LocalizedString(localizedElement, context);
    }

    public void WriteLocalizedStringToElement(IXWriter writer, XElement element)
    {
        // Nothing is written while the writer targets a specific language.
        if (writer.Language is not null)
        {
            return;
        }

        if (localizedString is not null)
        {
            element.Add(localizedString.CreateXElement(writer, localizedStringSerializationKey));
        }
    }

    public void GetLocalizedStringObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(localizedStringSerializationKey, localizedString);
    }

    public bool SetLocalizedStringObjectData(SerializationEntry entry)
    {
        // False means the entry belongs to another key, and the current localized string is kept.
        if (!entry.GetValue(localizedStringSerializationKey, out LocalizedString? outputString))
        {
            return false;
        }

        localizedString = outputString!;

        return true;
    }
}
