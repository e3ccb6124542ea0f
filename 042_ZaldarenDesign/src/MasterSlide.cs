/*
 * Models a slide master: a top-level design slide that owns a collection of layouts and supplies
 * theme colors, fonts and text styles to them. For every role other than "Content", colors, fonts
 * and text styles are resolved through the theme's "Content" master, with per-stage overrides
 * checked first where the code asks for them. Asset, variable, autofit, thumbnail, use-count and
 * dirty operations run on the master and are then repeated on each layout. Layouts load lazily
 * from the theme or are created empty, and every replacement goes through the Layouts setter so
 * layout GUID changes keep marking the master dirty. State is persisted both as an XML part
 * (CreateXElement/ReadXElement) and through binary serialization
 * (GetObjectData/SetObjectData/OnDeserialization). Two small theme thumbnails are drawn on demand
 * and cached until cleared.
 */
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.Document;
using Zaldaren.Document.Parts;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Collections;

using Zaldaren.Design.Properties;

using Zaldaren.Design.Internal;

namespace Zaldaren.Design
{
    /// <summary>
    /// Its own TopLevel and master, so IsTopLevel always holds and GetLayoutCore yields no layout
    /// above it; MasterSlides is only known once an owning collection has been assigned.
    /// </summary>
    [Serializable]
    public sealed class MasterSlide : BaseLayout, IMasterSlide, IMasterSlidePrivateData
    {
        /// <summary>
        /// Returned by XName, so every element this master writes uses this local name.
        /// </summary>
        public const string LocalName = "master";

        /// <summary>
        /// Raw font set. GetFontsCore creates a ThemeFonts here on first use, but InternalFonts,
        /// the private-data Fonts and CreateXElement read the field directly, so it must be
        /// assigned before writing.
        /// </summary>
        internal IThemeFonts fonts;
        /// <summary>
        /// Only assigned in OnOwnerChanged while Owner is non-null; the MasterSlides setter assigns
        /// Owner rather than this field.
        /// </summary>
        private IMasterSlides masterslides;
        /// <summary>
        /// Backing value of Preserve. The constructors, ReadXElement and SetObjectData write it
        /// directly and raise no PreserveChanged; only the property setter raises it.
        /// </summary>
        private bool preserve;
        /// <summary>
        /// Backing field of Layouts. Replace it through the Layouts setter so Changing,
        /// Deserialized and per-layout GuidChanged handlers move with the collection.
        /// </summary>
        private ILayouts layouts;
        /// <summary>
        /// Used only while Role is "Content"; other roles read the content master's styles. Built
        /// on first request and written to XML only when modified or when the feature is already in
        /// use.
        /// </summary>
        private TextStyles.Model.TextStyles textStyles;
        /// <summary>
        /// Notes counterpart of textStyles, with the same role rule; written only when modified.
        /// </summary>
        private TextStyles.Model.TextStyles notesTextStyles;
        /// <summary>
        /// Cached thumbnail, drawn on first read of Thumbnail60x44 and disposed by
        /// ClearThemeThumbnails or disposal.
        /// </summary>
        private Image thumbnail60x44;
        /// <summary>
        /// Cached thumbnail, drawn on first read of Thumbnail28x28, with the same lifetime as the
        /// 60x44 one.
        /// </summary>
        private Image thumbnail28x28;
        /// <summary>
        /// Key for the PreserveChanged handler entry in the inherited Events list.
        /// </summary>
        private static readonly object EventPreserveChanged = new object();

        /// <summary>
        /// Last GUID handed out by GuidToSerialize while the theme was in fixup or saving, exposed
        /// through SerializationGuid; stays Guid.Empty until then.
        /// </summary>
        internal Guid guidtoserialize = Guid.Empty;

        #region Constructors

        /// <summary>
        /// Reset gives a new master a solid fill using the theme's Light1 color.
        /// </summary>
        public MasterSlide()
        {
            this.Reset();
        }

        /// <summary>
        /// Deep-copies the owned members so the copy can change or dispose them on its own; the
        /// bitmaps are copied into new Bitmap instances for the same reason.
        /// </summary>
        public MasterSlide(MasterSlide other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            //copy
            preserve = other.preserve;

            //clone items
            fonts = ObjectCloner.CloneMember(other.fonts, copyOptions, null);

            // Assigned to the field rather than through Layouts, so this constructor attaches no
            // Layouts_Changing or GuidChanged handlers.
            layouts = ObjectCloner.CloneMember(other.layouts, copyOptions, null);
            // Both style sets may still be null here; in that case the copy builds its own on
            // first request.
            textStyles = ObjectCloner.CloneMember(other.textStyles, copyOptions, null);
            notesTextStyles = ObjectCloner.CloneMember(other.notesTextStyles, copyOptions, null);

            if (other.thumbnail28x28 != null)
                thumbnail28x28 = new Bitmap(other.thumbnail28x28);

            if (other.thumbnail60x44 != null)
                thumbnail60x44 = new Bitmap(other.thumbnail60x44);

            //set
            if (layouts != null)
                layouts.MasterSlide = this;
        }

