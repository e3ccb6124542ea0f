/*
 * Represents a theme master slide that owns its layouts, theme fonts, text styles, theme colors
 * and two cached theme-preview thumbnails, all kept in a MasterSlideModel. Masters whose Role is
 * not "Content" usually delegate colors, fonts and text styles to the theme's Content master, so
 * edits made through them land on that one master. Layouts are built lazily from the model, or
 * from the theme factory when the model has none. Every layout in the collection is hooked for
 * GuidChanged so that the master becomes dirty when a layout's guid changes. Most per-item
 * operations (assets, variables, autofit, text scaling, thumbnails, use counts) run on the master
 * and then on each layout. The serialization hooks decide per save whether thumbnails, layouts and
 * a fresh guid are written.
 */
#pragma warning disable CS0169 // The field is never used
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Zaldaren.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Properties;
using static Zaldaren.Design.Scenes;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Themes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Document;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;
using GridPoint = System.Drawing.Point;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.DataModel.TextStyles;
using Zaldaren.Design.DataModel.Themes;
using Zaldaren.Drawing.Theme;
using PlaceholderType = Zaldaren.DataModel.Enums.PlaceholderType;

namespace Zaldaren.Design.DataModel.Themes
{
    [Serializable]
    public sealed class MasterSlide : BaseLayout<MasterSlideModel>, IThemeThumbnail, IMasterSlide, IMasterSlidePrivateData
    {
        IMasterSlidePrivateData IMasterSlide.MasterSlidePrivateData => this;
        IThemeFonts IMasterSlidePrivateData.Fonts => this.fonts;

        /// <summary>
        /// Key into the inherited Events handler list under which PreserveChanged subscribers are
        /// stored, so the event costs no field per instance.
        /// </summary>
        private static readonly object EventPreserveChanged = new object();
        /// <summary>
        /// Cached owner cast to IMasterSlides; it is set by OnOwnerChanged or lazily by the
        /// MasterSlides getter.
        /// </summary>
        private IMasterSlides masterslides;
        /// <summary>
        /// Wrapper around Model.Fonts, built on first use and set to null whenever the model fonts
        /// are replaced, so that the next read rebuilds it.
        /// </summary>
        private ThemeFonts fonts;
        private Layouts layouts;
        /// <summary>
        /// Only filled for the Content master; other roles never assign it and use the Content
        /// master's styles instead.
        /// </summary>
        private TextStyles.TextStyles textStyles;
        /// <summary>
        /// Cached preview images created on first read of Thumbnail60x44 and Thumbnail28x28;
        /// ClearThemeThumbnails disposes them and sets them to null.
        /// </summary>
        private Image thumbnail60x44;
        private Image thumbnail28x28;

        public override ITheme Theme => TopLevel?.MasterSlides?.Theme;

        public override IThreadSafeList OwnerList => MasterSlides;

        public override bool SupportsLayouts => true;

        /// <summary>
        /// The Feedback master additionally allows the NoFill effect; every other case falls
        /// through to the base rules.
        /// </summary>
        public override bool SupportsEffect(VisualEffect effect)
        {
            if (Role == "Feedback" && effect == VisualEffect.NoFill)
                return true;
            return base.SupportsEffect(effect);
        }

        /// <summary>
        /// Returns only the master's own shapes, whatever includeLayout says, because a master has
        /// no layout beneath it.
        /// </summary>
        public override IReadOnlyList<IShape> GetShapes(bool includeLayout)
        {
            return Shapes.AsReadOnly();
        }

        public override bool IsTopLevel => ReferenceEquals(this.TopLevel, this);

        public override bool CanHideBackgroundGraphics => false;
        public override ThemeColorScheme DefaultColorScheme => ThemeColorScheme.Layout;

        /// <summary>
        /// Adds the theme's version to the base version so that a change to the theme alone also
        /// changes this master's version, for example base 4 plus theme 7 gives 11.
        /// </summary>
        public override int Version
        {
            get
            {
                var version = base.Version;
                if (Theme != null)
                    version += Theme.Version;
                return version;
            }
        }

        public int LayoutCount => Layouts.Count;

        public IReadOnlyList<ILayout> GetAllLayouts()
        {
            return Layouts.AsReadOnly();
        }

