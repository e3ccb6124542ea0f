/*
 * Keeps a project's languages as a history-tracked collection and tracks which entry is the
 * primary (source) language and which one the editor is showing. The primary is resolved lazily
 * from a stored name. If that name matches no entry, it falls back through the UI cultures and the
 * first entry, and finally creates an entry. Adding or removing entries notifies matching asset
 * variants and dispatches change messages. Changing the display language clears slide thumbnails
 * and dispatches an update. After deserialization, a stored primary name that matches no entry is
 * remapped to a culture match where possible and reported silently.
 */
using System;
using static Zaldaren.Globalization.Translation.Messages;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.History;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;
using Autofac;

namespace Zaldaren.Design.Localization.Internal;

[Serializable]
internal sealed class Languages : HistoryCollectionBase<ILanguage>, ILanguages
{
    /// <summary>
    /// Stored primary name, matched case-insensitively against entry names. Null or empty means no
    /// explicit primary.
    /// </summary>
    private string primaryName;
    /// <summary>
    /// Cached display language. It stays null until the getter first fills it from PrimaryLanguage.
    /// </summary>
    private ILanguage displayLanguage;
        
    /// <summary>
    /// Only the last fallback writes state. For example, if the stored name is "fr-FR" with no such
    /// entry and "en-US" is the current UI culture and present, en-US is returned while primaryName
    /// stays "fr-FR".
    /// </summary>
    public ILanguage PrimaryLanguage => GetLanguage(primaryName)
        ?? GetLanguage(CultureInfo.CurrentUICulture.Name)
        ?? GetLanguage(CultureInfo.InstalledUICulture.Name)
        ?? this.FirstOrDefault()
        ?? SetPrimaryLanguageToCurrentUiCulture();

    /// <summary>
    /// Unlike PrimaryLanguage, this returns null instead of falling back when no name is stored or
    /// the name matches no entry.
    /// </summary>
    public ILanguage ExplicitPrimaryLanguage => string.IsNullOrEmpty(primaryName) ? null : GetLanguage(primaryName);

    public IEnumerable<ILanguage> TranslatedLanguages => this.Where(IsTranslated);

    /// <summary>
    /// Reached only when every earlier fallback is null, so the collection has no usable first
    /// entry.
    /// </summary>
    private ILanguage SetPrimaryLanguageToCurrentUiCulture()
    {
        // A stored name that matches no entry is kept and re-added as is. Only a missing name is
        // replaced.
        if (primaryName == null)
        {
            // The translation map is consulted only if both services resolve from the container.
            // The call blocks synchronously on the async map, and a null map or source language
            // falls back to the current UI culture.
            if (Autofac.ResolutionExtensions.TryResolve<ITranslationLanguageMapFactory>(ContainerFactoryBase.Container, out var factory) &&
                Autofac.ResolutionExtensions.TryResolve<JoinableTaskFactory>(ContainerFactoryBase.Container, out var jtf))
            {
                var map = jtf.Run(async () => await factory.GetTranslationLanguageMapAsync());
                primaryName = map?.DefaultSourceLanguage?.Code ?? CultureInfo.CurrentUICulture.Name;
            }
            else
            {
                primaryName = CultureInfo.CurrentUICulture.Name;
            }
        }
        // The implicit entry is added with undo registration disabled, so it is not recorded as an
        // undoable step. A null UndoManager yields a null using resource, which C# allows.
        using (UndoManager?.DisableUndoRegistration())
        {
            return GetOrAdd(primaryName);
        }
    }
        
    public ILanguage DisplayLanguage
    {
        get => displayLanguage ?? (displayLanguage = PrimaryLanguage);
        private set => displayLanguage = value;
    }

    public IProject Project { get; set; }

    /// <summary>
    /// Invoked when <see cref="HasValidPrimaryLanguage"/> returns <c>false</c> during deserialization.
    /// </summary>
    public Action OnInvalidPrimaryLanguage { get; set; }

    /// <summary>
    /// An empty collection is invalid. With no stored name the fallbacks in PrimaryLanguage apply,
    /// so that counts as valid.
    /// </summary>
    public bool HasValidPrimaryLanguage()
    {
        if (Count == 0) return false;
        if (string.IsNullOrEmpty(primaryName)) return true; // Will default to current UI culture or first language
        return GetLanguage(primaryName) != null;
    }

    public void ValidateAfterDeserialization()
    {
        if (!HasValidPrimaryLanguage())
        {
            OnInvalidPrimaryLanguage?.Invoke();
        }
    }