        /// <summary>
        /// Adds nothing beyond the base constructor that takes the element and context.
        /// </summary>
        public MasterSlide(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// LocalName converts implicitly from string to XName.
        /// </summary>
        protected override XName XName
        {
            get
            {
                return LocalName;
            }

        }

        /// <summary>
        /// Private data is served by the same instance through IMasterSlidePrivateData.
        /// </summary>
        IMasterSlidePrivateData IMasterSlide.MasterSlidePrivateData
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the raw field, which may be null, without the stage override or content-master
        /// lookup that GetFontsCore applies.
        /// </summary>
        IThemeFonts IMasterSlidePrivateData.Fonts
        {
            get
            {
                return fonts;
            }

        }

        /// <summary>
        /// TopLevel is this, so this resolves to MasterSlides.Theme, or null while the master is
        /// not in a collection or the collection has no theme.
        /// </summary>
        public override ITheme Theme
        {
            get
            {
                var ms = TopLevel;

                if (ms?.MasterSlides == null)
                    return null;

                return ms.MasterSlides.Theme;
            }

        }

        /// <summary>
        /// Undo history for this master is kept against its owning master collection.
        /// </summary>
        public override IHistoryData OwnerList
        {
            get
            {
                return this.MasterSlides;
            }
        }

        public override bool SupportsLayouts
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A "Feedback" master also allows the NoFill effect; every other case falls back to the
        /// base rules.
        /// </summary>
        public override bool SupportsEffect(VisualEffect effect)
        {
            if (this.Role == "Feedback" && effect == VisualEffect.NoFill)
                return true;

            return base.SupportsEffect(effect);
        }

        /// <summary>
        /// includeLayout is ignored because a master has no layout beneath it; only its own shapes
        /// are returned.
        /// </summary>
        public override IReadOnlyList<IShape> GetShapes(bool includeLayout)
        {
            return Shapes.AsReadOnly();
        }

        /// <summary>
        /// TopLevel returns this, so the comparison always succeeds.
        /// </summary>
        public override bool IsTopLevel
        {
            get
            {
                return this.TopLevel == this;
            }
        }

        public override bool CanHideBackgroundGraphics
        {
            get
            {
                return false;
            }

        }

        public override ThemeColorScheme DefaultColorScheme
        {
            get
            {
                return ThemeColorScheme.Dark;
            }

        }

        /// <summary>
        /// Adds the theme's version so a theme change also changes the master's version; for
        /// example base 3 plus theme 5 gives 8, and with no theme the result is 3.
        /// </summary>
        public override int Version
        {
            get
            {
                var version = base.Version;


                if (this.Theme != null)
                    version += this.Theme.Version;

                return version;

            }

        }

        /// <summary>
        /// Reading Layouts may load the layouts from the theme file on first access.
        /// </summary>
        public int LayoutCount
        {
            get
            {
                return this.Layouts.Count;
            }
        }

        public IReadOnlyList<ILayout> GetAllLayouts()
        {
            return this.Layouts.AsReadOnly();
        }

        /// <summary>
        /// Ordinal, case-insensitive match in list order, so "Title" finds "TITLE" and the first of
        /// several equal names wins; string.Compare treats two nulls as equal, so a null name
        /// matches a layout with a null name.
        /// </summary>
        public ILayout FindLayoutByName(string name)
        {
            foreach (var layout in GetAllLayouts())
            {
                if (string.Compare(layout.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    return layout;
            }

            return null;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Only non-"Content" roles look at the stage override and then the content master; a
        /// "Content" master, or one with no content master reachable, uses its own colors. For
        /// example, a "Feedback" master with no override returns the content master's colors.
        /// </summary>
        public override IThemeColors GetColorsCore()
        {
            if (Role != "Content")
            {
                var colorOverride = GetStageThemeColorsOverride();

                if (colorOverride != null)
                    return colorOverride;

                var contentMaster = MasterSlides?.Theme?.GetMasterForRole("Content");

                if (contentMaster != null)
                    return contentMaster.GetColorsCore();
            }

            return colors ?? (colors = new ThemeColors());

        }

        /// <summary>
        /// Non-"Content" roles forward the write to the content master, which requires an owning
        /// collection with a theme. On the master's own path a null value is ignored.
        /// </summary>
        public override void SetColorsCore(IThemeColors value)
        {
            if (Role != "Content")
            {
                //find the master slide with the role content
                var contentMaster = this.MasterSlides.Theme.GetMasterForRole("Content");

                //if we found it then set the masters colors
                if (contentMaster != null)
                {
                    contentMaster.SetColorsCore(value);
                    return;
                }
            }

            //set the object
            // ReSharper disable once CompareNonConstrainedGenericWithNull
            if (value != null)
                base.SetColorsCore(value);

        }

        /// <summary>
        /// Base handling first, then each layout, so layouts re-resolve after the master has
        /// updated.
        /// </summary>
        public override void PerformThemeColorsChanged()
        {
            base.PerformThemeColorsChanged();

            foreach (var layout in Layouts)
                layout.PerformThemeColorsChanged();
        }

        /// <summary>
        /// Reads and writes the field directly, with no history entry, no change notification and
        /// no content-master redirect.
        /// </summary>
        public IThemeFonts InternalFonts
        {
            get
            {
                return fonts;
            }
            set
            {
                fonts = value;
            }
        }

        /// <summary>
        /// Unlike colors, the stage override is checked for every role, the "Content" role
        /// included, before any delegation; a missing font set is created and cached here.
        /// </summary>
        public override IThemeFonts GetFontsCore()
        {
            var fontsOverride = GetStageThemeFontsOverride();

            if (fontsOverride != null)
                return fontsOverride;

            if (Role != "Content")
            {
                var contentMaster = MasterSlides?.Theme?.GetMasterForRole("Content");
                if (contentMaster != null)
                    return contentMaster.GetFontsCore();
            }

            return fonts ?? (fonts = new ThemeFonts());

        }

        /// <summary>
        /// Non-"Content" roles forward to the content master. Otherwise history is recorded and
        /// PerformThemeFontsChanged runs only when the value differs, or whenever the field is
        /// still null, so passing an equal font set is a no-op.
        /// </summary>
        public override void SetFontsCore(IThemeFonts value)
        {
            if (Role != "Content")
            {
                //find the master slide with the role content
                var contentMaster = this.MasterSlides.Theme.GetMasterForRole("Content");

                //if we found it then set the masters colors
                if (contentMaster != null)
                {
                    contentMaster.SetFontsCore(value);
                    return;
                }
            }

            //set the object
            if (fonts == null || fonts.Equals(value) == false)
            {
                AddHistory(Properties.Resources.Fonts);
                fonts = value;
                PerformThemeFontsChanged();
            }
        }

        /// <summary>
        /// A "Content" master builds its styles once, sized from the font-relative size to the
        /// project size. Other roles use the stage override, then the content master's styles, and
        /// get null when the master is detached.
        /// </summary>
        public override Zaldaren.Model.Text.TextStyles.ITextStyles GetTextStylesCore()
        {
            if (Role == "Content")
            {
                if (textStyles == null)
                {
                    // The flag is false here and true for the notes styles built in
                    // GetNotesTextStylesCore.
                    var styles = new TextStyles.Model.TextStyles(false);
                    styles.Resize(FontScaler.FontRelativeSize.ToSize(), Project.Size, Project.UseNewFontScaling);
                    textStyles = styles;
                }

                return textStyles;
            }

            var stageStyles = GetStageTextStylesOverride();
            if (stageStyles != null)
                return stageStyles;

            var slides = MasterSlides;

            if (slides == null)
                return null;

            var contentMaster = slides.Theme.GetMasterForRole("Content");

            return contentMaster?.GetTextStylesCore();

        }

        /// <summary>
        /// Notes styles skip the stage override. Non-"Content" roles return the content master's
        /// NotesTextStyles, or null when none is reachable.
        /// </summary>
        protected override Zaldaren.Model.Text.TextStyles.ITextStyles GetNotesTextStylesCore()
        {
            if (Role != "Content")
            {
                var contentMaster = MasterSlides?.Theme.GetMasterForRole("Content");
                return contentMaster?.NotesTextStyles;
            }

            if (notesTextStyles == null)
            {
                var styles = new TextStyles.Model.TextStyles(true);
                styles.Resize(FontScaler.FontRelativeSize.ToSize(), Project.Size, Project.UseNewFontScaling);
                notesTextStyles = styles;
            }

            return notesTextStyles;

        }

        /// <summary>
        /// Masters start with the empty transition lasting half a second.
        /// </summary>
        protected override ITransition DefaultTransition
        {
            get
            {
                return TransitionCreator.Empty;
            }
        }

        protected override TimeSpan DefaultTransitionDuration
        {
            get
            {
                return TimeSpan.FromMilliseconds(500);
            }
        }

        /// <summary>
        /// Leaving this empty means a reset request keeps whatever transition is currently set.
        /// </summary>
        public override void ResetTransition()
        {
            // Do not allow transitions on default master slides, this could be changed by project wizzards.
        }
        #endregion

        /// <summary>
        /// Project visitors walk shapes, then sub-slides (only when present), then layouts; reading
        /// Layouts here can trigger the lazy theme load.
        /// </summary>
        public override IEnumerable<IProjectNode> GetNodes()
        {
            yield return Shapes;
            if (HasSubSlides)
                yield return SubSlides;
            yield return Layouts;
        }

        #region Translation

        /// <summary>
        /// Each source is queried lazily and concatenated in the order shapes, sub-slides, layouts.
        /// </summary>
        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            //if this master slide is not used then no translations need
            if (target == TranslationTarget.Proofing && this.UseCount == 0)
                return Array.Empty<ITranslationTextUnit>();

            // Only shapes that provide translation items contribute; nested units come from the
            // shared extension.
            var shapeItems = Shapes.OfType<ITranslationItemsProvider>().GetNestedTranslationUnits(target, language);

            IEnumerable<ITranslationTextUnit> subslideItems = !HasSubSlides
                ? Array.Empty<ITranslationTextUnit>()
                : (SubSlides as ITranslationItemsProvider)?.GetTranslationTextItemsForTarget(target, language) ??
                  Array.Empty<ITranslationTextUnit>();

            // Layout texts are included even though layouts are separate objects, so translating a
            // master also covers its layouts.
            var customLayoutTranslation = ((ITranslationItemsProvider)Layouts).GetTranslationTextItemsForTarget(target, language);

            return shapeItems.Concat(subslideItems).Concat(customLayoutTranslation);



        }

        #endregion

        #region Publish

        /// <summary>
        /// Works on a copy of the trigger list so the removals never alter the master's own
        /// triggers.
        /// </summary>
        public override void PublishTriggers(IPlayerService service, bwSlide slide, bool excludeShapeTriggers)
        {

            // Makes sure the player slide has an event list for TriggerPublish to fill.
            slide.Events ??= [];

            var triggers = new List<ITriggerBase>(this.Triggers.ToArray());

            // Drops triggers that fire on "OnClick" or "OnNextButtonClick" and only jump to the
            // next slide.
            triggers.RemoveAll(t => (t.Data.OnStringEvent is "OnClick" or "OnNextButtonClick") &&
                t.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide &&
                t.Data.ActionSubType == ActionSubType.JumpToNext); //we don't need to publish 'next' triggers here

            // When the caller asks for it, every trigger that references a shape is dropped as
            // well.
            if (excludeShapeTriggers)
                triggers.RemoveAll(t => t.ReferencesShape);

            TriggerPublish.PublishTriggers(service, slide.Events, slide, triggers, slide);
        }

        #endregion

        #region IMasterSlide

        /// <summary>
        /// Returns a new Layout that is not yet attached to this or any other master.
        /// </summary>
        public ILayout CreateLayoutInstance()
        {
            return new Layout();
        }

        #endregion

        #region IIndexPathProvider

        /// <summary>
        /// The path has -1 as its first component and this master's Index as its second.
        /// </summary>
        public override IndexPath IndexPath
        {
            get
            {
                return new IndexPath(-1, Index);
            }
        }

        #endregion

        #region IConsumerSlide

        /// <summary>
        /// Player consumers identify the master by its Name.
        /// </summary>
        public override string ConsumerSlideName
        {
            get
            {
                return Name;
            }

        }

        #endregion

        #region IAssetUser
        /// <summary>
        /// Replace any assets with the new one provided.
        /// </summary>
        /// <param name="replacementAssetInfo">The replacement asset info.</param>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            //first replace the ones on this slide...
            base.ReplaceAsset(replacementAssetInfo);

            //than on the layouts
            foreach (var layout in Layouts)
                ((IAssetUser)layout).ReplaceAsset(replacementAssetInfo);
        }
        #endregion

        #region IAssetConsumer

        /// <summary>
        /// Layout references are added after the master's, so assets used only on layouts still
        /// count as in use.
        /// </summary>
        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);

            foreach (var layout in Layouts)
                ((IAssetUser)layout).AddAssetReference(calculator);
        }