        public ILayout FindLayoutByName(string name)
        {
            // The first layout whose name matches ignoring case wins; null when none matches or
            // there are no layouts.
            return GetAllLayouts().FirstOrDefault(l => string.Compare(l.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// A non-Content master first takes a stage color override, then the Content master's
        /// colors; only a Content master, or one with no Content master reachable, falls back to
        /// its own ColorOverrides, creating an empty ThemeColors on first read.
        /// </summary>
        public override IThemeColors GetColorsCore()
        {
            if (Role != "Content")
            {
                var d = this.GetStageThemeColorsOverride();
                if (d != null)
                {
                    return d;
                }
                var masterForRole = this.MasterSlides?.Theme?.GetMasterForRole("Content");
                if (masterForRole != null)
                {
                    return masterForRole.GetColorsCore();
                }
            }
            return ColorOverrides ?? (ColorOverrides = new ThemeColors());
        }

        /// <summary>
        /// Writes go to the Content master when this master has another role and one exists. Unlike
        /// the getter, this path dereferences MasterSlides and Theme without null checks. A null
        /// value is ignored on the own-colors path.
        /// </summary>
        public override void SetColorsCore(IThemeColors value)
        {
            if (Role != "Content")
            {
                var masterForRole = this.MasterSlides.Theme.GetMasterForRole("Content");
                if (masterForRole != null)
                {
                    masterForRole.SetColorsCore(value);
                    return;
                }
            }
            if (value != null)
            {
                base.SetColorsCore(value);
            }
        }

        /// <summary>
        /// Layouts take their colors from the master, so each layout is told to refresh after the
        /// master does.
        /// </summary>
        public override void PerformThemeColorsChanged()
        {
            base.PerformThemeColorsChanged();
            this.Layouts.ForEach(l => l.PerformThemeColorsChanged());
        }

        /// <summary>
        /// The getter wraps the current Model.Fonts lazily. The setter serializes the given fonts
        /// into a new XElement-based model and drops the cached wrapper, so the stored fonts are a
        /// copy and later changes to value do not reach the model.
        /// </summary>
        public IThemeFonts InternalFonts
        {
            get
            {
                return this.fonts ?? (this.fonts = new ThemeFonts(this.Model.Fonts));
            }
            set
            {
                this.Model.Fonts = new ThemeFontsModel
                {
                    InnerElement = value.CreateXElement(EmptyWriter.Empty, "Fonts")
                };
                this.fonts = null;
            }
        }

        /// <summary>
        /// Unlike GetColorsCore, the stage fonts override is checked for every role, including
        /// Content, before any delegation to the Content master.
        /// </summary>
        public override IThemeFonts GetFontsCore()
        {
            IThemeFonts d = this.GetStageThemeFontsOverride();
            if (d != null)
            {
                return d;
            }
            if (Role != "Content")
            {
                var masterForRole = this.MasterSlides?.Theme?.GetMasterForRole("Content");
                if (masterForRole != null)
                {
                    return masterForRole.GetFontsCore();
                }
            }
            return InternalFonts;
        }

        /// <summary>
        /// Setting fonts equal to the current ones does nothing. Otherwise an undo history entry is
        /// recorded before the model changes, and the fonts-changed notification follows the write.
        /// </summary>
        public override void SetFontsCore(IThemeFonts value)
        {
            if (Role != "Content")
            {
                var masterForRole = this.MasterSlides.Theme.GetMasterForRole("Content");
                if (masterForRole != null)
                {
                    masterForRole.SetFontsCore(value);
                    return;
                }
            }
            if (InternalFonts == null || !InternalFonts.Equals(value))
            {
                AddHistory(Resources.Fonts);
                InternalFonts = value;
                PerformThemeFontsChanged();
            }
        }

        /// <summary>
        /// The Content master owns the text styles. When its model had none, a fresh
        /// TextStylesModel is created and resized from the font scaler's relative size to the
        /// project size, and isNew is captured before that creation. Other roles use a stage
        /// override or the Content master's styles, and may return null if neither exists.
        /// </summary>
        public override ITextStyles GetTextStylesCore()
        {
            if (Role == "Content")
            {
                var isNew = this.Model.TextStyles == null;
                if (this.textStyles == null)
                {
                    this.textStyles = new TextStyles.TextStyles(Model.TextStyles ?? (Model.TextStyles = new Zaldaren.DataModel.Design.TextStyles.TextStylesModel()));
                    if (isNew)
                    {
                        this.textStyles.Resize(Windows.Forms.Spelling.FontScaler.FontRelativeSize.ToSize(), this.Project.Size, this.Project.UseNewFontScaling);
                    }
                }
                return this.textStyles;
            }
            return this.GetStageTextStylesOverride() ?? (MasterSlides?.Theme.GetMasterForRole("Content")?.GetTextStylesCore());
        }

        protected override ITransition DefaultTransition => TransitionCreator.Empty;
        protected override TimeSpan DefaultTransitionDuration => TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Intentionally empty: a master keeps its empty default transition, so there is nothing to
        /// reset.
        /// </summary>
        public override void ResetTransition()
        {
            
        }

        /// <summary>
        /// Yields the translatable children in order: shapes, then sub-slides when present, then
        /// layouts.
        /// </summary>
        public override IEnumerable<ITranslationNode> GetNodes()
        {
            yield return Shapes;

            if (HasSubSlides)
            {
                yield return SubSlides;
            }

            yield return Layouts;
        }

        /// <summary>
        /// Before publishing, triggers that jump to the next slide on click or on the Next button
        /// are dropped, and shape-bound triggers are also dropped when excludeShapeTriggers is set.
        /// The list is a copy, so this.Triggers itself is untouched.
        /// </summary>
        public override void PublishTriggers(IPlayerService service, bwSlide slide, bool excludeShapeTriggers)
        {
            // The publisher appends to slide.Events, so the list must exist first.
            if (slide.Events == null)
                slide.Events = new List<Bridgewater.Player.Events.bwEvent>();

            var triggers = new List<ITriggerBase>(this.Triggers.ToArray());
            triggers.RemoveAll(t =>
            {
                if (t.Data.OnStringEvent == "OnClick"
                    || t.Data.OnStringEvent == "OnNextButtonClick")
                {
                    if (t.Data.Action == Triggers.Action.jumpToSlide)
                    {
                        return t.Data.ActionSubType == ActionSubType.NextSlide;
                    }
                }

                return false;
            });
            if (excludeShapeTriggers)
            {
                triggers.RemoveAll(t => t.ReferencesShape);
            }

            TriggerPublish.PublishTriggers(service, slide.Events, slide, triggers, slide, null);
        }

        /// <summary>
        /// Only creates an empty Layout; the caller must add it to a master's layouts.
        /// </summary>
        public ILayout CreateLayoutInstance()
        {
            return new Layout();
        }

        /// <summary>
        /// Row -1 marks a master-level path, with Index as the position among masters.
        /// </summary>
        public override IndexPath IndexPath => new IndexPath(-1, Index);

        public override string ConsumerSlideName => Name;

        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            base.ReplaceAsset(replacementAssetInfo);
            // Each layout may use the replaced asset too, so the replacement is forwarded after
            // the master's own shapes.
            Layouts.ForEach(layout => layout.ReplaceAsset(replacementAssetInfo));
            
        }

        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);

            // Layouts are scanned in parallel, so the calculator receives AddAssetReference calls
            // from several threads at once.
            Parallel.ForEach(Layouts, layout => layout.AddAssetReference(calculator));
        }

