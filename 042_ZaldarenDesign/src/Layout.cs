/*
 * A slide layout that sits under a master slide and, for most of its properties, stores only an
 * override while reading through to the master otherwise. Nullable fields such as the hide-all,
 * hide-at-end, modal, seek mode, present-as, label and description values hold null when the
 * layout follows its master. The getters then fall back to the master's value, and the setters
 * clear the override whenever the new value equals the master's. Drawing, player shape export,
 * slide layers and triggers combine the layout's own content with the master's, while version,
 * dirty marking and index path are derived from both. The hide-all override travels through XML
 * and binary serialization under the same hideAllInheritable key.
 */
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.ProjectVisitor;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Wpf;
using ICSharpCode.SharpZipLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class Layout : BaseLayout, ILayout
        , ISerializable
        , IIssueProviders
    {

        /// <summary>
        /// Names of the course summary layouts; GetLayoutDisplayName compares a layout name against
        /// these case-insensitively to choose a localized display name.
        /// </summary>
        public const string CourseSummaryTitleLayoutName = "Summary Title";
        public const string CourseSummaryContentLayoutName = "Summary Content";
        public const string CourseSummaryCompleteLayoutName = "Course Summary Complete";

        /// <summary>
        /// Layout-level override for HideAllDuringExtendedTime, where null means no override. It is
        /// copied by the copy constructor, written as an XML attribute only for feedback masters or
        /// layouts, and kept in binary serialization.
        /// </summary>
        private bool? hideAllDuringExtendedTimeInheritable;

        protected override System.Xml.Linq.XName XName
        {
            get { return "layout"; }
        }

        public override ITheme Theme
        {
            get
            {
                // GetMasterSlideCore reads the master through Layouts, so the theme is null while
                // the layout has no owning collection.
                return MasterSlide?.Theme;
            }
        }

        public override IHistoryData OwnerList
        {
            get
            {
                // The owning layouts collection serves as the history owner list; it is null until
                // an ILayouts owner has been set.
                return this.Layouts;
            }
        }

        public override ResetMode ResetMode
        {
            get
            {
                // A stored override wins; otherwise the master's reset mode applies.
                return resetModeInheritable ?? ((IResetable)this.MasterSlide).ResetMode;
            }
            set
            {
                // History is recorded when the value differs from the last one set, or whenever no
                // override is stored, so repeated sets of a master-equal value always pass this
                // check.
                if (resetModeOld != value || resetModeInheritable == null)
                {
                    AddHistory(Properties.Resources.SlideReset);
                    resetModeOld = value;
                    // The override is kept only when it differs from the ResetMode of this.Layout;
                    // an equal value stores null so the getter follows the master again.
                    this.resetModeInheritable = value != ((IResetable)this.Layout).ResetMode ? value : (ResetMode?)null;
                    MakeDirty(false);
                }
            }
        }

        public override bool HideAllDuringExtendedTime
        {
            get
            {
                // Override first, then the base flag if it is true, else the master's flag.
                // Example: no override, base false and master true gives true.
                return hideAllDuringExtendedTimeInheritable ?? (base.HideAllDuringExtendedTime ? base.HideAllDuringExtendedTime : ((ISubSlideProperties)this.MasterSlide).HideAllDuringExtendedTime);
            }
            set
            {
                if (base.HideAllDuringExtendedTime != value || hideAllDuringExtendedTimeInheritable == null)
                {
                    AddHistory(Properties.Resources.HideObjectsOnBaseLayer);
                    // Matching the master means no override is needed. Example: master true and
                    // value true leaves base false and the override null, and the getter still
                    // reports true through the master.
                    var useInheritable = value == ((ISubSlideProperties)this.MasterSlide).HideAllDuringExtendedTime;
                    base.HideAllDuringExtendedTime = useInheritable ? false : value;
                    this.hideAllDuringExtendedTimeInheritable = useInheritable ? (bool?) null : value;

                    //invalidate undetermined shapes
                    foreach (var item in this.Shapes)
                        item.Invalidate();
                    //notify subscribers of this layout, including shapes on this layout of the change
                    this.OnHideBackgroundShapesChanged(new Zaldaren.ThreeSixty.Model.EventArgs<bool>(value));
                    // The layout is marked dirty only after its shapes are invalidated and
                    // subscribers have been told of the new value.
                    MakeDirty(true);
                }

            }
        }

        public string LayoutDisplayName
        {
            get
            {
                // Localized for built-in layout names and unchanged for custom ones.
                return GetLayoutDisplayName(this.Name);
            }
        }

        /// <summary>
        /// Maps a fixed set of built-in layout names, compared case-insensitively, to localized
        /// resource strings; any other name, null included, is returned as is. Example: "title
        /// only" yields the TitleOnly resource, while "My Layout" comes back unchanged.
        /// </summary>
        public static string GetLayoutDisplayName(string layoutName)
        {
            if (string.Equals(layoutName, "Title and Content", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.TitleAndContent;
            if (string.Equals(layoutName, "Title Only", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.TitleOnly;
            if (string.Equals(layoutName, "Question", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.Question;
            if (string.Equals(layoutName, "Content", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.Content;
            if (string.Equals(layoutName, "Question with Media", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.QuestionWithMedia;
            if (string.Equals(layoutName, "Blank", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.Blank;
            if (string.Equals(layoutName, "Correct Feedback", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.CorrectFeedback;
            if (string.Equals(layoutName, "Incorrect Feedback", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.InCorrectFeedback;
            if (string.Equals(layoutName, "Try Again Feedback", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.TryAgainFeedback;
            if (string.Equals(layoutName, "Review Feedback", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.ReviewFeedback;
            if (string.Equals(layoutName, "Thank You Feedback", StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.ThankyouFeedback;
            if (string.Equals(layoutName, CourseSummaryTitleLayoutName, StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.CourseSummaryTitleLayoutName;
            if (string.Equals(layoutName, CourseSummaryContentLayoutName, StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.CourseSummaryContentLayoutName;
            if (string.Equals(layoutName, CourseSummaryCompleteLayoutName, StringComparison.OrdinalIgnoreCase))
                return Properties.Resources.CourseSummaryCompleteLayoutName;
            return layoutName;
        }

        /// <summary>
        /// This will perform the work to transfer this data object into the player object.
        /// </summary>
        public override void PublishTriggers(IPlayerService service, bwSlide slide, bool excludeShapeTriggers)
        {
            //this will be for the parent triggers
            if (slide.Events == null)
                slide.Events = new List<bwEvent>();

            // add triggers from the base slide
            ((ISlide)this.MasterSlide)?.PublishTriggers(service, slide, excludeShapeTriggers);

            //Note this for TriggerPublish.PublishTriggers passes the same trigger 
            //collection to all that call it
            List<ITriggerBase> triggers = new List<ITriggerBase>(Triggers.ToArray());

            //Feedback slides remove JumpToNextSlide
            triggers.RemoveAll(t =>
            {
                // Drops triggers that jump to the next slide when fired by a click or the next
                // button. The filter runs on the local copy made above, so the layout's own
                // Triggers collection is left untouched.
                if ((t.Data.OnStringEvent == "OnClick" ||
                    t.Data.OnStringEvent == "OnNextButtonClick") &&
                    t.Data.Action == Design.Triggers.Action.jumpToSlide &&
                    (t.Data.ActionSubType == ActionSubType.JumpToNext))
                    return true;
                // Every other trigger is kept.
                return false;
            });

            // When shape triggers are excluded, any trigger that references a shape is also
            // removed from the same copy.
            if (excludeShapeTriggers)
                triggers.RemoveAll(t => t.ReferencesShape);


            // The master's triggers were already published into slide.Events, which was created
            // above if null, and this layout's filtered triggers are added after them.
            TriggerPublish.PublishTriggers(service, slide.Events, slide, triggers, slide);//1167205

        }

        public override ThemeColorScheme DefaultColorScheme
        {
            get
            {
                // Falls back to the base default only when there is no master or the master has no
                // color scheme.
                return MasterSlide?.ColorScheme ?? base.DefaultColorScheme;
            }
        }

        /// <summary>
        /// Indicates whether we can apply different layouts to this slide/layout
        /// </summary>
        public override bool SupportsLayouts
        {
            get
            {
                // Without a master, layouts are never supported.
                return MasterSlide != null && MasterSlide.SupportsLayouts;
            }
        }

        public override bool SupportsEffect(VisualEffect effect)
        {
            // A master slide must be present here. Layouts of a feedback master additionally allow
            // NoFill, and all other effects defer to the base.
            if (this.MasterSlide.Role == "Feedback" && effect == VisualEffect.NoFill)
                return true;
            return base.SupportsEffect(effect);
        }

        public override IThemeFonts GetFontsCore()
        {
            // The stage override takes precedence over the base fonts.
            return GetStageThemeFontsOverride() ?? base.GetFontsCore();
        }

        public override Zaldaren.Model.Text.TextStyles.ITextStyles GetTextStylesCore()
        {
            return GetStageTextStylesOverride() ?? base.GetTextStylesCore();
        }

        public override IThemeColors GetColorsCore()
        {
            // Unlike fonts and text styles, colors fall back to the colors of this.Layout, not to
            // the base implementation, so this yields null when neither exists.
            return GetStageThemeColorsOverride() ?? this.Layout?.Colors;
        }

        protected override ITransition DefaultTransition
        {
            get
            {
                // Layouts take their default transition from the master, which must be present.
                return MasterSlide.Transition;
            }
        }
        protected override TimeSpan DefaultTransitionDuration
        {
            get
            {
                // The default duration is also read from the master.
                return MasterSlide.TransitionDuration;
            }
        }

        /// <summary>
        /// This layout's own shapes come first. When includeLayout is set, the master's shapes are
        /// appended after them, with the flag passed on to the master.
        /// </summary>
        public override IReadOnlyList<IShape> GetShapes(bool includeLayout)
        {
            var result = new List<IShape>(this.Shapes.ToArray());
            if (includeLayout)
                result.AddRange(MasterSlide.GetShapes(includeLayout));
            return result;
        }

        /// <summary>
        /// Returns a new list, so callers may change it without touching Shapes.
        /// </summary>
        public override IList<IShape> GetShapes()
        {
            var result = new List<IShape>(this.Shapes.ToArray());

            //Shapes on the background won't be faded out.
            if (!HideBackgroundGraphics)
                result.AddRange(MasterSlide.GetShapes(true));

            // Master shapes are included only when background graphics are not hidden.
            return result;
        }



        /// <summary>
        /// Gets or Sets the version associated with this Layout.
        /// </summary>
        /// <value>The version associated with this Layout.</value>
        public override int Version
        {
            get
            {
                // The master's version is added, so a change to the master changes this layout's
                // version as well. Example: base 3 and master 5 gives 8.
                int version = base.Version;
                if (this.MasterSlide != null)
                    version += this.MasterSlide.Version;
                return version;
            }
        }

        public override string Tooltip
        {
            get
            {
                // Prefers the project's hint-based use count and falls back to UseCount when there
                // is no project. Zero and one get their own wording, and any other count is
                // formatted into the text.
                var count = this.Project?.GetLayoutUseCount(this, UseCountReason.Hint) ?? this.UseCount;
                switch (count)
                {
                    case 0:
                        return string.Format(Properties.Resources.LayoutXUsedByNoSlides, this.LayoutDisplayName);
                    case 1:
                        return string.Format(Properties.Resources.LayoutXUsedByOneSlide, this.LayoutDisplayName);
                    default:
                        return string.Format(Properties.Resources.LayoutXUsedXSlides, this.LayoutDisplayName, count);
                }
            }
        }


        public override void MakeDirty()
        {
            // Dirtying a layout also dirties its master, if there is one.
            base.MakeDirty();
            MasterSlide?.MakeDirty();
        }


        protected override IMasterSlide GetMasterSlideCore()
        {
            // The master is the one that owns the containing layouts collection, and it is null
            // without an owner.
            return this.Layouts?.MasterSlide;
        }
        public override IBaseLayout GetLayoutCore(IProject project)
        {
            // Resolves to the same master as GetMasterSlideCore, and the project argument is not
            // used.
            return this.Layouts?.MasterSlide;
        }
        protected override void OnOwnerChanged(Zaldaren.Collections.OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);
            // The cache is refreshed only for a non-null owner, so clearing the owner keeps the
            // old value; an owner that is not ILayouts sets the cache to null.
            if (this.Owner != null)
                this.layouts = this.Owner as ILayouts;
        }

        private ILayouts layouts;
        /// <summary>
        /// Setting this assigns Owner, and the cached field is updated from Owner in
        /// OnOwnerChanged, not in this setter.
        /// </summary>
        public ILayouts Layouts
        {
            get
            {
                return this.layouts;
            }
            set
            {
                this.Owner = value;
            }
        }

        public override bool LayoutHasVisibleShapes
        {
            // Visibility is decided entirely by the master's shapes.
            get { return MasterSlide.HasVisibleShapes; }
        }

        public override int StartingDepth
        {
            get { return 40000; }
        }


        public override string ExportBackground(ExportBackgroundEventArgs e)
        {
            // A layout that uses default appearance exports the master's background instead of its
            // own.
            if (this.Appearance.UsesDefaults)
                return MasterSlide.ExportBackgroundCore(e);
            return this.ExportBackgroundCore(e);
        }

        public override void DrawShapes(System.Drawing.Graphics g, IImageContext context, ISlideBase slide, DrawingTheme drawingTheme, BitmapPrimitive ippBitmap = null, Translation.ILanguage language = null)
        {
            // Master shapes are drawn first, behind this layout's shapes, unless either the
            // context or this layout hides background graphics. The layout passes itself as the
            // slide.
            if (!(context.HideBackgroundGraphics || this.HideBackgroundGraphics))
                ((IBaseLayout)MasterSlide).DrawShapes(g, context, this, drawingTheme, ippBitmap, language);
            base.DrawShapes(g, context, slide, drawingTheme, ippBitmap, language);
        }

        public bool ShowTitle
        {
            get
            {
                // A title counts as shown whenever this layout has a title placeholder.
                return GetPlaceholder(PlaceholderType.Title) != null;
            }
            set
            {
                // Nothing happens, and nothing is marked dirty, when the requested state already
                // holds.
                if (this.ShowTitle != value)
                {
                    if (value)
                    {
                        // Shapes is snapshotted for undo, then the master's title placeholder
                        // creates a shape on this layout. If the master has no title placeholder,
                        // nothing is added.
                        using (var undo = this.UndoManager.BeginUndoGrouping(Properties.Resources.ShowTitle))
                        {
                            undo.Add(this.Shapes);
                            MasterSlide.GetPlaceholder(PlaceholderType.Title)?.CreateShape(this);
                        }
                    }
                    else
                    {
                        // Hiding removes this layout's own title placeholder shape inside its own
                        // undo group.
                        if (GetPlaceholder(PlaceholderType.Title) is IShape shape)
                            using (this.UndoManager.BeginUndoGrouping(Properties.Resources.RemoveTitle))
                                this.Shapes.Remove(shape);
                    }
                    this.MakeDirty();
                }
            }
        }

        public override void SelectionChange(params object[] values)
        {
            base.SelectionChange(values);
            // The themes provider is notified only if the layout is selected after the change.
            if (Selected)
                ThemesProvider.Current.NotifyLayoutSelected(this);
        }

        public override IndexPath IndexPath
        {
            get
            {
                // Appends this layout's index to the master's path, or to the Empty path when
                // there is no master. Example: master path [2] and Index 3 gives [2, 3].
                return (this.MasterSlide?.IndexPath ?? Zaldaren.Model.IndexPath.Empty).IndexPathByAddingIndex(this.Index);
            }
        }

        public override string ConsumerSlideName
        {
            get
            {
                // Example: master "Main" and layout "Blank" gives "Main ˃ Blank"; without a master
                // it is just "Blank".
                return this.MasterSlide == null ? this.Name : this.MasterSlide.Name + " ˃ " + this.Name;
            }
        }

        public Layout() { }

        public Layout(Layout other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // The base constructor handles the shared state; the hide-all override declared here
            // is copied explicitly.
            this.hideAllDuringExtendedTimeInheritable = other.hideAllDuringExtendedTimeInheritable;
        }

        public Layout(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context) { }

        public override IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            // Default appearance always comes from this.Layout, whatever the requested property,
            // and is null when there is none.
            return this.Layout?.Appearance;
        }

        public override List<Zaldaren.Player.IPlayerShape> GetShapesCore(Zaldaren.Player.IPlayerService service)
        {
            // The shape count is only an initial capacity, since a shape can yield zero or several
            // player shapes.
            var result = new List<Zaldaren.Player.IPlayerShape>(this.Shapes.Count);

            //Don't add the Placeholders, since that information is not written when published.
            foreach (var shape in Shapes)
            {
                // Only top-level shapes that are not placeholders are exported.
                if (shape.Parent == null && !(shape is IPlaceholder)) //1189013
                {
                    var shapes = shape.GetPlayerShapes(service);
                    if (shapes != null && shapes.Count > 0)
                        result.AddRange(shapes);
                }
            }
            // The master's player shapes follow this layout's own, unless background graphics are
            // hidden.
            if (!(HideBackgroundGraphics))
                result.AddRange(MasterSlide.GetShapesCore(service));
            return result;
        }

        public override List<Zaldaren.Player.IPlayerSlideLayer> GetSlideLayersCore(Zaldaren.Player.IPlayerService service)
        {
            // The base layers come first, followed by the master's layers.
            var result = base.GetSlideLayersCore(service);
            result.AddRange(MasterSlide.GetSlideLayersCore(service));
            return result;
        }

        public override void WriteXDocument(IXWriter writer)
        {
            // The element is written into a new slide layout part keyed by PartId, and the part
            // writer is disposed afterwards.
            using (var w = writer.AddNewPart<Zaldaren.Document.Parts.SlideLayoutPart>(this.PartId))
                w.Add(this.CreateXElement(w));
        }

        private Layout(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override bool TranslationIncludeName
        {
            get { return false; }
        }
        protected override bool TranslationIncludeNotes
        {
            get { return false; }
        }

        protected override void InternalMakeDirty()
        {
            // VersionGuid is captured before the base changes it, so subscribers receive both the
            // old and the new guid.
            var oldGuid = VersionGuid;
            base.InternalMakeDirty();
            OnGuidChanged(new Zaldaren.Collections.GuidChangedEventArgs(oldGuid, VersionGuid));
        }

        public override bool HideAtTimeEnd
        {
            get
            {
                // A null field means the value is inherited from the master.
                return hideAtTimeEnd ?? ((ISubSlideProperties)MasterSlide).HideAtTimeEnd;
            }
            set
            {
                AddHistory(Properties.Resources.HideLayerAtEnd);
                // An equal value stores null, so the layout keeps following the master if the
                // master changes later. History is recorded on every set, even when nothing
                // changes.
                this.hideAtTimeEnd = (value == ((ISubSlideProperties)MasterSlide).HideAtTimeEnd) ? (bool?)null : value;
            }
        }

        public override bool Modal
        {
            get
            {
                return modal ?? ((ISubSlideProperties)MasterSlide).Modal;
            }
            set
            {
                AddHistory(Properties.Resources.ShowThisLayerModal);
                // Follows the same rule: a value equal to the master's clears the override.
                this.modal = (value == ((ISubSlideProperties)MasterSlide).Modal) ? (bool?)null : value;
            }
        }

        public override bool PauseMainTimeline
        {
            get
            {
                return pauseMainTimeline ?? ((ISubSlideProperties)MasterSlide).PauseMainTimeline;
            }
            set
            {
                AddHistory(Properties.Resources.PauseMainTimelineOnStart);
                this.pauseMainTimeline = (value == ((ISubSlideProperties)MasterSlide).PauseMainTimeline) ? (bool?)null : value;
            }
        }

        public override SeekMode SeekMode
        {
            get
            {
                return seekMode ?? ((ISubSlideProperties)MasterSlide).SeekMode;
            }
            set
            {
                AddHistory(Properties.Resources.SeekMode);
                // Seek mode follows the same override rule as the other sub-slide flags.
                this.seekMode = (value == ((ISubSlideProperties)MasterSlide).SeekMode) ? (SeekMode?)null : value;
            }
        }

        public override bool StopOtherSubSlides
        {
            get
            {
                return stopOtherSubSlides ?? ((ISubSlideProperties)MasterSlide).StopOtherSubSlides;
            }
            set
            {
                AddHistory(Properties.Resources.HideOtherLayersOnStart);
                this.stopOtherSubSlides = (value == ((ISubSlideProperties)MasterSlide).StopOtherSubSlides) ? (bool?)null : value;
            }
        }


        public override SlideLayerPresentAs PresentAs
        {
            get
            {
                // The master's PresentAs applies when no override is stored.
                return presentAs ?? MasterSlide.PresentAs;
            }
            set
            {
                // The check compares the raw field, so setting the master's value while no
                // override is stored still runs the block and stores null again.
                if (presentAs != value)
                {
                    // The undo group snapshots this layout and registers
                    // PresentAsChangedSideAffects, which is also run right away. If UndoManager is
                    // null, the change still applies without undo.
                    using (var undoSlideLayerPresentAs = this.UndoManager?.BeginUndoGrouping($"Present Layer as value", this.PresentAsChangedSideAffects))
                    {
                        undoSlideLayerPresentAs?.Add(this);
                        presentAs = value == MasterSlide.PresentAs ? (SlideLayerPresentAs?)null : value;
                        PresentAsChangedSideAffects();
                        // A message announces the change once the override and its side effects
                        // are in place.
                        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new SubSlidePropertiesMessages.PresentAsChanged(this));
                    }
                }
            }
        }


        public override IShape LabeledBy
        {
            get
            {
                // A null guid inherits the master's label. A stored guid, including Guid.Empty
                // used for "none", is looked up in this layout's shapes first and then in
                // GetShapesOnLayout.
                if (labeledBy == null)
                    return ((ISubSlideProperties)MasterSlide)?.LabeledBy;

                return
                    this.Shapes.FirstOrDefault(shape => shape.Guid == labeledBy) ??
                    GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == labeledBy);
            }
            set
            {
                // Null, or the master's current label, clears the override. A shape with an empty
                // guid stores Guid.Empty. Any other shape is stored only when its guid differs
                // from the current one.
                if (value == null || value == ((ISubSlideProperties)MasterSlide).LabeledBy)
                {
                    this.AddHistory("Layer label to null");
                    labeledBy = null;
                }
                else if (value.Guid == Guid.Empty)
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

        public override IShape DescribedBy
        {
            get
            {
                // Mirrors LabeledBy, using the describedBy field: null inherits from the master.
                if (describedBy == null)
                    return ((ISubSlideProperties)MasterSlide)?.DescribedBy;

                return
                    this.Shapes.FirstOrDefault(shape => shape.Guid == describedBy) ??
                    GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == describedBy);
            }
            set
            {
                // Uses the same three cases as the LabeledBy setter: clear the override, store
                // Guid.Empty for none, or store a changed guid.
                if (value == null || value == ((ISubSlideProperties)MasterSlide).DescribedBy)
                {
                    this.AddHistory("Layer description to null");
                    describedBy = null;
                }
                else if (value.Guid == Guid.Empty)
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


        public override XElement CreateXElement(IXWriter writer)
        {
            var xNode = base.CreateXElement(writer);

            // The attribute is written only for feedback masters or layouts, and only when an
            // override exists, because XElement.Add ignores null.
            if (SlideLayerHelper.IsFeedbackMasterOrLayout(this))
                xNode.Add(this.hideAllDuringExtendedTimeInheritable == null ? null : new XAttribute("hideAllInheritable", this.hideAllDuringExtendedTimeInheritable));

            return xNode;
        }

        public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The attribute is read back for any layout: if it is absent there is no override, and
            // if it is present it is parsed as a bool.
            this.hideAllDuringExtendedTimeInheritable = xelement.HasAttribute("hideAllInheritable") ? (bool?)((bool)xelement.Attribute("hideAllInheritable")) : null;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored under the same key that SetObjectData reads back, with null included when
            // there is no override.
            info.AddValue("hideAllInheritable", this.hideAllDuringExtendedTimeInheritable);
        }

        public override System.Collections.Generic.ISet<string> ManifestFeatureNames
        {
            get
            {
                var result = base.ManifestFeatureNames;
                // The feedback feature is declared only when the override is true; null or false
                // adds nothing.
                if (this.hideAllDuringExtendedTimeInheritable != null && this.hideAllDuringExtendedTimeInheritable != false)
                    result.Add(Model.ManifestFeatures.FeedbackMasterProperties.FeatureName);
                return result;
            }
        }

        protected override IEnumerable<INotifySlidePasted> ShapesToNotifyOnPasted
        {
            get
            {
                // Combines this layout's shapes with every sibling layout's, removes duplicates
                // through Union, and keeps those that take paste notifications. Layouts must be
                // set.
                return this.GetShapes()
                    .Union(this.Layouts.SelectMany(layout => layout.GetShapes()))
                    .OfType<INotifySlidePasted>();
            }
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Base entries are consumed first; then the hide-all override is read, and false means
            // the entry was not recognized.
            if (base.SetObjectData(entry, c, context))
                return true;

            if (Serialization.GetBoolean(entry, c, "hideAllInheritable", ref this.hideAllDuringExtendedTimeInheritable))
                return true;

            return false;
        }
    }
}