        #endregion

        #region IMasterSlide
        /// <summary>
        /// Returns null for a null target. Otherwise it clones this master into the collection as
        /// one undo step and returns the clone.
        /// </summary>
        public IMasterSlide Duplicate(IMasterSlides masterSlides, bool rename = true, bool insertAtEnd = true)
        {
            if (masterSlides == null)
                return null;

            // The target collection is recorded once before any change, so undo restores its
            // previous membership in one step.
            using (var transaction = UndoManager.BeginUndoGrouping(Properties.Resources.InsertNewSlideMaster))
            {
                transaction.Add(masterSlides);

                // Undo registration is off while the clone is built and inserted, so only the
                // grouped collection snapshot is recorded.
                using (UndoManager.DisableUndoRegistration())//no point adding design to the history on source
                {
                    var numMasters = 0;
                    var baseName = Properties.Resources.CustomDesign;
                    var newMasterName = baseName;

                    // Picks the first free name. If CustomDesign is taken, it tries
                    // "1_CustomDesign", then "2_CustomDesign", and so on.
                    while (masterSlides.GetMasterSlide(newMasterName) != null)
                    {
                        numMasters++;
                        newMasterName = numMasters + "_" + baseName;
                    }

                    // Clone loads the layouts first and gives each copied layout a new
                    // InternalGuid.
                    var master = (IMasterSlide)Clone();
                    // Duplicates are always preserved even while unused; the setter raises
                    // PreserveChanged on the copy.
                    master.Preserve = true; //always preserve a duplicate
                    if (rename)
                        master.Name = newMasterName;

                    //if the master has not been upgraded and the parent is going to be.. upgrade
                    if (!UseNewAutofitDefaults && masterSlides.Theme.UseNewAutofitDefaults)
                        master.UpgradeAutofit();

                    // Snapshot used only to test whether this master belongs to the target
                    // collection.
                    var wreadOnly = masterSlides.AsReadOnly();

                    // With insertAtEnd set and this master in the collection, the copy goes right
                    // after it, or is appended when that fails; in every other case it goes first.
                    if (insertAtEnd && wreadOnly.Contains(this))
                    {
                        if (!masterSlides.TryInsertAfter(this, master))
                            masterSlides.Add(master);
                    }
                    else
                    {
                        masterSlides.InsertFirst(master);
                    }

                    return master;

                }
            }
        }