        /// <summary>
        /// Only the layouts are written to the zip here; the master's own data is written
        /// elsewhere.
        /// </summary>
        public void Save(ICSharpCode.SharpZipLib.Zip.ZipFile zfile)
        {
            this.Layouts.Save(zfile);
        }

        public void SaveToXml(ICSharpCode.SharpZipLib.Zip.ZipFile zfile)
        {
            this.Layouts.SaveToXml(zfile);
        }

        /// <summary>
        /// Clones this master into masterSlides as a single undo step and returns the clone, or
        /// null when masterSlides is null. Only the collection is recorded for undo; registration
        /// is disabled for the inner steps so they do not add their own entries. The clone is
        /// marked Preserve.
        /// </summary>
        public IMasterSlide Duplicate(IMasterSlides masterSlides, bool rename = true, bool insertAtEnd = true)
        {
            if (masterSlides == null) return null;
            using (var undo = this.UndoManager.BeginUndoGrouping(Resources.InsertNewSlideMaster))
            {
                undo.Add(masterSlides);
                using (this.UndoManager.DisableUndoRegistration())
                {
                    var count = 0;
                    var newName = Resources.CustomDesign;
                    var uniqueName = newName;
                    // Picks the first free name in the sequence base, "1_" + base, "2_" + base,
                    // and so on; if the base and "1_" + base are taken, the result is "2_" + base.
                    // The name is computed even when rename is false.
                    while (masterSlides.GetMasterSlide(uniqueName) != null)
                    {
                        count++;
                        uniqueName = string.Concat(count.ToString(), "_", newName);
                    }

                    var master = (IMasterSlide) this.Clone();
                    master.Preserve = true;
                    if (rename)
                    {
                        master.Name = uniqueName;
                    }

                    // A master cloned from an older-autofit source into a theme that uses the new
                    // autofit defaults is upgraded so that it matches its new theme.
                    if (!this.UseNewAutofitDefaults && masterSlides.Theme.UseNewAutofitDefaults)
                    {
                        master.UpgradeAutofit();
                    }

                    // With insertAtEnd the clone goes right after this master's index, not at the
                    // end of the list; otherwise it goes first.
                    masterSlides.Insert(insertAtEnd ? Index + 1 : 0, master);

                    return master;
                }
            }
        }

        public override void ResetUseCounts()
        {
            base.ResetUseCounts();
            foreach (var layout in Layouts)
            {
                layout.ResetUseCounts();
            }
        }

        /// <summary>
        /// Only a visual change marks the theme dirty as well; the parameterless overload counts as
        /// non-visual.
        /// </summary>
        public override void MakeDirty(bool visualChange)
        {
            base.MakeDirty(visualChange);
            if (this.Theme != null && visualChange)
            {
                this.Theme.MakeDirty();
            }
        }

        public override void MakeDirty()
        {
            MakeDirty(false);
        }

        /// <summary>
        /// The theme thumbnails are cleared as well as the normal one. Layouts are only visited
        /// when already loaded, so clearing never forces them to load from the model.
        /// </summary>
        public override void ClearThumbnail(bool forceUpdate = false)
        {
            ClearThemeThumbnails();
            base.ClearThumbnail(forceUpdate);
            if (this.layouts != null)
            {
                foreach (var layout in Layouts)
                {
                    layout.ClearThumbnail(forceUpdate);
                }
            }
        }

        /// <summary>
        /// Counts slides across all scenes that use this master, at most once per slide. The
        /// slide's own layout counts first. A sub-slide counts only if its master is this and is
        /// not yet in the list, which starts with the slide's own master. Example: a slide on
        /// another master with two layers on this one adds 1, because after the first layer this
        /// master is in the list.
        /// </summary>
        public override int UseCount
        {
            get
            {
                var result = 0;
                if (this.Project != null)
                {
                    foreach (var scene in Project.GetAllScenes())
                    {
                        foreach (var slide in scene.Slides)
                        {
                            if (slide.Layout != null)
                            {
                                if (ReferenceEquals(slide.Layout.MasterSlide, this))
                                {
                                    result++;
                                }
                                var masterSlides = new List<IMasterSlide>();
                                masterSlides.Add(slide.Layout.MasterSlide);
                                foreach (var slideLayer in slide.SubSlides)
                                {
                                    if (slideLayer.Layout != null
                                        && ReferenceEquals(slideLayer.Layout.MasterSlide, this)
                                        && !masterSlides.Contains(slideLayer.Layout.MasterSlide))
                                    {
                                        result++;
                                        masterSlides.Add(slideLayer.Layout.MasterSlide);
                                    }
                                }
                            }
                        }
                    }
                }
                return result;
            }
        }

        public override string Tooltip
        {
            get
            {
                // Prefers the project's hint use count and falls back to UseCount when there is no
                // project; 0 and 1 get their own wording, and anything else shows the number.
                var useCount = Project != null ? Project.GetLayoutUseCount(this, UseCountReason.Hint) : this.UseCount;
                switch (useCount)
                {
                    case 0:
                        return string.Format(Resources.MasterSlideXUsedByNoSlides, Name);
                    case 1:
                        return string.Format(Resources.MasterSlideXUsedByOneSlide, Name);
                    default:
                        return string.Format(Resources.MasterSlideXUsedXSlides, Name, useCount);
                }
            }
        }

        /// <summary>
        /// A null owner leaves the cached collection as it was; the cache is only replaced when a
        /// new owner is set.
        /// </summary>
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            if (Owner != null)
            {
                this.masterslides = Owner as IMasterSlides;
            }
            base.OnOwnerChanged(e);
        }