    /// <summary>
    /// Null passes the membership check, which clears the cache so the next read recomputes the
    /// primary. A non-null language outside the collection is ignored.
    /// </summary>
    public void SetDisplayLanguage(ILanguage language, DisplayLanguageChangeReason reason)
    {
        if (language != null && !Contains(language)) return;
        // Compares the raw field rather than the getter, so a not-yet-filled cache counts as
        // different from any non-null language.
        if (!Equals(displayLanguage, language))
        {
            DisplayLanguage = language;
            Command.NotifyCurrentLanguageChanged();
            // Clear thumbnails to force re-render in new language
            foreach (var scene in Project.GetAllScenes())
            {
                foreach (var slide in scene.Slides)
                {
                    slide.ClearThumbnail(false);
                }
            }
            ApplicationDispatcher.Messages.Dispatch(new DisplayLanguageUpdated());
            AnalyticsSession.IncrementDisplayLanguageChangeCount(reason);
        }
    }

    /// <summary>
    /// Only allowed with zero or one entry.
    /// </summary>
    public void SetPrimaryCulture(string languageCode)
    {
        if (Count > 1)
        {
            throw new InvalidOperationException("Can not set primary language if there are already variants defined.");
        }
            
        // Captured before primaryName changes, because reading it on an empty collection adds an
        // entry. For example, with only en-US present, a call with "de-DE" adds de-DE and then
        // removes en-US.
        ILanguage existingPrimary = PrimaryLanguage;
        // Stores the entry's own Name, so an existing entry's casing wins over the argument's.
        primaryName = GetOrAdd(languageCode).Name;
        // A case-insensitive match with the old primary keeps it, so calling with the same code
        // removes nothing.
        if (!existingPrimary.Name.EqualsIgnoreCase(languageCode))
        {
            if (displayLanguage != null && displayLanguage.Equals(existingPrimary))
            {
                displayLanguage = null;
            }
            Remove(existingPrimary);
        }
        AnalyticsSession.IncrementDisplayLanguageChangeCount(DisplayLanguageChangeReason.PrimaryLanguageChanged);
    }

    /// <summary>
    /// The lookup and the add share one write lock, so concurrent callers cannot both add the same
    /// code.
    /// </summary>
    public ILanguage GetOrAdd(string languageCode)
    {
        using (WriteLock)
        {
            var language = GetLanguage(languageCode);
            if (language == null)
            {
                language = new Language(CultureInfoFactory.GetCultureInfo(languageCode, true));
                Add(language);
            }
            return language;
        }
    }

    protected override bool CanAdd(ILanguage item)
    {
        return base.CanAdd(item);
    }
        
    public void RemoveLanguage(ILanguage language)
    {
        // The display language is moved to the primary first, so it never points at a removed
        // entry.
        if (language.Equals(DisplayLanguage))
        {
            SetDisplayLanguage(PrimaryLanguage, DisplayLanguageChangeReason.LanguageRemoved);
        }
            
        // The report key is matched case-insensitively, and the step is skipped when Project is
        // null.
        var reportLanguageKey = Project?.TranslationMemoryReportIds.Keys.FirstOrDefault(k => k.Equals(language.Name, StringComparison.OrdinalIgnoreCase));
        if (reportLanguageKey != null)
        {
            Project.TranslationMemoryReportIds.Remove(reportLanguageKey);
        }

        Remove(language);
        Zaldaren.Instances.Analytics.Track("language-removed", new Dictionary<string, object>
        {
            ["project-language"] = primaryName,
            ["project-id"] = ProjectFile.Current?.Project?.Guid
        });
    }

    public Languages()
    {
    }

    /// <summary>
    /// displayLanguage is not copied, so the copy recomputes its display language on first read.
    /// </summary>
    public Languages(Languages other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        primaryName = other.primaryName;
    }

