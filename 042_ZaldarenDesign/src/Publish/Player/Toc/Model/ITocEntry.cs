using System;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.Player.Toc.Model
{
    /// <summary>
    /// Builds entries from XML elements using a serialization context.
    /// </summary>
    public interface ITocEntryFactory
    {
        ITocEntry CreateTocEntry( XElement xelement, IXContext context );
    }

    /// <summary>
    /// Each entry has a name that can be overridden and localized per language, child Entries that
    /// make the toc a tree, reference and correlation guids, and expanded, hidden and valid flags.
    /// </summary>
    public interface ITocEntry : IPlayerOutlineItem, ICollectionItem
    {

        ITableOfContents TableOfContents { get; set; }

        ITocEntries Entries { get; set; }

        Guid ReferenceGuid { get; set; }

        string Name { get; set; }

        bool IsExpanded { get; set; }

        bool NameOverridden { get; }

        Guid CorrelationGuid { get; set; }

        bool Hidden { get; }

        bool IsValid { get; }

        string GetNameForLanguage( ILanguage language );

        LocalizedString LocalizedNameString { get; }

        bool MatchesEntry( ITocEntry entry );

        TranslationsPath TranslationsPath { get; }

    }


    public interface ITocSceneEntry : ITocEntry
    {
        IScene Scene { get; }
    }


    public interface ITocSlideEntry : ITocEntry
    {
        ISlide Slide { get; }
    }
    /// <summary>
    /// A slide draw entry is also an ITocSlideEntry, so a type test for ITocSlideEntry that runs
    /// first also catches slide draw entries; test for ITocSlideDrawEntry before it.
    /// </summary>
    public interface ITocSlideDrawEntry : ITocSlideEntry
    {
        IPlayerSlideDraw SlideDraw { get; }

        bool ShowSlideDrawContent { get; }

        System.Collections.Generic.IList<string> GetAdditionalEmbedChars();

    }
}