        public IMasterSlides MasterSlides
        {
            // Setting MasterSlides goes through Owner, so OnOwnerChanged refreshes the cache.
            get { return masterslides ?? (masterslides = Owner as IMasterSlides); }
            set { Owner = value; }
        }

        public IMasterSlide TopLevel => this;

        protected override IMasterSlide GetMasterSlideCore() => this;

        /// <summary>
        /// A master has no layout of its own above it, so this is always null.
        /// </summary>
        public override IBaseLayout GetLayoutCore(IProject project)
        {
            return null;
        }

        /// <summary>
        /// Returns the first layout whose public Guid matches, or, with matchOnInternalGuid, whose
        /// InternalGuid matches; null if none does. Clone gives each copied layout a new
        /// InternalGuid, so the two keys differ for cloned layouts.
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
                if (matchOnInternalGuid)
                {
                    if (layout.InternalGuid.Equals(guid))
                        return layout;
                }
                
            }
            return null;
        }

        public ILayout GetLayoutForRole(string role)
        {
            // First layout with exactly this role (case-sensitive), or null; GetLayoutsForRole
            // returns every match, possibly an empty list.
            return Layouts.Find( layout => layout.Role == role);
        }

        public List<ILayout> GetLayoutsForRole(string role)
        {
            return Layouts.FindAll(layout => layout.Role == role);
        }

        ILayouts GetDefaultLayoutsCore()
        {
            return Layouts;
        }

        /// <summary>
        /// Falls back to the first layout when no layout is free of placeholders, and returns null
        /// only when there are no layouts at all.
        /// </summary>
        public ILayout GetDefaultBlankLayout()
        {
            var result = this.BlankLayout;
            if (result == null && Layouts.Count > 0)
                result = this.GetDefaultLayoutsCore()[0];
            return result;
        }

        /// <summary>
        /// The blank layout is the first layout that has no IPlaceholder shape; any other shapes do
        /// not matter. Null when every layout has a placeholder.
        /// </summary>
        public ILayout BlankLayout
        {
            get
            {
                var layouts = GetDefaultLayoutsCore();
                foreach (var layout in layouts)
                {
                    bool result = false;
                    foreach (var shape in layout.Shapes)
                    {
                        if (shape is IPlaceholder)
                        {
                            result = true;
                            break;
                        }
                    }
                    if (result == false)
                    {
                        return layout;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The first layout that has both a Title and a ContentBody placeholder, or null.
        /// </summary>
        public ILayout TitleAndContentLayout
        {
            get
            {
                return this.GetDefaultLayoutsCore()
                    .FirstOrDefault(layout => layout.GetPlaceholder(PlaceholderType.Title) != null && layout.GetPlaceholder(PlaceholderType.ContentBody) != null);
            }
        }

        /// <summary>
        /// PreserveChanged is raised only on a real change, after the model holds the new value.
        /// </summary>
        public bool Preserve
        {
            get { return Model.Preserve; }
            set
            {
                if (this.Preserve != value)
                {
                    Model.Preserve = value;
                    NotifyPreserveChanged();
                }
            }
        }

        public event EventHandler PreserveChanged
        {
            add
            {
                Events.AddHandler(EventPreserveChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPreserveChanged, value);
            }
        }

        internal void NotifyPreserveChanged()
        {
            OnPreserveChanged(EventArgs.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        void OnPreserveChanged(EventArgs e)
        {
            // Handlers are read from the Events list under the static key, so all subscribers
            // added through PreserveChanged are invoked.
            var handler = (EventHandler)this.Events[EventPreserveChanged];
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Background style edits alter previews and colors, so thumbnails are cleared, the theme
        /// provider gets the current colors, and a visual dirty is raised that also reaches the
        /// theme.
        /// </summary>
        public void PerformBackgroundStyleChanged()
        {
            ClearThumbnail(false);
            ThemesProvider.Current.NotifyThemeColorsChanged(Colors);
            // Mark the item dirty, but only for a visual change as defined by this method
            MakeDirty(true);
        }
        
        /// <summary>
        /// Always false when the master is not attached to a theme; otherwise the save state is
        /// taken from the master collection.
        /// </summary>
        public bool Saving => Theme != null && (IsTopLevel ? MasterSlides.Saving : TopLevel.Saving);

        public event EventHandler ThemeThumbnailChanged;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        void OnThemeThumbnailChanged(EventArgs e)
        {
            // Raised with a null sender, so handlers cannot tell from the sender which master
            // changed.
            ThemeThumbnailChanged?.Invoke(null, e);
        }

        internal void NotifyThemeThumbnailChanged()
        {
            OnThemeThumbnailChanged(EventArgs.Empty);
        }

        /// <summary>
        /// During a save, reading the properties renders any missing thumbnail, so both images are
        /// always written; outside a save they are written only if both are already cached.
        /// </summary>
        private bool ShouldSerializeThemeThumbnails()
        {
            if (this.Saving)
            {
                this.thumbnail60x44 = this.Thumbnail60x44;
                this.thumbnail28x28 = this.Thumbnail28x28;
                return true;
            }
            return this.thumbnail60x44 != null && thumbnail28x28 != null;
        }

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
            NotifyThemeThumbnailChanged();
        }

        /// <summary>
        /// Holds the last guid handed out by GuidToSerialize, which SerializationGuid exposes after
        /// a write.
        /// </summary>
        internal Guid guidtoserialize = Guid.Empty;
        public Guid SerializationGuid => this.guidtoserialize;
        /// <summary>
        /// While the theme is in Fixup, the base guid is kept; while saving, a new random guid is
        /// made on every read and remembered. With no theme, or neither state, the base guid is
        /// returned and the stored value is left as it was.
        /// </summary>
        protected override Guid GuidToSerialize
        {
            get
            {
                if (Theme != null)
                {
                    if (Theme.Fixup)
                    {
                        this.guidtoserialize = base.GuidToSerialize;
                        return this.guidtoserialize;
                    }

                    if (Saving)
                    {
                        this.guidtoserialize = Guid.NewGuid();
                        return this.guidtoserialize;
                    }
                }

                return base.GuidToSerialize;
            }
        }

        /// <summary>
        /// Layouts are serialized inline when there is no theme, or for a file-based theme outside
        /// a save; during a theme save they are left out of this path.
        /// </summary>
        private bool ShouldSerializeLayouts()
        {
            return Theme == null 
                || (Theme.Type == ThemeType.File && !Saving);
        }

        /// <summary>
        /// Layouts must be materialized from the model before cloning so that the copy gets them.
        /// </summary>
        public void BeforeClone()
        {
            LoadLayouts();
        }

        /// <summary>
        /// Does nothing once layouts exist. Otherwise the model's layouts are used when present,
        /// and the theme factory's default set for the current project file is used when the model
        /// is empty. Both go through the setter so that events get hooked.
        /// </summary>
        public void LoadLayouts()
        {
            if (this.layouts == null)
            {
                if (Model.Layouts.HasChildren)
                {
                    Layouts = new Layouts(Model.Layouts, this);
                }
                else
                {
                    Layouts = (Layouts)ThemeFactory.CreateLayouts(this.Project?.ProjectFile ?? ProjectFile.Current, this);
                }
            }
        }

        ILayouts IMasterSlide.Layouts => Layouts;

        public Layouts Layouts
        {
            get
            {
                if (this.layouts == null)
                {
                    LoadLayouts();
                }
                // The fallback builds a collection from the model if loading left it null, which
                // keeps the getter from returning null.
                return this.layouts ?? (Layouts = new Layouts(Model.Layouts, this));
            }
            // The old collection is unhooked before replacement, the model is pointed at the new
            // collection's model, and the new collection is hooked. Assigning null clears the
            // field but leaves Model.Layouts as it was.
            private set
            {
                if (this.layouts != null)
                {
                    UnregisterFromLayoutsEvents();
                }

                if (value != null)
                {
                    Model.Layouts = value.Model;
                }
                this.layouts = value;
                if (this.layouts != null)
                {
                    RegisterForLayoutsEvents();
                }
            }
        }

        public override bool HasBackgroundShapes => false;
        public override bool LayoutHasVisibleShapes => false;
        /// <summary>
        /// Master content is drawn starting at depth 30000.
        /// </summary>
        public override int StartingDepth => 30000;

        public bool UseNewAutofitDefaults => Theme?.UseNewAutofitDefaults ?? false;

        /// <summary>
        /// The guid is kept unless the master belongs to a file-based theme.
        /// </summary>
        protected override bool PreserveGuid => Theme == null || Theme.Type != ThemeType.File;

        public override IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            return null;
        }

        /// <summary>
        /// Restores the default appearance: a solid fill using the theme Background color.
        /// </summary>
        public override void Reset()
        {
            this.Appearance.FillType = FillType.Solid;
            this.Appearance.SolidFill.Color = ThemeColor.FromTheme(ThemeColorType.Background, 100000);
        }

        /// <summary>
        /// A fresh master gets a new model and the default appearance; the model constructor below
        /// skips Reset so that loaded appearance survives.
        /// </summary>
        public MasterSlide()
            : base(new MasterSlideModel())
        {
            this.Reset();
        }

        public MasterSlide(MasterSlideModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Cached wrappers are told about the model change; fonts and layouts that were never built
        /// need no update.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            this.layouts?.OnModelChanged();
            this.fonts?.OnModelChanged();
        }

        protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetModelObjectData(info, context);

            if (ShouldSerializeThemeThumbnails())
            {
                // Values are stored under the field names so that SetModelObjectData and
                // LegacySetObjectData can find them.
                info.AddValue(nameof(thumbnail60x44), this.thumbnail60x44);
                info.AddValue(nameof(thumbnail28x28), this.thumbnail28x28);
            }
        }
        
        protected override void SetModelObjectData(ModelSerializer<MasterSlideModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
        {
            base.SetModelObjectData(modelSerializer, info, context, isNew);

            // A missing entry leaves the current image in place, since only non-null results are
            // assigned.
            var large = Serialization.TryGetValue<Image>(info, nameof(thumbnail60x44), this.thumbnail60x44);
            if (large != null)
            {
                this.thumbnail60x44 = large;
            }
            var small = Serialization.TryGetValue<Image>(info, nameof(thumbnail28x28), this.thumbnail28x28);
            if (small != null)
            {
                this.thumbnail28x28 = small;
            }
        }

        /// <summary>
        /// The master's asset guids come first, then each layout's in order; duplicates are not
        /// removed.
        /// </summary>
        public override List<Guid> GetAssetGuids()
        {
            var assetGuids = base.GetAssetGuids();
            foreach (var layout in Layouts)
            {
                assetGuids.AddRange(layout.GetAssetGuids());
            }
            return assetGuids;
        }

        public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            base.UpdateAsset(oldAssetGuid, newAsset);
            foreach (var layout in Layouts)
            {
                layout.UpdateAsset(oldAssetGuid, newAsset);
            }
        }

        public override List<Guid> GetVariableGuids()
        {
            var variableGuids = base.GetVariableGuids();
            foreach (var layout in Layouts)
            {
                variableGuids.AddRange(layout.GetVariableGuids());
            }
            return variableGuids;
        }

        public override void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
            base.UpdateVariable(oldVariable, newVariable);
            foreach (var layout in Layouts)
            {
                layout.UpdateVariable(oldVariable, newVariable);
            }
        }

        public override void RenameVariable(IVariable variable, string oldName, string newName)
        {
            base.RenameVariable(variable, oldName, newName);
            foreach (var layout in Layouts)
            {
                layout.RenameVariable(variable, oldName, newName);
            }
        }

        /// <summary>
        /// Layouts are disposed and then set to null through the setter, which also unhooks the
        /// layout events; fonts and both thumbnails are released before the base cleanup.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            this.layouts?.Dispose();
            this.Layouts = null;

            this.fonts?.Dispose();
            this.fonts = null;

            this.thumbnail60x44?.Dispose();
            thumbnail60x44 = null;

            thumbnail28x28?.Dispose();
            thumbnail28x28 = null;

            base.DisposeManagedResources();
        }
        
        /// <summary>
        /// The master element and all of its layouts go into one new SlideMasterPart, which is
        /// closed when the using block ends.
        /// </summary>
        public override void WriteXDocument(IXWriter writer)
        {
            using (var subWriter = writer.AddNewPart<SlideMasterPart>(this.PartId))
            {
                subWriter.Add(CreateXElement(subWriter, null));

                this.Layouts.WriteXDocument(subWriter);
            }
        }
        
        /// <summary>
        /// Used by binary deserialization; fields are filled later via SetModelObjectData or
        /// LegacySetObjectData.
        /// </summary>
        private MasterSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Handles one legacy entry at a time and returns true once it has been consumed. Fonts and
        /// layouts from old objects are converted into XElement-based models, and their cached
        /// wrappers are dropped so they rebuild from the new model. Unknown entries return false.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            object value;

            if (Serialization.GetSimpleValue<bool>(entry, c, "preserve", Model.Preserve))
                return true;
            if ((value = Serialization.GetValue(entry, "fonts")) != null)
            {
                Model.Fonts = new ThemeFontsModel()
                {
                    InnerElement = ((IThemeFonts)value).CreateXElement(EmptyWriter.Empty, "Fonts")
                };
                this.fonts = null;
                return true;
            }
            if ((value = Serialization.GetValue(entry, "layouts")) != null)
            {
                Model.Layouts = new LayoutsModel()
                {
                    InnerElement = ((ILayouts)value).CreateXElement(EmptyWriter.Empty, "Layouts")
                };
                this.layouts = null;
                return true;
            }
            if ((value = Serialization.GetValue(entry, "thumbnail60x44")) != null)
            {
                thumbnail60x44 = (Image)value;
                return true;
            }
            if ((value = Serialization.GetValue(entry, "thumbnail28x28")) != null)
            {
                thumbnail28x28 = (Image)value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Relinks a deserialized layout collection to this master before base processing.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            if (this.layouts != null)
            {
                this.layouts.MasterSlide = this;
            }
            base.OnDeserialization(sender);
        }

        /// <summary>
        /// Layouts are loaded first so that the clone carries them, then each cloned layout gets a
        /// new InternalGuid so it does not match the source's layouts on that key.
        /// </summary>
        public override object Clone()
        {
            LoadLayouts();
            var s = (IMasterSlide)base.Clone();
            foreach (var layout in s.Layouts)
            {
                layout.InternalGuid = Guid.NewGuid();
            }
            return s;
        }

        /// <summary>
        /// Draws accent swatch i (0 to 5) along the bottom. Widths other than 28 use 6x5 blocks
        /// from (4,34) stepping 7 px, so i = 5 starts at x = 39. Width 28 uses 3x3 blocks from
        /// (2,21) stepping 4 px, so i = 5 starts at x = 22.
        /// </summary>
        private static void DrawColorBlock(Graphics g, Color c, int i, int width)
        {
            var rectangle = new Rectangle(4, 34, 6, 5);
            rectangle.Offset(i * 6 + i, 0);

            if (width == 28)
            {
                rectangle = new Rectangle(2, 21, 3, 3);
                rectangle.Offset(i * 3 + i, 0);
            }

            using (Brush brush = new SolidBrush(c))
            {
                g.FillRectangle(brush, rectangle);
            }
        }

        /// <summary>
        /// Renders a theme preview into the given image under a GDI lock and a batch operation. The
        /// background and shape thumbnails are drawn in slide units, scaled by thumbnail size over
        /// slide size. The transform is then reset so that the six accent swatches and an "Aa"
        /// sample in the major font are drawn in pixel coordinates.
        /// </summary>
        public static void DrawThemeThumbnail(Image thumbnail, ISlideBase slide)
        {
            using (GdiSafeLock.Enter())
            using (new BatchOperation(nameof(DrawThemeThumbnail), slide.Project, true))
            {
                var width = thumbnail.Width;
                var height = thumbnail.Height;
                using (var g = Graphics.FromImage(thumbnail))
                {
                    using (var bufferedGraphicsContext = new Zaldaren.Drawing.BufferedGraphicsContext())
                    {
                        // The buffered context draws through the image's device context;
                        // ReleaseHdc in finally keeps g usable even if drawing throws.
                        var hdc = g.GetHdc();
                        try
                        {
                            using (var buffered = bufferedGraphicsContext.Allocate(hdc, new Rectangle(0, 0, width, height)))
                            {
                                // Example: a 60x44 thumbnail of a 720x540 slide gives f = 60/720
                                // and f2 = 44/540, and the background rectangle 60/f by 44/f2 is
                                // the full 720x540 slide.
                                var f = (float)width / (float)slide.Size.Width;
                                var f2 = (float)height / (float)slide.Size.Height;
                                buffered.Graphics.ScaleTransform(f, f2);
                                var drawingTheme = slide.DrawingTheme;

                                var context = slide as IImageContext;
                                slide.DrawBackground(buffered.Graphics, new Rectangle(0, 0, (int)(width / f), (int)(height / f2)), context, drawingTheme, null);
                                slide.Shapes.Layers.DrawThumbnail(context, buffered.Graphics, null, drawingTheme, PaintState.NoFillOrLine, null, null);

                                buffered.Graphics.ResetTransform();
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent1, 0, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent2, 1, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent3, 2, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent4, 3, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent5, 4, width);
                                DrawColorBlock(buffered.Graphics, slide.Colors.Accent6, 5, width);
                                // 16 pt text in the top 28 px of the 60-wide preview; 12 pt in a
                                // 20 px band at (2,2) for the 28x28 preview. Aligned bottom-left
                                // without wrapping.
                                var num = 16f;
                                var r = new Rectangle(4, 0, width - 4, 28);
                                if (width == 28)
                                {
                                    num = 12f;
                                    r = new Rectangle(2, 2, width - 2, 20);
                                }

                                using (var gdiFont = Zaldaren.Drawing.Text.Fonts.CreateFont(slide.Fonts.MajorFontName, num, FontStyle.Regular, GraphicsUnit.Point, 1))
                                {
                                    using (var stringFormat = new StringFormat(StringFormat.GenericDefault))
                                    {
                                        stringFormat.LineAlignment = StringAlignment.Far;
                                        stringFormat.Alignment = StringAlignment.Near;
                                        stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                                        buffered.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                                        // A dark color scheme draws the sample in Light1, any
                                        // other scheme in Dark1, so the text contrasts with the
                                        // background.
                                        gdiFont.DrawString(buffered.Graphics, "Aa", slide.Appearance.ColorScheme == ThemeColorScheme.Dark ? slide.Colors.Light1 : slide.Colors.Dark1, r, stringFormat);
                                    }
                                }

                                // Nothing reaches the image until the buffer is rendered.
                                buffered.Render();
                            }
                        }
                        finally
                        {
                            g.ReleaseHdc(hdc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created and drawn on first read, then reused until ClearThemeThumbnails disposes it;
        /// callers must not dispose the returned image.
        /// </summary>
        public Image Thumbnail60x44 
        {
            get
            {
                int width = 60;
                int height = 44;
                if (this.thumbnail60x44 == null)
                {
                    this.thumbnail60x44 = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                    DrawThemeThumbnail(this.thumbnail60x44, this);
                }

                return this.thumbnail60x44;
            }
        }
        public Image Thumbnail28x28 
        {
            get
            {
                int width = 28;
                int height = 28;

                if (this.thumbnail28x28 == null)
                {
                    this.thumbnail28x28 = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                    DrawThemeThumbnail(this.thumbnail28x28, this);
                }
                return this.thumbnail28x28;
            }
        }

        string IThemeThumbnail.Tooltip => Name;

        /// <summary>
        /// Returns true if the master or any layout was upgraded; |= makes sure every layout is
        /// visited even after one reports true.
        /// </summary>
        public override bool UpgradeAutofit()
        {
            var upgraded = base.UpgradeAutofit();

            foreach (var layout in Layouts)
            {
                upgraded |= layout.UpgradeAutofit();
            }

            return upgraded;
        }

        public override void DowngradeAutofit()
        {
            base.DowngradeAutofit();

            foreach (var layout in Layouts)
            {
                layout.DowngradeAutofit();
            }
        }

        /// <summary>
        /// Layouts are scaled before the master, and the master is then marked dirty as a visual
        /// change.
        /// </summary>
        public override void ScaleText(float scale)
        {
            foreach (var layout in Layouts)
            {
                layout.ScaleText(scale);
            }
            base.ScaleText(scale);
            MakeDirty(true);
        }

        /// <summary>
        /// Write-only hooks that set colors and fonts directly, without undo history or change
        /// notifications.
        /// </summary>
        public IThemeColors LegacyColors
        {
            set => ColorOverrides = value;
        }

        public IThemeFonts LegacyFonts
        {
            set => InternalFonts = value;
        }

        #region Defaults

        /// <summary>
        /// Each setter records an undo history entry before writing the model; unset model values
        /// read as the defaults shown, and StopOtherSubSlides alone defaults to true.
        /// </summary>
        public override bool HideAtTimeEnd
        {
            get
            {
                return Model.HideAtEndOfTimeline ?? false;
            }

            set
            {
                AddHistory(Properties.Resources.HideLayerAtEnd);
                Model.HideAtEndOfTimeline = value;
            }
        }

        public override bool Modal
        {
            get => Model.IsModal ?? false;
            set
            {
                AddHistory(Properties.Resources.ShowThisLayerModal);
                Model.IsModal = value;
            }
        }

        public override bool PauseMainTimeline
        {
            get => Model.PauseMainTimeline ?? false;
            set
            {
                AddHistory(Properties.Resources.PauseMainTimelineOnStart);
                Model.PauseMainTimeline = value;
            }
        }

        public override SeekMode SeekMode
        {
            get => Model.SeekMode ?? default(SeekMode);
            set
            {
                AddHistory(Resources.SeekMode);
                Model.SeekMode = value;
            }
        }

        public override bool StopOtherSubSlides
        {
            get => Model.StopOtherSlideLayers ?? true;
            set
            {
                AddHistory(Properties.Resources.HideOtherLayersOnStart);
                Model.StopOtherSlideLayers = value;
            }
        }

        /// <summary>
        /// Only a real change opens an undo group. It records this master, writes the value, runs
        /// the side effects and dispatches a PresentAsChanged message; the same side-effect
        /// callback is also handed to the group.
        /// </summary>
        public override SlideLayerPresentAs PresentAs
        {
            get => Model.PresentAs ?? default(SlideLayerPresentAs);
            set
            {
                if (Model.PresentAs != value)
                {
                    using (var group = UndoManager?.BeginUndoGrouping("Present SlideMaster as value", PresentAsChangedSideAffects))
                    {
                        group?.Add(this);
                        Model.PresentAs = value;
                        this.PresentAsChangedSideAffects();
                        Messages.Dispatch(new SubSlidePropertiesMessages.PresentAsChanged(this));
                    }
                }
            }
        }

        /// <summary>
        /// The label shape is searched for by guid among the master's shapes first and then among
        /// shapes on the layout; null when it is in neither.
        /// </summary>
        public override IShape LabeledBy
        {
            get
            {
                var shape = Shapes.FirstOrDefault(shape => shape.Guid == Model.LabeledBy);
                if (shape == null)
                {
                    shape = GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == Model.LabeledBy);
                }

                return shape;
            }
            // A null value or one with an empty guid clears the label; setting the same guid again
            // records no history.
            set
            {
                if (value == null || value.Guid == Guid.Empty)
                {
                    AddHistory("Layer label to None");
                    Model.LabeledBy = Guid.Empty;
                }
                else if (Model.LabeledBy != value.Guid)
                {
                    AddHistory($"Layer label to {value.DisplayName}");
                    Model.LabeledBy = value.Guid;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup and clearing rules as LabeledBy, applied to the description
        /// reference.
        /// </summary>
        public override IShape DescribedBy
        {
            get
            {
                var shape = Shapes.FirstOrDefault(shape => shape.Guid == Model.DescribedBy);
                if (shape == null)
                {
                    shape = GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == Model.DescribedBy);
                }

                return shape;
            }
            set
            {
                if (value == null || value.Guid == Guid.Empty)
                {
                    AddHistory("Layer description to None");
                    Model.DescribedBy = Guid.Empty;
                }
                else if (Model.DescribedBy != value.Guid)
                {
                    AddHistory($"Layer description to {value.DisplayName}");
                    Model.DescribedBy = value.Guid;
                }
            }
        }

        #endregion

        #region Layouts Events

        /// <summary>
        /// Hooks collection changes and deserialization, plus GuidChanged on every current layout;
        /// the Unregister method undoes exactly this set.
        /// </summary>
        private void RegisterForLayoutsEvents()
        {
            if (layouts == null)
                return;
            layouts.Changing += Layouts_Changing;
            layouts.Deserialized += Layouts_Deserialized;
            layouts.ForEach(layout => layout.GuidChanged += Layout_GuidChanged);
        }

        private void UnregisterFromLayoutsEvents()
        {
            if (layouts == null)
                return;
            layouts.Changing -= Layouts_Changing;
            layouts.Deserialized -= Layouts_Deserialized;
            layouts.ForEach(layout => layout.GuidChanged -= Layout_GuidChanged);
        }

        /// <summary>
        /// Keeps GuidChanged subscriptions in step with membership: added layouts are hooked,
        /// removed ones are unhooked, and on Clear every current layout is unhooked.
        /// </summary>
        private void Layouts_Changing(object sender, CollectionChangeEventArgs<ILayout> args)
        {
            switch (args.Reason)
            {
                case CollectionChangeReason.ItemAdded:
                    args.Value.GuidChanged += Layout_GuidChanged;
                    break;

                case CollectionChangeReason.ItemRemoved:
                    args.Value.GuidChanged -= Layout_GuidChanged;
                    break;

                case CollectionChangeReason.Clear:
                    Layouts.ForEach(layout => layout.GuidChanged -= Layout_GuidChanged);
                    break;
            }
        }

        /// <summary>
        /// After deserialization the items may be new objects, so all handlers are removed and
        /// added again.
        /// </summary>
        private void Layouts_Deserialized(object sender, EventArgs args)
        {
            UnregisterFromLayoutsEvents();
            RegisterForLayoutsEvents();
        }

        /// <summary>
        /// A layout guid change only marks this master dirty, through InternalMakeDirty.
        /// </summary>
        private void Layout_GuidChanged(object sender, GuidChangedEventArgs args)
        {
            InternalMakeDirty();
        }

        #endregion
        
        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            return new MasterSlideModelPersistenceParticipant(this);
        }

        /// <summary>
        /// Adds text-style rules to the base persistence logic for master slide models.
        /// </summary>
        sealed class MasterSlideModelPersistenceParticipant : BaseLayout<MasterSlideModel>.BaseLayoutModelPersistenceParticipant<MasterSlideModel>
        {
            MasterSlide MasterSlide { get; }

            /// <summary>
            /// For a TextStyleModel child, once the TextStyles feature has been written or the
            /// styles are modified, persistence depends only on whether they are modified, so
            /// unmodified styles are skipped even when the feature is present. Other children use
            /// the base rule.
            /// </summary>
            public override bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant)
            {
                if (childModel is Zaldaren.DataModel.Design.TextStyles.TextStyleModel)
                {
                    if (writerParticipant.ContainsWrittenFeature(ManifestFeatures.TextStyles.FeatureName)
                        || this.MasterSlide.TextStyles.IsModified())
                    {
                        return this.MasterSlide.TextStyles.IsModified();
                    }
                }

                return base.CanPersistChildModel(model, childModel, writerParticipant);
            }

            /// <summary>
            /// When the master has a text styles model and the feature is written or the styles are
            /// modified, the TextStyles feature is declared, plus CustomTextStyles when custom
            /// styles exist.
            /// </summary>
            public override void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
                base.AddManifestFeatureNames(writerParticipant);

                if (this.MasterSlide.Model.TextStyles != null)
                {
                    if (writerParticipant.ContainsWrittenFeature(ManifestFeatures.TextStyles.FeatureName)
                        || this.MasterSlide.TextStyles.IsModified())
                    {
                        writerParticipant.AddManifestFeature(ManifestFeatures.TextStyles.FeatureName);
                        if (this.MasterSlide.TextStyles.HasCustomStyles())
                        {
                            writerParticipant.AddManifestFeature(ManifestFeatures.CustomTextStyles.FeatureName);
                        }
                    }
                }
            }
            public MasterSlideModelPersistenceParticipant(MasterSlide masterSlide) : base(masterSlide)
            {
                this.MasterSlide = masterSlide;
            }
        }
    }
}