    public Languages(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private Languages(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public ILanguage GetLanguage(string name) => this.FirstOrDefault(language => language.Name.EqualsIgnoreCase(name));

    public bool IsPrimary(ILanguage language) => language.Equals(PrimaryLanguage);

    public bool IsTranslated(ILanguage language) => !IsPrimary(language);

    public bool IsDisplayingPrimaryLanguage()
    {
        return IsPrimary(DisplayLanguage);
    }

    /// <summary>
    /// Needs at least one entry of each direction, so an empty collection gives false.
    /// </summary>
    public bool ContainsRtlAndLtrLanguages() => this.Any(language => language.IsRightToLeft) && this.Any(language => !language.IsRightToLeft);

    protected override ILanguage CreateChildItem(XElement xelement, IXContext context)
    {
        return new Language(xelement, context);
    }

    /// <summary>
    /// When the writer targets one language, only that entry is persisted.
    /// </summary>
    protected override List<ILanguage> GetListToPersist(IXWriter writer)
    {
        var list = base.GetListToPersist(writer);
        if (writer?.Language != null)
        {
            list = list.Where(language => language.Equals(writer.Language)).ToList();
        }
            
        return list;
    }

    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        var xelement = base.CreateXElement(writer, name);
        if (!string.IsNullOrEmpty(primaryName))
        {
            // In single-language output the attribute names the writer's language, keeping the
            // written primary consistent with the one persisted entry.
            xelement.Add(new XAttribute(SerializationConstants.PrimaryName, writer.Language == null ? primaryName : writer.Language.Name));
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        if (xelement.HasAttribute(SerializationConstants.PrimaryName))
        {
            // When the attribute is absent, the current primaryName is left unchanged.
            primaryName = (string) xelement.Attribute(SerializationConstants.PrimaryName);
        }
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        // Recovery order is the parsed culture's own name, then its neutral culture, then any
        // entry sharing the neutral culture. For example, a stored "pt-BR" with only "pt-PT"
        // present resolves to pt-PT. The report is sent whether or not a match is found, and the
        // stored name stays when none is.
        if (!string.IsNullOrEmpty(primaryName) && GetLanguage(primaryName) == null)
        {
            var storedPrimaryName = primaryName;
            var primaryCultureInfo = CultureInfoFactory.GetCultureInfo(primaryName, true);
            var neutralCultureName = primaryCultureInfo.NeutralCulture().Name;
            var resolvedLanguage = GetLanguage(primaryCultureInfo.Name)
                ?? GetLanguage(neutralCultureName)
                ?? this.FirstOrDefault(language => CultureInfoFactory.GetCultureInfo(language.Name, true).NeutralCulturesMatch(primaryCultureInfo));
            if (resolvedLanguage != null)
            {
                primaryName = resolvedLanguage.Name;
            }
            ReportPrimaryLanguageRecovery(storedPrimaryName, resolvedLanguage?.Name);
        }
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.PrimaryName, primaryName);
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        primaryName = Serialization.GetString(info, SerializationConstants.PrimaryName, primaryName);
    }

    protected override void OnDeserialized(EventArgs e)
    {
        base.OnDeserialized(e);
        // Reading the getter fills the cache first, then the value is replaced with the primary if
        // that entry is no longer in the collection.
        if (!Contains(DisplayLanguage))
        {
            DisplayLanguage = PrimaryLanguage;
        }
    }

    protected override void OnChangeComplete(CollectionChangeReason reason, ILanguage value)
    {
        base.OnChangeComplete(reason, value);
        ApplicationDispatcher.Messages.Dispatch(new LanguagesChanged());
    }

    protected override void OnInsertComplete(ILanguage value)
    {
        base.OnInsertComplete(value);
        // Only asset variant sets that already hold a variant for this language are notified.
        foreach (var variant in GetAssetVariantsForLanguage(value))
            variant.NotifyLanguageAdded(value);
    }

    protected override void OnRemoveComplete(ILanguage value)
    {
        base.OnRemoveComplete(value);
        foreach (var variant in GetAssetVariantsForLanguage(value))
            variant.NotifyLanguageRemoved(value);
    }

    private System.Collections.Generic.List<AssetVariants> GetAssetVariantsForLanguage(ILanguage language)
    {
        // Returns an empty list when Project or its Assets is null, so callers can always iterate.
        return Project?.Assets?
            .Select(asset => asset.Variants)
            .Where(variants => variants.HasVariantForLanguage(language))
            .ToList() ?? new System.Collections.Generic.List<AssetVariants>();
    }

    private void ReportPrimaryLanguageRecovery(string storedPrimaryName, string resolvedLanguageName)
    {
        // Without a registered reporter, recovery goes unreported.
        if (!Autofac.ResolutionExtensions.TryResolve<IErrorReporter>(ContainerFactoryBase.Container, out var errorReporter))
        {
            return;
        }

        var exception = new Exception("Primary language required recovery during deserialization");
        exception.Data.Add("StoredPrimaryName", storedPrimaryName);
        exception.Data.Add("ResolvedLanguageName", resolvedLanguageName);
        exception.Data.Add("LanguageCodes", string.Join(",", this.Select(l => l.Name)));
        // Sent fire-and-forget without awaiting. The exception is never thrown and only carries
        // the names in its Data.
        errorReporter.SendSilentlyAsync(exception).Forget();
    }

    private static class SerializationConstants
    {
        /// <summary>
        /// The same key serves both the XML attribute and the binary serialization entry.
        /// </summary>
        public const string PrimaryName = "primary-name";
    }
}