        #endregion

        /// <summary>
        /// Counts are reset on the master and then on each layout.
        /// </summary>
        public override void ResetUseCounts()
        {
            base.ResetUseCounts();

            //reset all layouts
            foreach (var layout in Layouts)
                layout.ResetUseCounts();
        }

        #region IPlayerSlide

        /// <summary>
        /// The theme is dirtied only for visual changes; the parameterless overload passes false.
        /// </summary>
        public override void MakeDirty(bool visualChange)
        {
            base.MakeDirty(visualChange);

            if (Theme != null && visualChange)
                Theme.MakeDirty();

        }

        public override void MakeDirty()
        {
            MakeDirty(false);
        }

        /// <summary>
        /// Theme thumbnails are cleared first, which disposes them and raises
        /// ThemeThumbnailChanged. Layouts are cleared only if already loaded, so this never
        /// triggers the lazy theme load.
        /// </summary>
        public override void ClearThumbnail(bool forceUpdate = false)
        {
            ClearThemeThumbnails();
            base.ClearThumbnail(forceUpdate);

            if (layouts != null)
            {
                foreach (var layout in Layouts)
                    layout.ClearThumbnail(forceUpdate);
            }
        }

        /// <summary>
        /// Counts slides across all scenes. A slide counts once when its layout belongs to this
        /// master, otherwise once if any sub-slide's layout does; slides without a layout are
        /// skipped. Example: A on this master, B on another master with two sub-slides here, C
        /// without a layout gives 2.
        /// </summary>
        public override int UseCount
        {
            get
            {
                var count = 0;
                foreach (var proj in (Project?.GetAllScenes()).EmptyIfNull())
                {
                    foreach (var slide in proj.Slides.EmptyIfNull())
                    {
                        var layout = slide.Layout;
                        if (layout == null)
                            continue;

                        if (layout.MasterSlide == this)
                        {
                            count++;
                        }
                        else
                        {
                            foreach (var subslide in slide.SubSlides.EmptyIfNull())
                            {
                                if (subslide.Layout?.MasterSlide == this)
                                {
                                    count++;
                                    break;
                                }
                            }
                        }
                    }
                }
                return count;

            }

        }

        /// <summary>
        /// Returns the tooltip text dependent on the number of slides that use it.
        /// </summary>
        public override string Tooltip
        {
            get
            {
                // The project's hint count is preferred; UseCount is used only when there is no
                // project.
                var useCount = Project?.GetLayoutUseCount(this, UseCountReason.Hint) ?? UseCount;

                // 0 and 1 use their own resource strings; any other count, negative included, uses
                // the plural format with the count.
                switch (useCount)
                {
                    case 0:
                        return string.Format(Properties.Resources.MasterSlideXUsedByNoSlides, Name);

                    case 1:
                        return string.Format(Properties.Resources.MasterSlideXUsedByOneSlide, Name);

                    default:
                        return string.Format(Properties.Resources.MasterSlideXUsedXSlides, Name, useCount);
                }
            }

        }

        /// <summary>
        /// The cached collection is updated before base handling so later listeners already see the
        /// new MasterSlides; a null owner leaves the cache as it was.
        /// </summary>
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            if (Owner != null)
            {
                masterslides = Owner as IMasterSlides;
            }
            base.OnOwnerChanged(e);
        }
        #endregion

        #region IMasterSlides

        /// <summary>
        /// Reads the cache kept by OnOwnerChanged; writing goes through Owner.
        /// </summary>
        public IMasterSlides MasterSlides
        {
            get
            {
                return this.masterslides;
            }
            set
            {
                Owner = value;
            }
        }

        /// <summary>
        /// A master is always its own top level.
        /// </summary>
        public IMasterSlide TopLevel
        {
            get
            {
                return this;
            }
        }

        protected override IMasterSlide GetMasterSlideCore()
        {
            return this;
        }
        #endregion

        #region ILayoutContainer

        /// <summary>
        /// No layout sits above a master.
        /// </summary>
        public override IBaseLayout GetLayoutCore(IProject project)
        {
            return null;
        }

        /// <summary>
        /// The flag picks which identifier to compare, Guid or InternalGuid; only one of the two
        /// branches applies per call, and the first match in list order is returned.
        /// </summary>
        public IBaseLayout GetLayout(Guid guid, bool matchOnInternalGuid)
        {
            foreach (var layout in GetAllLayouts())
            {
                if (matchOnInternalGuid == false)
                {
                    if (layout.Guid.Equals(guid))
                        return layout;
                }

                if (matchOnInternalGuid == true)
                {
                    if (layout.InternalGuid.Equals(guid))
                        return layout;
                }
            }

            return null;
        }

        /// <summary>
        /// Case-sensitive role match; returns the first layout with that role, or null.
        /// </summary>
        public ILayout GetLayoutForRole(string role)
        {
            return Layouts.Find(layout => layout.Role == role);
        }

        /// <summary>
        /// Returns a new list holding every layout with exactly this role, empty when none match.
        /// </summary>
        public List<ILayout> GetLayoutsForRole(string role)
        {
            return Layouts.FindAll(layout => layout.Role == role);
        }

        /// <summary>
        /// Single source for the default-layout queries below.
        /// </summary>
        private ILayouts GetDefaultLayoutsCore()
        {
            return Layouts;
        }

        /// <summary>
        /// Falls back to the first layout when none is free of placeholders, and returns null only
        /// when there are no layouts.
        /// </summary>
        public ILayout GetDefaultBlankLayout()
        {
            var blankLayout = BlankLayout;

            if (blankLayout == null)
            {
                //get first layout
                blankLayout = GetDefaultLayoutsCore().FirstOrDefault();
            }

            return blankLayout;
        }

