/*
 * Declares the full contract of a slide. It is an IShapeContainer that also serves as a player
 * outline entry, an asset-reference source, an import-completion hook and a find-replace text
 * provider. Beyond shapes, it adds navigation settings and triggers, sub-slides and time managers,
 * notes, player-feature queries, autofit upgrade and downgrade, per-language names, titles and
 * notes, and publishing into the player. Time-manager changes travel both ways: callers report
 * added, removed and renamed time managers through Notify methods, and the slide raises events
 * while a time manager is being deleted or when its visibility changes.
 */
using Zaldaren.Model.Player;
using System.Collections;
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface ISlide : IShapeContainer, IPlayerOutline, IAssetReferenceDataSource, IImportComplete, IFindReplaceTextProvider
{
    INavigationConfiguration NavigationConfiguration { get; }

    ITimeManager SelectedTimeManager { get; }

    ISubSlides SubSlides { get; }

    Guid NextGuid { get; }

    string Note { get; set; }

    bool HasSubSlides { get; }

    /// <summary>
    /// Next and previous navigation each have their own button flag and gesture flag, and all four
    /// can be set.
    /// </summary>
    bool HasNextButton { get; set; }
    bool HasNextGesture { get; set; }

    bool HasPreviousButton { get; set; }
    bool HasPreviousGesture { get; set; }

    bool HiddenInToc { get; set; }

    bool IsExpanded { get; set; }

    Size ThumbnailSize { get; }

    string SlideNumber { get; }

    ITriggerBase NavigationTrigger { get; }

    string PartId { get; }

    bool IsQuestionBankSlide { get; }

    IMasterSlide DefaultFeedbackMaster { get; set; }

    ICollectionItem NextSlide { get; }

    bool IsMasterOrLayoutSlide { get; }

    /// <summary>
    /// Whether the slide's theme (its master's text styles) has the accessible heading styles.
    /// </summary>
    bool ThemeHasAccessibility { get; }

    /// <summary>
    /// The slide's access to its text styles.
    /// </summary>
    Zaldaren.Design.TextStyles.Model.TextStyleManager TextStyleManager { get; }

    /// <summary>
    /// The slide's thumbnail in the project's primary language, at most maxSize on its longer side.
    /// </summary>
    Zaldaren.Model.IThumbnail GetPrimaryLanguageThumbnail(int maxSize);

    bool HasDefaultFeatures { get; }

    bool HasNextButtonTrigger { get; }
    bool HasPrevButtonTrigger { get; }

    string LayoutSlideType { get; set; }

    bool HasSubmitButton { get; set; }

    bool HasNavigationTrigger { get; }

    bool ShouldSerialize { get; }

    ISlideNavigationData SlideNavigationData { get; }

    bool HasSlideNavigationData { get; }

    BackgroundTimeManagerVisibilityState BackgroundTimeManagerVisibility { get; set; }

    bool IsFavorite { get; set; }

    bool ShouldIncludeInAccessibilityChecks { get; }

    /// <summary>
    /// May return null for a language, unlike the non-nullable Note property.
    /// </summary>
    string? GetNoteForLanguage(ILanguage language);

    List<IPlayerSlideLayer> GetSlideLayersCore(IPlayerService service);

    /// <summary>
    /// Accepts null and requires a TimeManagerChangeReason, so every selection change carries its
    /// cause. SelectedTimeManager is the read-only side of this.
    /// </summary>
    void SetSelectedTimeManager(ITimeManager? value, TimeManagerChangeReason reason);

    /// <summary>
    /// Both methods take any sequence of time managers, so a single one must be passed inside a
    /// collection.
    /// </summary>
    void CopySubSlides(IEnumerable<ITimeManager> timeManagers);

    void DuplicateSubSlides(IEnumerable<ITimeManager> timeManagers);

    void AddSubmitTrigger();

    void RemoveSubmitTrigger();

    void ResetPlayerLayout(bool includeNavigationControls = true);

    void ResetSlideNavigationData();

    bool GetPlayerControlCheckedState(string controlname);

    /// <summary>
    /// The nullable return type means a guid with no matching time manager can yield null.
    /// </summary>
    ITimeManager? GetTimeManager(Guid g);

    INavigationTriggers CreateNavigationTriggersInstance();

    void NotifyTimeManagerAdded(ITimeManager timeManager);

    void NotifyTimeManagerRemoved(ITimeManager timeManager);

    bool HasAtLeastOneNavigationButton();

    void NotifyTimeManagerNameChanged(ITimeManager timeManager);

    void WriteXDocument(IXWriter writer);

    void PublishTriggers(IPlayerService service, Bridgewater.Player.Objects.bwSlide slide, bool excludeShapeTriggers);

    void NotifySceneRemoved(EventArgs e);

    IList<string> GetAdditionalEmbedChars();

    bool HasPlayerTranscript();

    bool HasPlayerGlossary();

    bool HasPlayerOutLine();

    bool HasPlayerResources();

    bool HasPlayerBottomButtons();

    bool HasPlayerSideBar();

    bool HasPlayerTitleLinks();

    bool HasTransparentPublishedBackground();

    /// <summary>
    /// UpgradeAutofit reports a bool result while DowngradeAutofit returns nothing.
    /// CheckAutofitUpgradable yields the affected text boxes as ITextBoxBase items.
    /// </summary>
    bool UpgradeAutofit();

    void DowngradeAutofit();

    void ScaleText(float scale);

    IEnumerable<ITextBoxBase> CheckAutofitUpgradable();

    void MakeUpgradable();

    IEnumerable<IShape> GetAllShapesAcrossStatesAndLayers();

    /// <summary>
    /// Name and title are looked up per language, and both return a non-nullable string.
    /// </summary>
    string GetNameForLanguage(ILanguage language);

    string GetTitleForLanguage(ILanguage language);

    /// <summary>
    /// Uses plain EventArgs, so handlers get no note text and must read Note or GetNoteForLanguage
    /// themselves.
    /// </summary>
    event EventHandler NotesChanged;

    event TimeManagerCancelEventHandler TimeManagerDeleting;

    event TimeManagerVisibilityChanged TimeManagerVisibilityChanged;
}
