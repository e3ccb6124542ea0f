/*
 * Represents one layout that belongs to a master slide, reached through the ILayouts collection
 * that owns it. Most settings are stored in the LayoutModel as nullable values: null means
 * "inherit from the master slide", and setters store null whenever the new value equals the
 * master's. Drawing, shape lists, slide layers, trigger publishing, versions and dirty marking all
 * combine this layout with its master, and the master's part always comes first or sits
 * underneath. Accessibility label and description references are stored as shape Guids and
 * resolved when read. XML and legacy serialization, along with a persistence participant, write
 * the layout's data and manifest features.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.DataModel;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Themes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Slides.Motions;
using Zaldaren.Design.Slides.Motions.Random;
using Zaldaren.Document.Parts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.DataModel.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Drawing.Theme;
using Zaldaren.Design.ErrorList;
using Zaldaren.DataModel.Design.Slides;

namespace Zaldaren.Design.DataModel.Themes
{
  [Serializable]
  public sealed class Layout : BaseLayout<LayoutModel>, ILayout
  {
    /// <summary>
    /// The master is cast to ISlideBase to reach its theme, so a layout with no master reports a
    /// null theme.
    /// </summary>
    public override ITheme Theme => (this.MasterSlide as ISlideBase)?.Theme;

    public override IThreadSafeList OwnerList => Layouts;

    public override ResetMode ResetMode
    {
      get
      {
        // A null inheritable value means the layout has no override of its own and takes the
        // master's reset mode.
        var value = Model.ResetModeInheritable;

        if (value == null)
          return this.MasterSlide.ResetMode;
        else
          return value.Value;
      }
      set
      {
        // The setter still runs when the override is currently null, even if the value matches, so
        // an explicit assignment records history and refreshes both model fields.
        if (this.Model.ResetModeOld != value 
          || this.Model.ResetModeInheritable.HasValue == false)
        {

          AddHistory(Properties.Resources.SlideReset);

          this.Model.ResetModeOld = value;
          // An override is kept only when it differs from the value reported by this.Layout;
          // otherwise it is stored as null so it inherits.
          this.Model.ResetModeInheritable
            = value != this.Layout.ResetMode
            ? (ResetMode?)value : null;

          MakeDirty(false);
        }
      }
    }


    public override bool HideAllDuringExtendedTime
    {
      get => Model.HideAllDuringExtendedTimeInheritable ?? this.MasterSlide.HideAllDuringExtendedTime;
      set
      {
        if (this.HideAllDuringExtendedTime != value 
          || this.Model.HideAllDuringExtendedTimeInheritable.HasValue == false)
        {

          this.AddHistory(Properties.Resources.HideObjectsOnBaseLayer);

          // Worked cases: master false and value true gives base true and model true; master true
          // and value false gives base false and model false; a value equal to the master's gives
          // base false and model null, which inherits.
          var isInherited = value == this.MasterSlide.HideAllDuringExtendedTime;

          base.HideAllDuringExtendedTime = !isInherited && value;
          this.Model.HideAllDuringExtendedTimeInheritable = !isInherited ? value : default(bool?);
          // Notify all shapes
          foreach (var s in this.Shapes)
            s.Invalidate();

          OnHideBackgroundShapesChanged(new Zaldaren.ThreeSixty.Model.EventArgs<bool>(value));

          this.MakeDirty(true);
        }
      }
    }

    public string LayoutDisplayName => GetLayoutDisplayName(this.Name);

    /// <summary>
    /// Maps the built-in English layout names to localized resource strings, ignoring case, so
    /// "blank" and "BLANK" both give the Blank resource. Any other name, including user-named
    /// layouts, is returned unchanged.
    /// </summary>
    public static string GetLayoutDisplayName(string layoutName)
    {
      if (String.Compare(layoutName, "Title and Content", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.TitleAndContent;

      if (String.Compare(layoutName, "Title Only", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.TitleOnly;

      if (String.Compare(layoutName, "Question", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.Question;

      if (String.Compare(layoutName, "Content", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.Content;

      if (String.Compare(layoutName, "Question with Media", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.QuestionWithMedia;

      if (String.Compare(layoutName, "Blank", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.Blank;

      if (String.Compare(layoutName, "Correct Feedback", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.CorrectFeedback;

      if (String.Compare(layoutName, "Incorrect Feedback", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.InCorrectFeedback;

      if (String.Compare(layoutName, "Try Again Feedback", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.TryAgainFeedback;

      if (String.Compare(layoutName, "Review Feedback", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.ReviewFeedback;

      if (String.Compare(layoutName, "Thank You Feedback", StringComparison.OrdinalIgnoreCase) == 0)
        return Properties.Resources.ThankyouFeedback;

      return layoutName;
    }

    public override void PublishTriggers(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlide slide, bool excludeShapeTriggers)
    {
      // The master and TriggerPublish both add to slide.Events, so the list has to exist before
      // either of them runs.
      if (slide.Events == null)
        slide.Events = new List<bwEvent>();

      // The master's triggers are published into the same slide first, so the layout's own
      // triggers follow them in the event list.
      if (this.MasterSlide != null)
        this.MasterSlide.PublishTriggers(service, slide, excludeShapeTriggers);

      // The triggers are copied into a new list so the filtering below does not change the
      // layout's own Triggers collection.
      var triggers = new List<ITriggerBase>(this.Triggers.ToArray());

      // Exclude outside go next jumpTo Slide triggers, because they are inherited
      // from Slide Master
      triggers.RemoveAll(t =>
      {
        // A trigger is removed only when all three conditions match: OnClick or OnNextButtonClick,
        // the jumpToSlide action, and the jumpToCurrentSlideNext subtype.
        if ((t.Data.OnStringEvent == "OnClick" || t.Data.OnStringEvent == "OnNextButtonClick")
          && t.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide)
        {
          return t.Data.ActionSubType == ActionSubType.jumpToCurrentSlideNext;
        }
        return false;
      });

      if (excludeShapeTriggers)
        triggers.RemoveAll(t => t.ReferencesShape);

      Zaldaren.Design.Triggers.TriggerPublish.PublishTriggers(service, slide.Events, slide, triggers, slide, null);
    }

    public override ThemeColorScheme DefaultColorScheme => this.MasterSlide?.ColorScheme ?? base.DefaultColorScheme;

    public override bool SupportsLayouts => this.MasterSlide != null && this.MasterSlide.SupportsLayouts == true;

    public override bool SupportsEffect(VisualEffect effect)
    {
      // Feedback masters allow the NoFill effect even when the base rules would not. This reads
      // MasterSlide directly, so a master is required here.
      if (MasterSlide.Role == "Feedback" 
        && effect == VisualEffect.NoFill)
        return true;

      return base.SupportsEffect(effect);
    }

    public override Zaldaren.Drawing.Theme.IThemeFonts GetFontsCore()
    {
      // If this Layout is in the Stage Theme, setup the Stage Theme fonts
      return GetStageThemeFontsOverride() 
        ?? base.GetFontsCore();
    }

    public override Zaldaren.Drawing.Theme.IThemeColors GetColorsCore()
    {
      // If this Layout is in the Stage Theme, setup the Stage Theme colors
      return GetStageThemeColorsOverride() ?? this.Layout.Colors;
    }

    public override ITextStyles GetTextStylesCore()
    {
      // If this Slide is in the Stage Theme, setup the Stage Theme styles
      var styles = GetStageTextStylesOverride();
      return styles ?? base.GetTextStylesCore();
    }

    protected override ITransition DefaultTransition => this.MasterSlide.Transition;

    protected override TimeSpan DefaultTransitionDuration => this.MasterSlide.TransitionDuration;

    public override IReadOnlyList<IShape> GetShapes(bool includeLayout)
    {
      // Shapes is copied with ToArray, so the returned list is a snapshot that later edits to the
      // layout do not affect.
      var list = new List<IShape>(this.Shapes.ToArray());

      if (includeLayout)
        list.AddRange(this.MasterSlide.GetShapes(includeLayout));

      return list;
    }

    public override IList<IShape> GetShapes()
    {
      var list = new List<IShape>(this.Shapes.ToArray());
      // The master's shapes are left out when this layout hides background graphics. When they are
      // included, they are requested with includeLayout set to true.
      if (!this.HideBackgroundGraphics)
        list.AddRange(this.MasterSlide.GetShapes(true));
      return list;
    }

    public override int Version
    {
      get
      {
        // Adding the master's version means any change to the master also changes this layout's
        // version, for example 3 + 5 = 8 becoming 3 + 6 = 9.
        var version = base.Version;

        if (this.MasterSlide != null)
          version += this.MasterSlide.Version;

        return version;
      }
    }

    public override string Tooltip
    {
      get
      {
        // The project's count, using the Hint reason, is preferred. UseCount is used only when the
        // layout is not attached to a project.
        var uses = this.Project != null ? this.Project.GetLayoutUseCount(this, UseCountReason.Hint) : UseCount;

        switch (uses)
        {
          case 0:
            return string.Format(Properties.Resources.LayoutXUsedByNoSlides, LayoutDisplayName);
          case 1:
            return string.Format(Properties.Resources.LayoutXUsedByOneSlide, LayoutDisplayName);
          default:
            // Counts of two or more use the plural resource, which takes both the display name and
            // the number.
            return string.Format(Properties.Resources.LayoutXUsedXSlides, LayoutDisplayName, uses);
        }
      }
    }

    public override void MakeDirty()
    {
      base.MakeDirty();
      // Marking the layout dirty also marks its master dirty, so anything that depends on the
      // master sees the change.
      this.MasterSlide?.MakeDirty();
    }

    protected override IMasterSlide GetMasterSlideCore()
    {
      // The master is whatever master owns the Layouts collection. A layout that is not in any
      // collection has no master.
      if (this.Layouts != null)
        return this.Layouts.MasterSlide;
      else
        return null;
    }

    public override IBaseLayout GetLayoutCore(IProject project)
    {
      return this.Layouts?.MasterSlide;
    }

    protected override void OnOwnerChanged(OwnerChangeEventArgs e)
    {
      base.OnOwnerChanged(e);
      if (this.Owner != null)
        this.layouts = this.Owner as ILayouts;
    }

    private ILayouts layouts;
    public ILayouts Layouts
    {
      // The owner is cast lazily on first access and cached in the field. Assigning the property
      // replaces the owner rather than the field.
      get => layouts ?? (layouts = this.Owner as ILayouts);
      set => this.Owner = value;
    }

    public override bool LayoutHasVisibleShapes => MasterSlide.HasVisibleShapes;

    public override int StartingDepth => 40000;

    public override string ExportBackground(ExportBackgroundEventArgs e)
    {
      // A layout that keeps its default appearance exports the master's background instead of its
      // own.
      if (this.Appearance.UsesDefaults)
      {
        return this.MasterSlide.ExportBackgroundCore(e);
      }
      else
      {
        return ExportBackgroundCore(e);
      }
    }

    public override void DrawShapes(Graphics g, IImageContext context, ISlideBase slide, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, Zaldaren.Drawing.Imaging.BitmapPrimitive ippBitmap = null, Zaldaren.Translation.ILanguage language = null)
    {
      // The master's shapes are drawn first, underneath the layout's own shapes, unless the render
      // context or this layout hides background graphics. This layout is passed as the slide, so
      // the master draws in its context.
      if (!context.HideBackgroundGraphics && !this.HideBackgroundGraphics)
      {
        this.MasterSlide.DrawShapes(g, context, this, drawingTheme, ippBitmap, language);
      }

      base.DrawShapes(g, context, slide, drawingTheme, ippBitmap, language);
    }

    public bool ShowTitle
    {
      // The title is considered shown exactly when this layout has a title placeholder.
      get => this.GetPlaceholder(PlaceholderType.Title) != null;
      set
      {
        if (this.ShowTitle != value)
        {
          if (value)
          {
            using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ShowTitle, null))
            {
              // The undo group records the Shapes collection before the new shape is added, so
              // undoing removes it again.
              group.Add(this.Shapes);
              var ph = MasterSlide.GetPlaceholder(PlaceholderType.Title);
              // The title is copied from the master's title placeholder. If the master has none,
              // no shape is added, although the layout is still marked dirty below.
              ph?.CreateShape(this);
            }
          }
          else
          {
            var shape = this.GetPlaceholder(PlaceholderType.Title) as IShape;
            if (shape != null)
            {
              using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.RemoveTitle, null))
              {
                this.Shapes.Remove(shape);
              }
            }
          }

          this.MakeDirty();
        }
      }
    }

    public override void SelectionChange(params object[] values)
    {
      base.SelectionChange(values);
      // The themes provider is told only on selection, not on deselection.
      if (Selected)
        ThemesProvider.Current.NotifyLayoutSelected(this);
    }

    public override Zaldaren.Model.IndexPath IndexPath
    {
      get
      {
        // Worked example: a master path of [2] and an Index of 3 give [2, 3]. Without a master the
        // path starts from Empty.
        var layoutIndexPath = MasterSlide?.IndexPath ?? Zaldaren.Model.IndexPath.Empty;
        return layoutIndexPath.IndexPathByAddingIndex(this.Index);
      }
    }

    public override string ConsumerSlideName
    {
      get
      {
        // Produces names such as "MasterName ˃ LayoutName" for display.
        if (this.MasterSlide != null)
          return this.MasterSlide.Name + " ˃ " + this.Name;
        else
          return this.Name;
      }
    }

    public Layout() : base(new LayoutModel())
    {
    }

    public Layout(LayoutModel model) : base(model)
    {
    }

    public override IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
    {
      return this.Layout?.Appearance;
    }

    #region Interactions

    public override List<Zaldaren.Player.IPlayerSlideLayer> GetSlideLayersCore(Zaldaren.Player.IPlayerService service)
    {
      var shapes = base.GetSlideLayersCore(service);

      // The master's slide layers are appended after the layout's own layers, in the same list
      // that the base call returned.
      shapes.AddRange(this.MasterSlide.GetSlideLayersCore(service));

      return shapes;
    }
    #endregion

    public override void WriteXDocument(Zaldaren.Runtime.Serialization.IXWriter writer)
    {
      // Each layout writes into its own SlideLayoutPart keyed by PartId. The part writer is
      // disposed once the element has been added.
      using (var layoutWriter = writer.AddNewPart<SlideLayoutPart>(this.PartId))
        layoutWriter.Add(this.CreateXElement(layoutWriter));
    }

    #region Serialization

    private Layout(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Layout names and notes are left out of translation content.
    /// </summary>
    protected override bool TranslationIncludeName => false;
    protected override bool TranslationIncludeNotes => false;

    protected override void InternalMakeDirty()
    {
      // The Guid is captured before the base call, so handlers receive both the old and the new
      // VersionGuid.
      var oldGuid = this.VersionGuid;
      base.InternalMakeDirty();
      OnGuidChanged(new GuidChangedEventArgs(oldGuid, this.VersionGuid));
    }

    #endregion

    public override bool HideAtTimeEnd
    {
      get => this.Model.HideAtEndOfTimeline ?? this.MasterSlide.HideAtTimeEnd;
      set
      {
        this.AddHistory(Properties.Resources.HideLayerAtEnd);
        // This setter, and the similar ones below, adds a history entry even when the value does
        // not change. It stores an override only when the value differs from the master's.
        this.Model.HideAtEndOfTimeline = value != this.MasterSlide.HideAtTimeEnd ? value : default(bool?);
      }
    }

    public override bool Modal
    {
      get => this.Model.IsModal ?? this.MasterSlide.Modal;
      set
      {
        this.AddHistory(Properties.Resources.ShowThisLayerModal);
        this.Model.IsModal = value != this.MasterSlide.Modal ? value : default(bool?);
      }
    }

    public override bool PauseMainTimeline
    {
      get => this.Model.PauseMainTimeline ?? this.MasterSlide.PauseMainTimeline;
      set
      {
        this.AddHistory(Properties.Resources.PauseMainTimelineOnStart);
        this.Model.PauseMainTimeline = value != this.MasterSlide.PauseMainTimeline ? value : default(bool?);
      }
    }

    public override SeekMode SeekMode
    {
      get => this.Model.SeekMode ?? this.MasterSlide.SeekMode;
      set
      {
        this.AddHistory(Properties.Resources.SeekMode);
        this.Model.SeekMode = value != this.MasterSlide.SeekMode ? value : default(SeekMode?);
      }
    }

    public override bool StopOtherSubSlides
    {
      get => this.Model.StopOtherSlideLayers ?? this.MasterSlide.StopOtherSubSlides;
      set
      {
        this.AddHistory(Properties.Resources.HideOtherLayersOnStart);
        this.Model.StopOtherSlideLayers = value != this.MasterSlide.StopOtherSubSlides ? value : default(bool?);
      }
    }

    public override SlideLayerPresentAs PresentAs
    {
      get => this.Model.PresentAs ?? this.MasterSlide.PresentAs;
      set
      {
        // The comparison is against the stored nullable value, so any assignment to an inheriting
        // layout (null) passes this check.
        if (this.Model.PresentAs != value)
        {
          // UndoManager may be null, and the null-conditional calls make that case work without an
          // undo group. The side-effect callback is also passed to the grouping.
          using (var group = this.UndoManager?.BeginUndoGrouping("Present Layer as value", this.PresentAsChangedSideAffects))
          {
            group?.Add(this);
            this.Model.PresentAs = value != this.MasterSlide.PresentAs ? value : default(SlideLayerPresentAs?);

            PresentAsChangedSideAffects();

            // Send message of changes
            Messages.Dispatch(new SubSlidePropertiesMessages.PresentAsChanged(this));
          }
        }
      }
    }

    public override IShape LabeledBy
    {
      get
      {
        // No stored Guid means the label is inherited from the master.
        if (!this.Model.LabeledBy.HasValue)
        {
          return this.MasterSlide?.LabeledBy;
        }
        else
        {
          var value = this.Shapes.FirstOrDefault(shape => shape.Guid == this.Model.LabeledBy);
          // The Guid is looked up in the layout's own shapes first, then in GetShapesOnLayout. A
          // stored Guid.Empty normally matches no shape, which yields null without inheriting.
          return value ?? this.GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == this.Model.LabeledBy);
        }
      }
      set
      {
        // Clearing the property, or choosing the master's label, removes the override so the
        // master's label is inherited again.
        if (value == null || value == this.MasterSlide.LabeledBy)
        {
          this.AddHistory("Layer label to null");
          this.Model.LabeledBy = default(Guid?);
        }
        else if (value.Guid == Guid.Empty)
        {
          this.AddHistory("Layer label to None");
          this.Model.LabeledBy = Guid.Empty;
        }
        else if (this.Model.LabeledBy != value.Guid)
        {
          this.AddHistory("Layer label to " + value.DisplayName);
          this.Model.LabeledBy = value.Guid;
        }
      }
    }

    public override IShape DescribedBy
    {
      get
      {
        // The same three-way storage as LabeledBy applies: null inherits from the master,
        // Guid.Empty means none, and any other Guid names a shape.
        if (!this.Model.DescribedBy.HasValue)
        {
          return this.MasterSlide?.DescribedBy;
        }
        else
        {
          var value = this.Shapes.FirstOrDefault(shape => shape.Guid == this.Model.DescribedBy);
          return value ?? this.GetShapesOnLayout().FirstOrDefault(shape => shape.Guid == this.Model.DescribedBy);
        }
      }
      set
      {
        if (value == null || value == this.MasterSlide.DescribedBy)
        {
          this.AddHistory("Layer description to null");
          this.Model.DescribedBy = default(Guid?);
        }
        else if (value.Guid == Guid.Empty)
        {
          this.AddHistory("Layer description to None");
          this.Model.DescribedBy = Guid.Empty;
        }
        else if (this.Model.DescribedBy != value.Guid)
        {
          this.AddHistory("Layer description to " + value.DisplayName);
          this.Model.DescribedBy = value.Guid;
        }
      }
    }


    #region Serialization

    private static class SerializationConstants
    {
      /// <summary>
      /// This key is read only by LegacySetObjectData below.
      /// </summary>
      public const string HideAllInheritable = "hideAllInheritable";
    }
    

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
      // Entries the base class recognises are handled first; only the remaining entries are
      // checked against the hideAllInheritable key.
      if (base.LegacySetObjectData(entry, c, context))
        return true;

      if (entry.GetSimpleValue<bool>(c, SerializationConstants.HideAllInheritable, 
        this.Model.HideAllDuringExtendedTimeInheritable))
        return true;

      return false;
    }

    #endregion

    protected override IEnumerable<INotifySlidePasted> ShapesToNotifyOnPasted
    {
      get
      {
        // This combines this layout's shapes (with master shapes unless hidden) and the shapes of
        // every layout in the owning collection. Union removes duplicates, and only shapes that
        // implement INotifySlidePasted are kept.
        return this.GetShapes().Union(this.Layouts.SelectMany(layout => layout.GetShapes())).OfType<INotifySlidePasted>();
      }
    }

    #region IModelParticipant

    protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
    {
      return new LayoutModelPersistenceParticipant(this);
    }

    private sealed class LayoutModelPersistenceParticipant : BaseLayoutModelPersistenceParticipant<LayoutModel>
    {
      private Layout Layout { get; }

      public override void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
      {
        base.AddManifestFeatureNames(writerParticipant);
        // The feature is added to the manifest only when the stored override is explicitly true.
        // Null or false add nothing.
        if (this.Layout.Model.HideAllDuringExtendedTimeInheritable.HasValue && this.Layout.Model.HideAllDuringExtendedTimeInheritable == true)
          writerParticipant.AddManifestFeature(ManifestFeatures.FeedbackMasterProperties.FeatureName);
      }

      public LayoutModelPersistenceParticipant(Layout layout) : base(layout)
      {
        this.Layout = layout;
      }
    }

    #endregion
  }
}