        /// <summary>
        /// The first layout whose own shapes include no IPlaceholder counts as blank; null when
        /// every layout has at least one placeholder.
        /// </summary>
        public ILayout BlankLayout
        {
            get
            {
                foreach (var layout in GetDefaultLayoutsCore())
                {
                    var hasPlaceholder = false;

                    foreach (var shape in layout.Shapes)
                    {
                        if (shape is IPlaceholder)
                        {
                            hasPlaceholder = true;
                            break;
                        }
                    }

                    if (!hasPlaceholder)
                    {
                        return layout;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the first layout with both a Title and a Content placeholder, or null.
        /// </summary>
        public ILayout TitleAndContentLayout
        {
            get
            {
                return GetDefaultLayoutsCore().FirstOrDefault(layout => layout.GetPlaceholder(PlaceholderType.Title) != null &&
                                                                        layout.GetPlaceholder(PlaceholderType.Content) != null);
            }
        }

        /// <summary>
        /// Returns a value indicating whether to this (master)slide is preserved even if it is not used.
        /// </summary>
        public bool Preserve
        {
            get
            {
                return this.preserve;
            }
            // PreserveChanged fires only on an actual change of value.
            set
            {
                if (this.preserve != value)
                {
                    this.preserve = value;
                    NotifyPreserveChanged();
                }
            }
        }

        /// <summary>
        /// Handlers are stored in the inherited Events list under EventPreserveChanged rather than
        /// in a delegate field.
        /// </summary>
        public event EventHandler PreserveChanged
        {
            add { Events.AddHandler(EventPreserveChanged, value); }
            remove { Events.RemoveHandler(EventPreserveChanged, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnPreserveChanged(EventArgs e)
        {
            var handler = (EventHandler)Events[EventPreserveChanged];
            handler?.Invoke(this, e);
        }

        internal void NotifyPreserveChanged()
        {
            OnPreserveChanged(EventArgs.Empty);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters: thumbnails are cleared before the theme provider hears of the colors, and
        /// the visual dirty at the end also dirties the theme.
        /// </summary>
        public void PerformBackgroundStyleChanged()
        {
            this.ClearThumbnail();
            ThemesProvider.Current.NotifyThemeColorsChanged(Colors);
            MakeDirty(true);
        }

        #endregion

        #region IThemeThumbnail Implementation

        /// <summary>
        /// False with no theme or when this master is top-level; otherwise it defers to
        /// TopLevel.Saving.
        /// </summary>
        public bool Saving
        {
            get
            {
                if (this.Theme == null || IsTopLevel)
                    return false;

                return TopLevel.Saving;
            }
        }

        /// <summary>
        /// While saving, the getters draw any missing thumbnail so both are written; otherwise they
        /// are written only when both are already cached.
        /// </summary>
        private bool ShouldSerializeThemeThumbnails()
        {
            if (Saving)
            {
                thumbnail60x44 = Thumbnail60x44;
                thumbnail28x28 = Thumbnail28x28;
                return true;
            }
            return thumbnail60x44 != null && thumbnail28x28 != null;
        }

        /// <summary>
        /// Raised with a null sender, so handlers cannot tell which master changed from the sender.
        /// </summary>
        public event EventHandler ThemeThumbnailChanged;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnThemeThumbnailChanged(EventArgs e)
        {
            ThemeThumbnailChanged?.Invoke(null, e);
        }

        internal void NotifyThemeThumbnailChanged()
        {
            OnThemeThumbnailChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The event is raised even when nothing was cached.
        /// </summary>
        public void ClearThemeThumbnails()
        {
            if (thumbnail60x44 != null)
            {
                thumbnail60x44.Dispose();
                thumbnail60x44 = null;
            }

            if (thumbnail28x28 != null)
            {
                thumbnail28x28.Dispose();
                thumbnail28x28 = null;
            }

            this.NotifyThemeThumbnailChanged();
        }

        #endregion

        #region ISlide Implementation

        /// <summary>
        /// Reports the value last stored by GuidToSerialize, or Guid.Empty.
        /// </summary>
        public Guid SerializationGuid
        {
            get
            {
                return guidtoserialize;
            }
        }

        /// <summary>
        /// With a theme in fixup, the base GUID is recorded and returned. While saving, a new GUID
        /// is made and recorded on every call, so two reads during one save differ. In all other
        /// cases the base GUID is returned unrecorded.
        /// </summary>
        protected override Guid GuidToSerialize
        {
            get
            {
                //when our is dirty this means that we've performed a write to the theme file
                //because of this we need to regenerate the guid when saving
                if (this.Theme != null)
                {
                    if (this.Theme.Fixup)
                        return guidtoserialize = base.GuidToSerialize;

                    if (this.Saving)
                        return guidtoserialize = Guid.NewGuid();
                }

                return base.GuidToSerialize;
            }

        }

        /// <summary>
        /// Layouts are written only with no theme, or with a custom theme outside saving.
        /// </summary>
        private bool ShouldSerializeLayouts()
        {
            // don't serailize layouts if they are coming from a theme...
            return Theme == null || (Theme.Type == ThemeType.Custom && !Saving);
        }

        /// <summary>
        /// Ensures layouts exist before a clone copies the object graph.
        /// </summary>
        public void BeforeClone()
        {
            LoadLayouts();
        }

        /// <summary>
        /// Loads only when the field is empty and assigns through the setter, so event handlers are
        /// attached.
        /// </summary>
        public void LoadLayouts()
        {
            if (layouts == null)
                this.Layouts = ThemeFactory.CreateLayouts(ProjectFile.Current, this);
        }

        /// <summary>
        /// Never returns null: a theme with a file name triggers the theme load, and if that yields
        /// nothing an empty Layouts bound to this master is created through the setter.
        /// </summary>
        public ILayouts Layouts
        {
            get
            {
                if (layouts == null && this.Theme != null && !string.IsNullOrEmpty(Theme.Filename))
                    LoadLayouts();

                // ReSharper disable once ConstantConditionalAccessQualifier
                return layouts ?? (Layouts = new Layouts(this));

            }
            // Handlers come off the old collection before the swap and go onto the new one; null
            // is accepted, as disposal uses.
            private set
            {
                if (layouts != null)
                    UnregisterFromLayoutsEvents();

                layouts = value;
                if (layouts != null)
                    RegisterForLayoutsEvents();
            }
        }

        public override bool HasBackgroundShapes
        {
            get
            {
                return false;
            }
        }

        public override bool LayoutHasVisibleShapes
        {
            get
            {
                return false;
            }
        }

        public override int StartingDepth
        {
            get
            {
                return 30000;
            }

        }

        #endregion

        #region IProofingItemSlide

        /// <summary>
        /// False when the master has no theme.
        /// </summary>
        public bool UseNewAutofitDefaults
        {
            get
            {
                return Theme?.UseNewAutofitDefaults ?? false;
            }
        }


        #endregion

        #region IXElementCreator

        /// <summary>
        /// The GUID is kept except when the theme is custom; with no theme it is kept.
        /// </summary>
        protected override bool PreserveGuid
        {
            get
            {
                var theme = this.Theme;

                return !(theme != null && theme.Type == ThemeType.Custom);
            }
        }

        /// <summary>
        /// Masters supply no default appearance to their shapes.
        /// </summary>
        public override IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            return null;
        }

        /// <summary>
        /// Only sets the solid theme fill; it does not call the base Reset.
        /// </summary>
        public override void Reset()
        {
            this.Appearance.FillType = FillType.Solid;
            this.Appearance.SolidFill.Color = ThemeColor.FromTheme(ThemeColorType.Light1, 100000);
        }
        #endregion

        #region Assets and Variables

        /// <summary>
        /// Layout GUIDs are appended to the base list, so duplicates across master and layouts
        /// remain.
        /// </summary>
        public override List<Guid> GetAssetGuids()
        {
            var guids = base.GetAssetGuids();

            foreach (var layout in Layouts)
                guids.AddRange(layout.GetAssetGuids());

            return guids;
        }

        /// <summary>
        /// The master is updated before each layout.
        /// </summary>
        public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            base.UpdateAsset(oldAssetGuid, newAsset);

            foreach (var layout in Layouts)
                layout.UpdateAsset(oldAssetGuid, newAsset);
        }

        /// <summary>
        /// Same order as the asset GUIDs: the master's own, then each layout's, with duplicates
        /// kept.
        /// </summary>
        public override List<Guid> GetVariableGuids()
        {
            var guids = base.GetVariableGuids();

            foreach (var layout in Layouts)
                guids.AddRange(layout.GetVariableGuids());

            return guids;
        }

        /// <summary>
        /// The replacement reaches every layout after the master.
        /// </summary>
        public override void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
            base.UpdateVariable(oldVariable, newVariable);

            foreach (var layout in Layouts)
                layout.UpdateVariable(oldVariable, newVariable);
        }

        /// <summary>
        /// The rename reaches every layout after the master.
        /// </summary>
        public override void RenameVariable(IVariable variable, string oldName, string newName)
        {
            base.RenameVariable(variable, oldName, newName);

            foreach (var layout in Layouts)
                layout.RenameVariable(variable, oldName, newName);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Setting Layouts to null goes through the setter so the layout handlers are detached; the
        /// bitmaps are disposed and cleared so later reads redraw them.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            (layouts as IDisposable)?.Dispose();
            this.Layouts = null;

            (fonts as IDisposable)?.Dispose();
            fonts = null;

            thumbnail60x44?.Dispose();
            thumbnail60x44 = null;

            thumbnail28x28?.Dispose();
            thumbnail28x28 = null;

            base.DisposeManagedResources();
        }

        #endregion

        #region IXSerializable

        /// <summary>
        /// The master element and then its layouts are written into one new slide-master part keyed
        /// by PartId.
        /// </summary>
        public override void WriteXDocument(IXWriter writer)
        {
            using (var partWriter = writer.AddNewPart<SlideMasterPart>(PartId))
            {
                partWriter.Add(CreateXElement(partWriter));
                this.Layouts.WriteXDocument(partWriter);
            }
        }

        /// <summary>
        /// Text styles are written when another element in this context has already written the
        /// feature or when they are modified; custom styles add a second feature reference. Notes
        /// styles are written only when modified.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);

            element.Add(new XAttribute("preserve", preserve),
                fonts.CreateXElement(writer, "fonts"),
                ((IXElementCreator)this.Layouts).CreateXElement(writer, "layoutIdLst"));

            if (textStyles != null)
            {
                if (writer.Context.ContainsWrittenFeature(ManifestFeatures.TextStyles.FeatureName) || textStyles.IsModified())
                {
                    writer.AddFeatureReference(ManifestFeatures.TextStyles.FeatureName);

                    if (textStyles.HasCustomStyles())
                        writer.AddFeatureReference(ManifestFeatures.CustomTextStyles.FeatureName);

                    element.Add(textStyles.CreateXElement(writer, "textStyles"));
                }
            }

            if (notesTextStyles != null && notesTextStyles.IsModified())
            {
                writer.AddFeatureReference(ManifestFeatures.NotesTextStyles.FeatureName);
                element.Add(notesTextStyles.CreateXElement(writer, "notesTextStyles"));
            }

            return element;
        }

        /// <summary>
        /// The explicit bool conversion of the attribute throws when "preserve" is missing. In a
        /// theme context the layout list is not read here, so Layouts later loads it from the
        /// theme.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            preserve = (bool)xelement.Attribute("preserve");
            fonts = new ThemeFonts(xelement.Element("fonts"), context);

            if ((context.State & ModelWriterContextState.Theme) == 0)
                this.Layouts = new Layouts(xelement.Element("layoutIdLst"), context);

            if (xelement.HasElement("textStyles"))
                textStyles = new TextStyles.Model.TextStyles(xelement.Element("textStyles"), context);

            if (xelement.HasElement("notesTextStyles"))
                notesTextStyles = new TextStyles.Model.TextStyles(xelement.Element("notesTextStyles"), context);
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Fields are restored per entry through SetObjectData.
        /// </summary>
        private MasterSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Layouts are also written for clones, so a copy keeps them even when the theme would
        /// normally supply them.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("preserve", preserve);
            info.AddValue("fonts", (object)fonts);

            if (ShouldSerializeLayouts() || context.State == StreamingContextStates.Clone)
                info.AddValue("layouts", (object)Layouts);

            // This check can draw missing thumbnails before they are written.
            if (ShouldSerializeThemeThumbnails())
            {
                info.AddValue("thumbnail60x44", (object)thumbnail60x44);
                info.AddValue("thumbnail28x28", (object)thumbnail28x28);
            }

            info.AddValue("textStyles", (object)textStyles);
            info.AddValue("notesTextStyles", (object)notesTextStyles);
        }

        /// <summary>
        /// Entries are matched one at a time, base first, and the first match returns true. A null
        /// value such as an unset textStyles fails its type test and falls through to false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "preserve", ref preserve))
                return true;

            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "fonts") is IThemeFonts fots)
            {
                fonts = fots;
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "layouts") is ILayouts lays)
            {
                // Goes through the setter for event handlers, then points the restored collection
                // back at this master.
                this.Layouts = lays;
                layouts.MasterSlide = this;
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "thumbnail60x44") is Image img)
            {
                thumbnail60x44 = img;
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "thumbnail28x28") is Image img2)
            {
                thumbnail28x28 = img2;
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "textStyles") is TextStyles.Model.TextStyles stys)
            {
                textStyles = stys;
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "notesTextStyles") is TextStyles.Model.TextStyles noteStys)
            {
                notesTextStyles = noteStys;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Implements the IDeserialization method
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            //fixup layout pointer
            if (layouts != null)
                layouts.MasterSlide = this;

            // The back pointer is restored before the base runs its own deserialization steps.
            base.OnDeserialization(sender);
        }

        /// <summary>
        /// Overriden. Creates a shallow copy of the current slide.
        /// </summary>
        /// <returns>A shallow copy of the current slide.</returns>
        public override object Clone()
        {
            //preload all layouts before cloning the object
            LoadLayouts();

            // Layouts were loaded just before this, so the clone carries them.
            var m = (IMasterSlide)base.Clone();

            // Each cloned layout gets a fresh InternalGuid while its Guid is kept, so lookups by
            // InternalGuid tell copies apart.
            foreach (var layout in m.Layouts)
                layout.InternalGuid = Guid.NewGuid();

            return m;
        }

        #endregion

        #region Static Thumbnail Methods

        /// <summary>
        /// Color swatch i sits at a fixed step along one row. At width 60 and i = 3 the 6x5 block
        /// moves by 21 to x = 25; at width 28 the 3x3 block moves by 12 to x = 14. Any width other
        /// than 28 uses the larger layout.
        /// </summary>
        private static void DrawColorBlock(Graphics g, Color c, int i, int width)
        {
            var rect = new Rectangle(4, 34, 6, 5);
            rect.Offset(i * (6 + 1), 0);

            if (width == 28)
            {
                rect = new Rectangle(2, 21, 3, 3);
                rect.Offset(i * (3 + 1), 0);
            }

            using (Brush b = new SolidBrush(c))
                g.FillRectangle(b, rect);
        }

        /// <summary>
        /// Draws a scaled slide background with decorative shapes, then six accent swatches and an
        /// "Aa" sample in the major font, all into a buffer on the image's device context, which is
        /// released in the finally block.
        /// </summary>
        public static void DrawThemeThumbnail(Image thumbnail, ISlideBase slide)
        {
            using (new BatchOperation(nameof(DrawThemeThumbnail), slide.Project, true, "DrawThemeThumbnail"))
            using (GdiSafeLock.Enter())
            {
                var width = thumbnail.Width;
                var height = thumbnail.Height;

                using (var graphics = Graphics.FromImage(thumbnail))
                {
                    using (var context = new Zaldaren.Drawing.BufferedGraphicsContext())
                    {
                        var handle = graphics.GetHdc();

                        try
                        {
                            using (var buffered = context.Allocate(handle, new Rectangle(0, 0, width, height)))
                            {
                                // For a 720-wide slide and a 60-pixel thumbnail, wratio is 60/720;
                                // dividing the thumbnail size back by it gives 720, so the
                                // background covers the whole slide.
                                var wratio = (float)width / (float)slide.Size.Width;
                                var hratio = (float)height / (float)slide.Size.Height;

                                buffered.Graphics.ScaleTransform(wratio, hratio);

                                var theme = slide.DrawingTheme;

                                //draw the background
                                slide.DrawBackground(buffered.Graphics, new Rectangle(0, 0, (int)(width / wratio), (int)(height / hratio)),
                                    slide as IImageContext, theme, null, null);

                                //draw the shapes
                                slide.Shapes.Layers.DrawThumbnail(slide as IImageContext, buffered.Graphics, null, theme,
                                    PaintState.Thumbnail | PaintState.Decorative, //just thumbnail and decorative
                                    null, null);

                                // Swatches and text are drawn in thumbnail pixels, not slide
                                // units.
                                buffered.Graphics.ResetTransform();

                                //draw the theme colors?
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent1, 0, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent2, 1, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent3, 2, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent4, 3, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent5, 4, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent6, 5, width);

                                // The sample text is 16 point, or 12 point in a smaller box for
                                // the 28-pixel thumbnail.
                                var size = 16.0f;
                                var rect = new Rectangle(4, 0, width - 4, 28);

                                if (width == 28)
                                {
                                    size = 12.0f;
                                    rect = new Rectangle(2, 2, width - 2, 20);
                                }

                                using (var font = Zaldaren.Drawing.Text.Fonts.CreateFont(slide.Fonts.MajorFontName, size, FontStyle.Regular,
                                    GraphicsUnit.Point, 1))
                                {
                                    using (var format = new StringFormat(StringFormat.GenericDefault))
                                    {
                                        format.LineAlignment = StringAlignment.Far;
                                        format.Alignment = StringAlignment.Near;
                                        format.FormatFlags = format.FormatFlags | StringFormatFlags.NoWrap;

                                        buffered.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;


                                        // The text uses Light1 for a light color scheme and Dark1
                                        // otherwise.
                                        font.DrawString(buffered.Graphics, "Aa", slide.Appearance.ColorScheme == ThemeColorScheme.Light
                                            ? slide.Colors.Light1
                                            : slide.Colors.Dark1, rect, format);
                                    }
                                }

                                // Nothing reaches the image until the buffer is rendered.
                                buffered.Render();
                            }
                        }
                        finally
                        {
                            graphics.ReleaseHdc(handle);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// The bitmap is created premultiplied-ARGB and drawn once, then kept until
        /// ClearThemeThumbnails or disposal.
        /// </summary>
        public Image Thumbnail60x44
        {
            get
            {
                const float width = 60.0f;
                const float height = 44.0f;

                if (thumbnail60x44 == null)
                {
                    thumbnail60x44 = new Bitmap((int)width, (int)height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    DrawThemeThumbnail(thumbnail60x44, this);
                }

                return thumbnail60x44;

            }

        }

        /// <summary>
        /// Same caching as the 60x44 thumbnail, at 28 by 28.
        /// </summary>
        public Image Thumbnail28x28
        {
            get
            {
                const float width = 28.0f;
                const float height = 28.0f;

                if (thumbnail28x28 == null)
                {
                    thumbnail28x28 = new Bitmap((int)width, (int)height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    DrawThemeThumbnail(thumbnail28x28, this);
                }

                return thumbnail28x28;
            }

        }

        #region IThemeThumbnail interface

        /// <summary>
        /// The theme thumbnail tooltip is just the name, with no use count.
        /// </summary>
        string IThemeThumbnail.Tooltip
        {
            get
            {
                return this.Name;
            }
        }



        #endregion

        #endregion

        #region IAutofitUpgrade

        /// <summary>
        /// Every layout is upgraded even after one reports a change, because |= does not stop
        /// early; the result is true if anything changed.
        /// </summary>
        public override bool UpgradeAutofit()
        {
            var changed = base.UpgradeAutofit();

            foreach (var layout in this.Layouts)
                changed |= layout.UpgradeAutofit();

            return changed;

        }

        /// <summary>
        /// The downgrade runs on the master and then on each layout.
        /// </summary>
        public override void DowngradeAutofit()
        {
            base.DowngradeAutofit();

            foreach (var layout in this.Layouts)
                layout.DowngradeAutofit();
        }

        #endregion

        /// <summary>
        /// Layouts are scaled before the master, and a visual dirty follows so the theme is dirtied
        /// too.
        /// </summary>
        public override void ScaleText(float scale)
        {
            foreach (var layout in Layouts)
                layout.ScaleText(scale);

            base.ScaleText(scale);

            MakeDirty(true);
        }

        /// <summary>
        /// Write-only and stored directly: no history, no notification and no content-master
        /// redirect.
        /// </summary>
        public IThemeColors LegacyColors
        {
            set
            {
                colors = value;
            }

        }

        /// <summary>
        /// Same as LegacyColors, for fonts.
        /// </summary>
        public IThemeFonts LegacyFonts
        {
            set
            {
                fonts = value;
            }

        }

        /// <summary>
        /// Defaults to false; the setter records history on every assignment, even an unchanged
        /// one.
        /// </summary>
        public override bool HideAtTimeEnd
        {
            get
            {
                return hideAtTimeEnd ?? false;
            }

            set
            {
                this.AddHistory(Properties.Resources.HideLayerAtEnd);
                hideAtTimeEnd = value;
            }
        }



        /// <summary>
        /// Defaults to false; history is recorded on every set.
        /// </summary>
        public override bool Modal
        {
            get
            {
                return modal ?? false;
            }

            set
            {
                this.AddHistory(Properties.Resources.ShowThisLayerModal);
                modal = value;
            }
        }



        /// <summary>
        /// Defaults to false; history is recorded on every set.
        /// </summary>
        public override bool PauseMainTimeline
        {
            get
            {
                return pauseMainTimeline ?? false;
            }

            set
            {
                this.AddHistory(Properties.Resources.PauseMainTimelineOnStart);
                pauseMainTimeline = value;
            }
        }

        /// <summary>
        /// An unset value reads as the enum's default.
        /// </summary>
        public override SeekMode SeekMode
        {
            get
            {
                return seekMode.GetValueOrDefault();
            }

            set
            {
                this.AddHistory(Properties.Resources.SeekMode);
                seekMode = value;
            }
        }

        /// <summary>
        /// Unlike the other flags, this one defaults to true.
        /// </summary>
        public override bool StopOtherSubSlides
        {
            get
            {
                return stopOtherSubSlides ?? true;
            }

            set
            {
                this.AddHistory(Properties.Resources.HideOtherLayersOnStart);
                stopOtherSubSlides = value;
            }
        }

        /// <summary>
        /// Defaults to Layer. Only a real change opens an undo group, records this master, applies
        /// the side effects and dispatches PresentAsChanged.
        /// </summary>
        public override SlideLayerPresentAs PresentAs
        {
            get
            {
                return presentAs ?? SlideLayerPresentAs.Layer;
            }
            set
            {
                if (presentAs != value)
                {
                    using (var undoGroup = UndoManager?.BeginUndoGrouping("Present SlideMaster as value", PresentAsChangedSideAffects))
                    {
                        undoGroup?.Add(this);
                        presentAs = value;
                        PresentAsChangedSideAffects();

                        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new SubSlidePropertiesMessages.PresentAsChanged(this));
                    }
                }
            }

        }

        /// <summary>
        /// Looks in the master's own shapes first, then in GetShapesOnLayout.
        /// </summary>
        public override IShape LabeledBy
        {
            get
            {
                var shape = Shapes.FirstOrDefault(shape => shape.Guid == labeledBy);
                return shape ?? GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == labeledBy);
            }
            set
            {
                // A shape whose Guid is empty clears the label; other shapes record history only
                // when the label actually changes.
                if (value.Guid == Guid.Empty)
                {
                    this.AddHistory("Layer label to None");
                    labeledBy = Guid.Empty;
                }
                else if (labeledBy != value.Guid)
                {
                    this.AddHistory("Layer label to " + value.DisplayName);
                    labeledBy = value.Guid;
                }
            }
        }

        /// <summary>
        /// Same lookup order as LabeledBy.
        /// </summary>
        public override IShape DescribedBy
        {
            get
            {
                var shape = Shapes.FirstOrDefault(shape => shape.Guid == describedBy);
                return shape ?? GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == describedBy);
            }
            set
            {
                // Mirrors the LabeledBy setter for the description.
                if (value.Guid == Guid.Empty)
                {
                    this.AddHistory("Layer description to None");
                    describedBy = Guid.Empty;
                }
                else if (describedBy != value.Guid)
                {
                    this.AddHistory("Layer description to " + value.DisplayName);
                    describedBy = value.Guid;
                }
            }
        }

        #region Layouts RegisterEvents

        /// <summary>
        /// Hooks the collection's Changing and Deserialized events plus GuidChanged on each layout
        /// already present.
        /// </summary>
        private void RegisterForLayoutsEvents()
        {
            if (layouts == null)
                return;

            layouts.Changing += Layouts_Changing;
            layouts.Deserialized += Layouts_Deserialized;

            foreach (var layout in layouts)
                layout.GuidChanged += Layout_GuidChanged;

        }

        /// <summary>
        /// Exact mirror of the registration, so a collection can be swapped without leaving
        /// handlers behind.
        /// </summary>
        private void UnregisterFromLayoutsEvents()
        {
            if (layouts == null)
                return;

            layouts.Changing -= Layouts_Changing;
            layouts.Deserialized -= Layouts_Deserialized;

            foreach (var layout in layouts)
                layout.GuidChanged -= Layout_GuidChanged;

        }

        /// <summary>
        /// Keeps GuidChanged subscriptions in step with membership; reasons other than Add, Remove
        /// and Clear are ignored.
        /// </summary>
        private void Layouts_Changing(object sender, CollectionChangeEventArgs<ILayout> args)
        {
            switch (args.Reason)
            {
                //item added
                case CollectionChangeReason.Add:
                    args.Value.GuidChanged += Layout_GuidChanged;
                    break;

                //item removed
                case CollectionChangeReason.Remove:
                    args.Value.GuidChanged -= Layout_GuidChanged;
                    break;

                case CollectionChangeReason.Clear:
                    foreach (var layout in Layouts)
                        layout.GuidChanged -= Layout_GuidChanged;
                    break;
            }

        }

        #region Events

        /// <summary>
        /// Removing and re-adding handlers makes them follow the deserialized items without
        /// attaching any twice.
        /// </summary>
        private void Layouts_Deserialized(object sender, EventArgs args)
        {
            UnregisterFromLayoutsEvents();
            RegisterForLayoutsEvents();
        }


        /// <summary>
        /// Uses the non-visual MakeDirty, so the theme itself is not dirtied.
        /// </summary>
        private void Layout_GuidChanged(object sender, GuidChangedEventArgs args)
        {
            // Ensure the master is serialized when we change the layout guids.
            this.MakeDirty();
        }
        #endregion
        #endregion


    }
}
