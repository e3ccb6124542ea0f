using Zaldaren.Animations;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using Zaldaren.Design.Internal;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Drawing;
using BufferedGraphics = Zaldaren.Drawing.BufferedGraphics;
using BufferedGraphicsContext = Zaldaren.Drawing.BufferedGraphicsContext;
using Zaldaren.Enums;
using Zaldaren.ProjectVisitor;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.Design.Shapes.Controls;
using EventArgs = System.EventArgs;

namespace Zaldaren.Design;

/// <summary>
/// The slide members that the slide interfaces ask for: drawing and thumbnails, the slide as image
/// context, placeholders, transitions, triggers, clipboard data and the publishing helpers.
/// </summary>
public abstract partial class SlideBase
{
    private Size size;

    // When scrolling is allowed, grows the slide rectangle to take in the rotated bounds of shapes
    // outside it, ignoring space above the top. Each grown dimension gets 8 extra pixels.
    public Rectangle DisplayRectangle
    {
      get
      {
        Rectangle rc = ClientRectangle;
        RectangleF rcf = rc;
        if (AutoScroll)
        {
          if (HScroll || VScroll)
          {
            RectangleF frcf = rcf;
            var shapes = Shapes.AsReadOnly();
            for (int i = 0; i < shapes.Count; i++)
            {
              IShape shape = shapes[i];
              if (shape.CanScrollView)
              {
                IScrollableControl scroll = shape.GetScrollableControl(null);
                if (scroll == null)
                {
                  //Take the rotation of the shape into account.
                  RectangleF rotated = shape.Location.RotateRectangle(shape.Rotation);
                  frcf = RectangleF.Union(frcf, rotated);
                }
              }
            }

            if (frcf.Top < rcf.Top)
            {
              frcf = RectangleF.FromLTRB(rcf.Left, rcf.Top, frcf.Right, frcf.Bottom);
            }
            //Give the user 8 pixels to play with
            if (HScroll)
            {
              rcf.Width = (int)Math.Max(rcf.Width, frcf.Width);
              if (rcf.Width > rc.Width) rcf.Width += 8;
            }

            if (VScroll)
            {
              rcf.Height = (int)Math.Max(rcf.Height, frcf.Height);
              if (rcf.Height > rc.Height) rcf.Height += 8;
            }
          }
        }
        return (Rectangle.Ceiling(rcf));
      }
    }

    public virtual Point Location => Point.Empty;

    public virtual Size Size
    {
      get
      {
        // An empty stored size means the project size is used, or the workspace default when there
        // is no project.
        if (!size.IsEmpty)
        {
          return size;
        }
        return Project?.Size ?? Workspace.DefaultProjectSize;
      }
      set
      {
        if (size != value)
        {
          // Changing the size to empty raises no change, because the slide then takes the project
          // size.
          size = value;
          if (!size.IsEmpty)
          {
            NotifySizeChanged();
          }
        }
      }
    }



    public IPropertyBag AdditionalProperties => propertyBag ??= new PropertyBag();

    public IShape GetShape(Guid guid)
    {
      return Shapes.GetShape(guid);
    }

    public IShape GetShape(PlaceholderType placeHolderType)
    {
      return Shapes.GetShape(placeHolderType);
    }

    public int Id
    {
      get => id;
      set => id = value;
    }

    public string DisplayName
    {
      get
      {
        string displayName = Name;
        if (string.IsNullOrEmpty(displayName))
        {
          displayName = DefaultName;
        }
        return GetDisplayName(displayName);
      }
    }

    public virtual string SpellingContextLinkText => DisplayName;

    public virtual bool IsScorable => false;

    public string Role { get; set; }

    ISlideBase IHasRole.SlideBase => this;

    public bool NameIsEmpty => string.IsNullOrEmpty(name) || name == DefaultName;
    public virtual bool NameIsDefault { get; }

    public void SetName(string name)
    {
      this.name = name;
    }

    public virtual string Title
    {
      get
      {
        if (Shapes != null)
        {
          foreach (IShape shape in Shapes)
          {
            var tbb = shape as ITextBoxBase;
            if (tbb != null && tbb.PlaceholderType == PlaceholderType.Title && !(tbb is IPlaceholder))
            {
              return tbb.PlainText;
            }
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the shapes which are currently selected, never cached.
    /// </summary>
    /// <returns>The shapes which are currently selected.</returns>
    public virtual IReadOnlyList<IShape> SelectedShapes => Shapes == null ? new List<IShape>() : Shapes.Selected;

    /// <summary>
    /// Gets the highest shape on screen. Takes into account shape groupings.
    /// </summary>
    /// <returns>The highest shape on screen.</returns>
    public IShape HighestSelectedShape
    {
      get
      {
        return SelectedShapes.OrderBy(shape =>
            shape.HasParent ? shape.TopLevelParent.Index : shape.Index).LastOrDefault();
      }
    }

    // Motion paths are left out. Adding goes into the group that owns the target, and stops if any
    // shape cannot be grouped. When placed next to a grouped shape, the order is reversed so
    // repeated inserts at Index+1 keep the original z-order.
    public void AddShapesToGroup(IList<IShape> shapesToAdd, IShape groupOrGroupedShape)
    {
      shapesToAdd = shapesToAdd.Where(shape => !(shape is IMotionPath)).ToList();
      if (groupOrGroupedShape is IGroup) groupOrGroupedShape = groupOrGroupedShape.Parent;

      if (groupOrGroupedShape == null ||
          shapesToAdd.Any() == false ||
          (!(groupOrGroupedShape is IGroup) && !groupOrGroupedShape.IsGrouped) ||
          shapesToAdd.All(shape => shape.CanGroup) == false)
      {
        return;
      }

      IShape group = groupOrGroupedShape.IsGrouped ? groupOrGroupedShape.Parent : groupOrGroupedShape;

      using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.GroupObjectsTransactionName))
      {
        shapesToAdd.ForEach(shape => undoGroup.Add(shape));
        undoGroup.Add(group);
        undoGroup.Add(Shapes);

        if (groupOrGroupedShape.IsGrouped)
        {
          // Reverse the order of the added shapes for iterating order - This ensures the ZOrder is
          // preserved when multiple items are added.
          shapesToAdd = shapesToAdd.Reverse().ToList();
        }

        // Shapes whose parent is also being added stay with that parent.
        foreach (var shape in shapesToAdd.Where(shapeToAdd => !shapesToAdd.Contains(shapeToAdd.Parent)))
        {
          shape.Parent = group;
          shape.Index = groupOrGroupedShape.IsGrouped ? groupOrGroupedShape.Index + 1 : groupOrGroupedShape.Children.Count - 1;
        }

        // Every ancestor group is expanded in the timeline so the added shapes can be seen.
        while (group != null)
        {
          group.TimeLayerContext.Time.ChildrenCollapsed = false;
          group = group.Parent;
        }
      }
    }

    public virtual bool CanCopy(IShape shape)
    {
      return shape.CanCopy;
    }

    public virtual bool CanDelete(IShape shape)
    {
      return shape.CanDelete;
    }

    public virtual bool CanDelete()
    {
      return true;
    }

    public virtual bool CanCut(IShape shape)
    {
      return shape.CanCut;
    }

    public virtual bool CanPaste(Image image)
    {
      return true;
    }

    public virtual bool CanPasteText()
    {
      return true;
    }

    public bool ShapePasting => shapePasting > 0;

    // Trigger updates are suspended only on the outermost paste, so shape references are not
    // remapped before pasted shapes are renamed. The matching outermost EndShapePaste resumes
    // them.
    public void BeginShapePaste()
    {
      if (shapePasting == 0 && ProjectFile.Current != null)
      {
        // Suspend trigger updates while pasting shapes so shape references
        // are not lost before renamed.
        ProjectFile.Current.SuspendTriggerUpdates();
      }

      shapePasting++;
    }

    public void EndShapePaste()
    {
      shapePasting--;
      if (shapePasting == 0 && ProjectFile.Current != null)
      {
        ProjectFile.Current.ResumeTriggerUpdates();
      }
    }

    public virtual bool CanPaste(IReadOnlyList<IShape> shapes)
    {
      return true;
    }

    public virtual void OnPasted(ThreeSixty.Model.EventArgs<bool> e)
    {
      // Notify the shapes that the slide has been pasted, so they can
      // raise events.
      foreach (INotifySlidePasted shape in ShapesToNotifyOnPasted)
      {
        shape.OnSlidePasted(e.Value);
      }
    }

    public void BeginShapeDelete()
    {
      shapeDeleting++;
    }

    public void EndShapeDelete()
    {
      shapeDeleting--;
    }

    /// <summary>
    /// Gets the placeholder with matching guid, or null if none is found.
    /// </summary>
    /// <param name="placeHolderGuid">The placeholder guid to search for.</param>
    /// <returns>The placeholder, or null.</returns>
    public IPlaceholder GetPlaceholder(Guid placeHolderGuid)
    {
      return Shapes.GetPlaceholder(placeHolderGuid);
    }

    /// <summary>
    /// Gets the placeholder in order.
    /// </summary>
    /// <param name="placeHolder">The initial placeholder.</param>
    /// <returns></returns>
    public IPlaceholder GetPlaceholder(IPlaceholder placeHolder)
    {
      return Shapes.GetPlaceholder(placeHolder);
    }

    public IPlaceholder GetPlaceholder(PlaceholderType placeHolderType)
    {
      return Shapes.GetPlaceholder(placeHolderType, null);
    }

    public IPlaceholder GetPlaceholderLegacy(PlaceholderType placeHolderType)
    {
      return Shapes.GetPlaceholderLegacy(placeHolderType, null);
    }

    public IPlaceholder GetPlaceholder(PlaceholderType placeHolderType, string placeHolderSubType)
    {
      return Shapes.GetPlaceholder(placeHolderType, placeHolderSubType);
    }

    public List<IPlaceholder> GetPlaceholders(PlaceholderType placeHolderType)
    {
      return Shapes.GetPlaceholders(placeHolderType, null);
    }

    public List<IPlaceholder> GetPlaceholders(PlaceholderType placeHolderType, string placeHolderSubType)
    {
      return Shapes.GetPlaceholders(placeHolderType, placeHolderSubType);
    }


    public virtual string GetVariablePropertyPath(Guid guid)
    {
      return string.Empty;
    }

    public virtual List<Guid> SpecialVariableGuids()
    {
      return null;
    }

    List<Guid> ITrigger.SpecialVariableGuids()
    {
      return SpecialVariableGuids();
    }

    public virtual ITriggerBase FindTriggerByAction(Design.Triggers.Action actionName, Guid targetGuid)
    {
      var trigger = Triggers.FindTriggerByAction(actionName, targetGuid);
      if (trigger == null)
      {
        foreach (IShape shape in Shapes)
        {
          trigger = shape.FindTriggerByAction(actionName, targetGuid);
          if (trigger != null) break;
        }
      }

      return trigger;
    }

    // A slide trigger change tells every shape, because shapes may depend on slide triggers.
    void ITrigger.Change(bool value)
    {
      Shapes.ForEach((shape) => shape.OnSlideTriggersChanged(System.EventArgs.Empty));
      NotifyChanged();
    }

    void ITrigger.AddHistory(string name)
    {
      using (IUndoGroup ug = UndoManager.BeginUndoGrouping(name))
      {
        ug.Add(this);
      }
    }

    public List<TriggerEvent> GetCustomEvents()
    {
      return null;
    }

    public virtual bool UseDefaultTriggerEvent => false;

    public virtual string DefaultTriggerEvent => "OnStart";

    // This lists which trigger events a slide supports. Any id not listed, including click events,
    // is unsupported. The comparison ignores case.
    public bool SupportsEvent(string eventId)
    {
      if (string.Compare(eventId, "OnKeyPress", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnClickFailure", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnStart", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnEnd", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnNextButtonClick", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnStateChange", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnDrop", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnIntersect", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnStopIntersect", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase) == 0) return true;
      if (string.Compare(eventId, "OnLostFocus", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnHover", StringComparison.OrdinalIgnoreCase) == 0) return false;
      if (string.Compare(eventId, "OnTimelineEvent", StringComparison.OrdinalIgnoreCase) == 0) return true;
      return false;
    }

    List<IShape> ITrigger.GetAvailableShapes()
    {
      return GetAvailableShapes();
    }

    bool ITrigger.Edit()
    {
      return false;
    }

    List<TriggerAction> ITrigger.SupportedActions()
    {
      return GetSupportedActions();
    }

    bool ITrigger.Pause => false;
    bool ITrigger.ImmediateAction => false;

    void ITrigger.HighlightShape(IShape shape)
    {
      OnShapeHighlighted(new ShapeEventArgs(shape));
    }

    void ITrigger.HighlightShapes(IEnumerable<IShape> highlightShapes)
    {
      OnShapeHighlighted(new ShapeEventArgs(highlightShapes.ToList()));
    }

    bool ITrigger.AssignsValueToVariable => false;

    // Only top-level shapes get z-orders, numbered 0, 1, 2 and so on in collection order. Children
    // keep their own order.
    public void UpdateChildZOrder()
    {
      int z = 0;
      for (int i = 0; i < Shapes.Count; i++)
      {
        IShape shape = Shapes[i];
        if (shape.Parent == null)
        {
          shape.ZOrder = z;
          z++;
        }
      }
    }

    // When only objects at the playhead are shown, state shapes, end points and motion paths are
    // resolved to the shape they belong to. That shape's visible window is then checked against
    // the current or scrubbing time, inclusive at both ends.
    public virtual bool GetShapeVisible(IShape shape)
    {
      if (OnlyShowObjectsAtPlayhead)
      {
        //Get the actual shape instead of the state shape - e.g. Vector State Shape

        var refShape = (shape.Slide as IShapeState)?.Shape ?? shape;

        if (refShape is IEndPoint ep) refShape = ep.MotionPath;
        if (refShape is IMotionPath mp) refShape = mp.Shape;

        if (refShape == null) return false;

        int refShapeStartTime = refShape.AlwaysShow
            ? 0
            : refShape.ShowInTimeline ? refShape.StartTime : refShape.GetActualStartTime();

        int refShapeEndTime = GetShapeEndTime(refShape);

        int curTime = GetCurrentTimeForOnlyShowObjectsAtPlayhead();

        return curTime >= refShapeStartTime && curTime <= refShapeEndTime;
      }
      return true;
    }

    public virtual int GetCurrentTimeForOnlyShowObjectsAtPlayhead()
    {
      return ProjectFile.TimelineService.InScrubbing ? ProjectFile.TimelineService.CurrentTime : CurrentTime;
    }

    public virtual int GetShapeEndTime(IShape shape)
    {
      return shape.ShowUntilEnd && shape.ShowInTimeline ? shape.Slide.TotalDuration : (!shape.ShowInTimeline ? shape.GetActualEndTime() : shape.EndTime);
    }


    public override void MakeDirty()
    {
      MakeDirty(false);
    }

    public virtual void MakeDirty(bool visualChange)
    {
      if (visualChange)
      {
        InternalMakeDirty();
      }
    }

    public void MakeBackgroundDirty()
    {
      BackgroundVersion++;
    }


    public virtual string GetDefaultPlaceholderText(PlaceholderType placeHolderType)
    {
      return Placeholder.GetDefaultText(this, placeHolderType);
    }

    /// <summary>
    /// Gets the child from the project containing the slide that has the GUID value provided
    /// </summary>
    /// <param name="guid">guid for child</param>
    /// <returns>Returns the object that has the guid, otherwise null (Can be a scene, slide or shape)</returns>
    protected ICollectionItem GetChild(Guid guid)
    {
      if (guid == Guid.Empty)
      {
        return null;
      }

      foreach (IScene scene in Project.GetAllScenes())
      {
        Guid sguid = scene.Guid;
        if (sguid.Equals(guid))
        {
          return scene;
        }

        foreach (ISlideBase slide in scene.Slides)
        {
          sguid = slide.Guid;
          if (sguid.Equals(guid))
          {
            return slide;
          }

          foreach (IShape shape in slide.Shapes)
          {
            sguid = shape.Guid;
            if (sguid.Equals(guid))
            {
              return shape;
            }
          }
        }
      }

      return null;
    }


    public void SelectAll(ulong reason)
    {
      using (BeginUpdate())
      {
        Shapes.SelectAll(reason);
      }
    }

    // Non-media shapes start at the playhead, clamped so at least one second remains on the slide.
    // For example, a 5000 ms slide with the playhead at 4800 starts the shape at 4000, and the
    // result is never below 0. Media starts at the playhead and does not run to the end.
    public virtual void InitializeShapeTiming(IShape shape)
    {
      if (ShapePasting) return;

      int h = 0;
      if (shape.Slide == ProjectFile.TimelineService.TimeManager)
      {
        h = ProjectFile.TimelineService.CurrentTime;
      }

      int ms = h;

      if (shape is Zaldaren.Design.Shapes.Controls.IVideoShape || shape is ISound)
      {
        shape.StartTime = ms;
        shape.ShowUntilEnd = false;
      }
      else
      {
        //Adjust start time when the shape extends beyond the slide duration
        if (h > TotalDuration - 1000)
        {
          ms = TotalDuration - 1000;
          ms = Math.Max(0, ms);
        }
        shape.StartTime = ms;
        shape.ShowUntilEnd = true;
      }
    }

    public virtual bool IsDragItem(IShape shape) { return false; }

    public virtual bool IsDropTarget(IShape shape) { return false; }

    public virtual bool IsClickableShape(IShape shape) { return false; }

    public virtual bool IsVectorShape(IShape shape, bool defaultIsVector) { return defaultIsVector; }

    public virtual bool CanResetBackground => true;

    protected virtual string ExportBackground(IPlayerService service, DrawingTheme drawingTheme)
    {
      var eventArgs = new ExportBackgroundEventArgs(service, service.ContentFolder, service.ImageContext,
          service.Scrubbing, service.Previewing, false, LosslessBackground, drawingTheme);
      return ExportBackground(eventArgs);
    }

    // Renders the full slide background at slide size in premultiplied ARGB. The publisher caches
    // the result by VersionKey and writes it to the output folder.
    public string ExportBackgroundCore(ExportBackgroundEventArgs e)
    {
      SlideBackgroundImagePublisher publisher = new SlideBackgroundImagePublisher(Configuration.Instances.FileSystem);
      return publisher.Publish(e, () =>
      {
        var bounds = Rectangle.Round(new RectangleF(0, 0, Size.Width, Size.Height));
        var rt = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppPArgb);
        using Graphics g = Graphics.FromImage(rt);
        DrawPublishBackground(g, e, bounds, e.ImageContext, true);
        return rt;
      }, VersionKey, Project.PlayerCache, ((IProjectBase)Project).TempDirectory,
      Size, GetImageConverter(), e.Service.PublishSettings);
    }

    // Draws the background for the published image, with the export's theme; a scrub export keeps
    // the player background behind it.
    public virtual void DrawPublishBackground(Graphics g, ExportBackgroundEventArgs e, RectangleF clipRect, IImageContext context, bool hideBackgroundGraphics)
    {
      DrawBackground(g, clipRect, context, e.DrawingTheme, hideBackgroundGraphics, e.Scrubbing);
    }

    public virtual void DrawBackground(Graphics g, RectangleF clipRect, IImageContext context, DrawingTheme drawingTheme, BitmapPrimitive ippBitmap = null, ILanguage language = null)
    {
      DrawBackground(g, clipRect, context, drawingTheme, context.HideBackgroundGraphics || HideBackgroundGraphics, false, ippBitmap, language);
    }

    // Paints in three steps: the player backdrop, then the slide fill scaled from slide size to
    // clipRect, then the layout graphics. The ExportingBackground paint state is set for the whole
    // call and is always cleared again.
    public virtual void DrawBackground(Graphics g, RectangleF clipRect, IImageContext context,
      DrawingTheme drawingTheme, bool hideBackgroundGraphics, bool scrubbing, BitmapPrimitive ippBitmap = null, ILanguage language = null)
    {
      IAppearance appearance = Appearance;
      if (appearance != null)
      {
        context.SetPaintState(PaintState.ExportingBackground, true);

        try
        {
          //1. Paint the player background (graph paper)
          ClearBackground(g, clipRect, ShouldPaintPlayerBackground(context, scrubbing) && HasTransparentPublishedBackground());

          //2. Paint the slide background
          GraphicsState state = g.Save();
          try
          {
            Size thumbSize = Size;
            // Fill coordinates are in slide units. For a 720-wide slide drawn into 300 pixels, the
            // scale is 300/720, about 0.417.
            g.ScaleTransform(clipRect.Width / thumbSize.Width, clipRect.Height / thumbSize.Height);
            using (Matrix m = g.Transform)
            using (var eventArgs = new PaintLayerEventArgs(this, g, clipRect, clipRect, 0, (PaintState)8192, DrawHandleState.Never, "", null, ippBitmap, drawingTheme) { PaintTransform = m })
            {
              appearance.Paint(eventArgs, g, new Rectangle(0, 0, thumbSize.Width, thumbSize.Height), AppearanceDrawState.All, m);
            }
          }
          finally
          {
            g.Restore(state);
          }

          //3. Paint the layout background graphics, if necessary
          if (!hideBackgroundGraphics)
          {
            // When the slide is its own layout, it is a master. Its own background graphics then
            // come from its master slide, and only if they are not hidden and hiding is supported.
            if (Layout == this)
            {
              //special condition for MasterSlides
              if (!HideBackgroundGraphics && CanHideBackgroundGraphics)
              {
                MasterSlide.DrawShapes(g, context, this, drawingTheme, ippBitmap);
              }
            }
            else if (!HideBackgroundGraphics)
            {
              Layout?.DrawShapes(g, context, this, drawingTheme, ippBitmap);
            }
          }
        }
        finally
        {
          context.SetPaintState(PaintState.ExportingBackground, false);
        }
      }
    }

    // A slide still on default appearance publishes its layout's background, using the layout's
    // color scheme, so every slide sharing that layout reuses one image.
    public virtual string ExportBackground(ExportBackgroundEventArgs e)
    {
      if (Appearance.UsesDefaults && Layout != null)
      {
        e.DrawingTheme = e.DrawingTheme.UpdateColorScheme(Layout.ColorScheme);
        return Layout.ExportBackground(e);
      }
      return ExportBackgroundCore(e);
    }

    /// <summary>
    /// Gets or sets the slide reset mode.
    /// </summary>
    /// <value>The reset mode.</value>
    public virtual ResetMode ResetMode
    {
      get => resetModeOld;
      set
      {
        if (resetModeOld != value)
        {
          AddHistory(Design.Properties.Resources.SlideReset);
          resetModeOld = value;
          MakeDirty(false);
        }
      }
    }

    public virtual bool ShouldResumeShape(IShape shape)
    {
      if (ResetMode == ResetMode.No) return true;

      if (shape.IsPartOfState && !shape.IsDefaultShape)
      {
        if (shape.Slide is IShapeState ss) return ss.Shape.Slide.ShouldResumeShape(ss.Shape);
      }

      IShapeStates states = shape.States;
      if (states == null)
      {
        return false;
      }

      if (states.ShouldResume())
      {
        return true;
      }

      return false;
    }



    public virtual void AssignAccessibility(IAccessibleShape shape, bwIAccessibility accObj)
    {
    }

    /// <summary>
    /// Override to specify when a sub-animation should show
    /// </summary>
    /// <param name="stageObj"></param>
    /// <returns>True if it's OK to show the sub-animation</returns>
    public virtual bool ShouldShowShapeConditionally(IShape shape, bwStageObject stageObj)
    {
      return false;
    }

    public virtual bool ShapeSupportsFirstLevelAnimation(IShape shape)
    {
      return true;
    }

    public bool IsDefaultTransition => transition == null;

    public ITransition Transition
    {
      get
      {
        return transition ?? DefaultTransition;
      }
      set
      {
        if (transition != value)
        {
          AddHistory(Design.Properties.Resources.Transition);
          transition = value;
          NotifyTransitionChanged();
          Project?.NotifySlideTransitionChanged(this);
        }
      }
    }

    public void ResetTransitionDuration()
    {
      transitionDuration = null;
    }

    public TimeSpan TransitionDuration
    {
      get
      {
        return transitionDuration ?? DefaultTransitionDuration;
      }
      set
      {
        if (transitionDuration != value)
        {
          AddHistory(Design.Properties.Resources.Transition);
          transitionDuration = value;
          Project?.NotifySlideTransitionChanged(this);
        }
      }
    }

    public event EventHandler TransitionChanged
    {
      add => Events.AddHandler(EventTransitionChanged, value);
      remove => Events.RemoveHandler(EventTransitionChanged, value);
    }

    public virtual void ResetTransition()
    {
      Transition = null;
      ResetTransitionDuration();
    }


    IThumbnailFactory ITimeManager.GetThumbnail()
    {
      return null;
    }

    public virtual void ResetGuids(ISlideBase slide)
    {
      for (int i = 0; i < slide.Shapes.Count; i++)
      {
        var shape = slide.Shapes[i];
        Guid oldGuid = shape.Guid;
        var newGuid = Guid.NewGuid();

        shape.Guid = newGuid;
        shape.ResetGuids(shape);

        slide.UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
      }
    }




    ITrigger ITriggerProvider.Owner => this;

    string ITriggerProvider.TriggerGroupName(ITriggerBase trigger)
    {
      return string.Empty;
    }

    void ITriggerProvider.NotifyTriggerChange()
    {
      NotifyTriggerChanged(null);
    }

    List<IShape> ITriggerProvider.GetAvailableShapes()
    {
      return GetAvailableShapes();
    }

    public virtual List<TriggerAction> GetSupportedActions()
    {
      var items = new List<TriggerAction>();
      foreach (var item in TriggerActions.Items)
      {
        if (item.Action != Design.Triggers.Action.noAction) items.Add(item);
      }
      return items;
    }

    public virtual List<TriggerEvent> GetSupportedEvents()
    {
      return TriggerEvents.Events;
    }

    public List<IShape> GetAvailableShapes()
    {
      var list = new List<IShape>();

      foreach (var shape in Shapes)
      {
        list.Add(shape);
      }

      return list;
    }

    bool ITriggerProvider.CanHaveTriggers => true;



    protected SlideBase(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }


    // Choice objects are grouped into a shuffle group; tag is cleared first, so each choice always
    // gets its own new group.
    void IPlayerContainer.AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
    {
      object tag = stageObj.Tag;
      if (tag is IChoice)
      {
        tag = null;
        bwShuffleGroup group = tag == null ? null : slideObj.Objects.GetGroupObject(tag);
        if (group == null)
        {
          group = new bwShuffleGroup { Tag = tag };
          slideObj.AddObject(group);
        }
        group.AddObject(stageObj);
      }
      else
      {
        slideObj.AddObject(stageObj);
      }
    }

    public bwStageObject GetChild(bwSlideBase slideObj, object tag)
    {
      return slideObj.Objects.GetChild(tag);
    }


    public virtual void AddBlocksToSpellCheck(Windows.Forms.Spelling.BlockCollection blocks)
    {
      foreach (var shape in Shapes)
      {
        shape.AddBlocksToSpellCheck(blocks);
      }
    }

    Windows.Forms.Spelling.BlockCollection Windows.Forms.Spelling.IDocument.Blocks
    {
      get
      {
        var bc = new Windows.Forms.Spelling.BlockCollection();
        AddBlocksToSpellCheck(bc);
        return bc;
      }
    }




    string IPlayerSlideBase.Id => UniqueKey;



    public virtual void AssignTabOrderForPublish()
    {
    }



    public virtual void OnWrite(IPlayerService service, bwSlideBase slideBase) { }


    public virtual void AddResizeableObjects(IResizeableService service)
    {
      foreach (IShape shape in Shapes)
      {
        ((IResizeableProvider)shape).AddResizeableObjects(service);
      }
    }


    IUndoManager IAppearanceCallback.UndoManager => Owner != null ? UndoManager : null;
    ISlideBase IAppearanceCallback.Slide => this;

    public virtual IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
    {
      return Layout?.Appearance;
    }

    IAppearance IAppearanceCallback.SlideAppearance => this.Appearance;

    System.Drawing.Size IAppearanceCallback.SlideSize => Size;

    public virtual bool SupportsEffect(VisualEffect effect)
    {
      return (effect & VisualEffect.Fill) != 0 && effect != VisualEffect.NoFill;
    }

    PenAlignment IAppearanceCallback.PenAlignment => PenAlignment.Center;

    bool IAppearanceCallback.IsShapeStateAppearance => false;

    CapType IAppearanceCallback.GetCapType(CapType capType)
    {
      return capType;
    }

    public void OnAppearanceChanging(AppearanceChangeEventArgs e)
    {
    }

    // Background change handling is posted to the UI thread, because appearance changes can come
    // from other threads.
    public void OnAppearanceChanged(AppearanceChangeEventArgs e)
    {
      this.BeginInvokeOnUiThread(NotifyAppearanceChanged);
    }

    /// <summary>
    /// Queues the action to run on the UI thread, after the current work there.
    /// </summary>
    private void BeginInvokeOnUiThread(System.Action action)
    {
      ThreadHelper.JoinableTaskFactory.RunAsync(async () =>
      {
        await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync(alwaysYield: true);
        action();
      });
    }



    string ISupportsSearching.SearchString
    {
      get
      {
        IEnumerable<string> AddShapes(ISlideBase slideBase)
        {
          return slideBase.Shapes
              .SelectMany(shape => GetStateShapes(shape).Append(shape))
              .OfType<ISupportsSearching>()
              .Select(searching => searching.SearchString);
        }

        var searchString = Enumerable.Empty<string>();
        if (this is ISlide slide)
        {
          searchString = searchString.Concat(slide.SubSlides.SelectMany(AddShapes));
        }
        searchString = searchString.Concat(AddShapes(this));

        return PlayerSearchStringCleaner.Clean(string.Join(" ", searchString));
      }
    }



    Matrix IImageContext.Matrix => null;

    Graphics IImageContext.CreateGraphics()
    {
      return null;
    }


    public void InlineEdit(EditEventArgs e)
    {
    }

    void IImageContext.NotifyEvent(string eventName, object extraInfo)
    {
    }

    public SizeF StageSize => Size;

    public RectangleF ViewPort => new RectangleF(0, 0, Size.Width, Size.Height);

    // This is the thumbnail width divided by the slide width. Any failure, such as an empty size,
    // gives 1.
    public virtual float Scale
    {
      get
      {
        IThumbnail img = ThumbnailProvider;
        if (img != null)
        {
          try
          {
            return img.Width / Size.Width;
          }
          catch
          {
            return 1;
          }
        }
        return 1;
      }
    }

    public Point ScrollPosition => new Point(0, 0);

    public System.Windows.Forms.Cursor Cursor { get => System.Windows.Forms.Cursors.Default; set { } }

    HoverState IImageContext.Hover => HoverState.None;

    bool IImageContext.ShowSnapGuides => false;

    IList<IGuide> IImageContext.VerticalGuides => null;

    IList<IGuide> IImageContext.HorizontalGuides => null;

    bool IImageContext.ShowSmartGuides => false;

    bool IImageContext.SnapToGrid => false;

    bool IImageContext.SnapToObjects => false;

    SizeF IImageContext.GridSpacing => SizeF.Empty;

    public IThemeColors ThemeColorsOverride => null;

    public IThemeFonts ThemeFontsOverride => null;

    public ITextStyles TextStylesOverride => null;

    void IImageContext.AddDragRects(IList<DragRectangle> dragRects)
    {
    }

    void IImageContext.Invalidate(Rectangle rc)
    {
    }

    void IImageContext.Invalidate(Region rgn)
    {
    }

    public void Resize()
    {
      Resize(Size, Size);
    }

    // Each shape's user placeholder location is saved before resizing and put back afterwards, so
    // the resize does not change the position the user set.
    public virtual void Resize(Size oldSize, Size newSize)
    {
      if (oldSize != newSize)
      {
        foreach (var shape in Shapes)
        {
          var ph = shape.UserPlaceholderLocation;
          shape.Resize(oldSize, newSize);
          shape.UserPlaceholderLocation = ph;
        }

        ResizeBackground();
      }
    }

    /// <summary>
    /// After a resize the background is drawn anew at the new size, so its cached image and the
    /// thumbnail are stale.
    /// </summary>
    private void ResizeBackground()
    {
      MakeBackgroundDirty();
      ClearThumbnail();
    }

    public void Invalidate()
    {
      NotifyInvalidated();
    }

    /// <summary>
    /// Occurs when the component is invalidated and needs to be redraw.
    /// </summary>
    public event EventHandler Invalidated;

    void IImageContext.SelectionChanged(LayerSelectionEventArgs e)
    {
    }

    void IImageContext.Changed(LayerEventArgs e)
    {
    }

    void IImageContext.HoverChanged(LayerEventArgs e)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void SetPaintState(PaintState state, bool value)
    {
      paintstate = value ? (paintstate | state) : (paintstate & ~state);
    }

    public PaintState PaintState { get => paintstate; set => paintstate = value; }

    public virtual void GetPaintState(ref PaintState state)
    {
      state = state | PaintState;
      if ((state & PaintState.RecordPublisherProperties) > 0)
      {
        state &= ~(PaintState)128;
      }
    }

    Layers IImageContext.Layers => null;

    // Renders the slide into a new bitmap whose longer side is maxSize. The caller owns and must
    // dispose the returned image.
    public Image GetSlideImage(int maxSize, bool hideBackgroundGraphics = false, PaintState paintState = PaintState.Default, ILanguage language = null)
    {
      using (GdiSafeLock.Enter())
      {
        float w = maxSize;
        float h = maxSize;

        SizeF sz = Size;
        if (sz.Width > sz.Height)
        {
          h = w * (sz.Height / sz.Width);
        }
        else
        {
          w = h * (sz.Width / sz.Height);
        }

        var bitmap = new Bitmap((int)w, (int)h, PixelFormat.Format32bppRgb);
        using (Graphics g1 = Graphics.FromImage(bitmap))
        using (BufferedGraphicsContext bgctx = new BufferedGraphicsContext())
        using (BufferedGraphics bg = bgctx.Allocate(g1, new Rectangle(0, 0, bitmap.Width, bitmap.Height)))
        {
          // Drawing happens in slide units and is scaled down. The bounds are divided back by the
          // ratio, so they cover the whole slide at its own size.
          float ratio = bitmap.Width / (float)sz.Width;
          bg.Graphics.ScaleTransform(ratio, ratio);
          DrawSlideImage(bg.Graphics, new Rectangle(0, 0, (int)(bitmap.Width / ratio), (int)(bitmap.Height / ratio)), hideBackgroundGraphics, this, paintState, language);
          bg.Render();
        }
        return bitmap;
      }
    }

    public virtual void DrawSlideImage(Graphics g, Rectangle bounds, bool hideBackgroundGraphics, IImageContext imageContext, PaintState paintState = PaintState.Default, ILanguage language = null)
    {
      DrawingTheme drawingTheme = DrawingTheme;
      DrawBackground(g, bounds, this, drawingTheme, hideBackgroundGraphics, false);
      Shapes.Layers.DrawThumbnail(imageContext, g, this, drawingTheme, paintState, language);
    }

    // When HideAllDuringExtendedTime is set, the root slide's background is drawn under this
    // slide's shapes at the root slide's size. Otherwise a full-size image is drawn with the
    // longer side equal to the slide's longer side.
    public Image CreateFullSizeThumbnail()
    {
      if (HideAllDuringExtendedTime)
      {
        ISlide rootSlide = RootSlide;

        var bitmap = new Bitmap(rootSlide.Size.Width, rootSlide.Size.Height, PixelFormat.Format32bppRgb);
        using (Graphics g1 = Graphics.FromImage(bitmap))
        using (BufferedGraphicsContext bgctx = new BufferedGraphicsContext())
        using (BufferedGraphics bg = bgctx.Allocate(g1, new Rectangle(0, 0, bitmap.Width, bitmap.Height)))
        {
          DrawingTheme drawingTheme = rootSlide.DrawingTheme;

          rootSlide.DrawBackground(bg.Graphics, new RectangleF(0, 0, bitmap.Width, bitmap.Height), rootSlide as IImageContext, drawingTheme);

          Shapes.Layers.DrawThumbnail(this, bg.Graphics, this, drawingTheme, PaintState.ExportingNoPlayerBackground | PaintState.Editing);

          bg.Render();
        }
        return bitmap;
      }
      else
      {
        return GetSlideImage(Math.Max(Size.Width, Size.Height));
      }
    }

    public IThumbnail CreateThumbnail(int maxSize)
    {
      using (GdiSafeLock.Enter())
      {
        return CreateThumbnail(maxSize, PaintState.ExportingNoPlayerBackground | PaintState.Editing);
      }
    }

    public virtual void ClearAllThumbnailProviders()
    {
      ClearThumbnailProvider();
      Shapes.ForEach(s =>
      {
        s.States.ForEach(ss => ss.ClearAllThumbnailProviders());
      });
    }

    // Builds the cached thumbnail for this slide, or returns a clone of it. Work runs under the
    // GDI lock. In the title slot, with placeholders on the slide, a fresh image is always drawn
    // and handed back without being cached.
    public virtual IThumbnail CreateThumbnail(int maxSize, PaintState paintState)
    {
      using (GdiSafeLock.Enter())
      {
        //while in the title slot, we give special treatment by always returning the latest thumbnail
        bool title = paintState == PaintState.RenderTitleThumbnailPlaceholders;
        if (title)
        {
          title = Shapes.Find(shape => shape is IPlaceholder) != null;
        }

        // A cached thumbnail is reused only when it is not dirty and was made at maxSize or
        // larger. Clone scales it down. If Clone returns null, the image is redrawn.
        if (IsThumbnailValid())
        {
          if (paintState == PaintState.RenderTitleThumbnailPlaceholders || ThumbnailProvider.PreferredSize >= maxSize)
          {
            if (!title)
            {
              IThumbnail clone = ThumbnailProvider.Clone(maxSize);
              if (clone != null) return clone;
            }
          }
        }

        //If it is not valid, remove it
        if (!title && ThumbnailProvider != null)
        {
          ClearThumbnailProvider();
        }

        // The longer side gets maxSize and the other side is scaled to keep the aspect ratio. For
        // a 720x540 slide and maxSize 300, the result is 300x225.
        float w = maxSize;
        float h = maxSize;

        SizeF sz = Size;
        if (sz.Width > sz.Height)
        {
          h = w * (sz.Height / sz.Width);
        }
        else
        {
          w = h * (sz.Width / sz.Height);
        }

        using (var bitmap = new Bitmap((int)w, (int)h, PixelFormat.Format32bppRgb))
        {
          var r = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
          using (Graphics g = Graphics.FromImage(bitmap))
          {
            try
            {
              using (Zaldaren.Drawing.BufferedGraphicsContext bgctx = new Zaldaren.Drawing.BufferedGraphicsContext())
              using (Zaldaren.Drawing.BufferedGraphics bg = bgctx.Allocate(g, r))
              {
                float scale = bitmap.Width / (float)sz.Width;
                bg.Graphics.ScaleTransform(scale, scale);
                var bounds = r;

                BitmapPrimitive ipp = null;
                // The raw pixel primitive is only built for a 32-bit buffer. Otherwise null is
                // passed and drawing takes the plain GDI path.
                if (bg.ColorDepth == 32)
                {
                  ipp = BitmapPrimitive.FromBits(bg.Bits, bounds);
                }

                try
                {
                  DrawingTheme drawingTheme = GetThumbnailDrawingTheme();
                  DrawBackground(bg.Graphics, new Rectangle(0, 0, (int)(bitmap.Width / scale), (int)(bitmap.Height / scale)), this, drawingTheme, ipp);
                  Shapes.Layers.DrawThumbnail(this, bg.Graphics, this, drawingTheme, PaintState.ExportingNoPlayerBackground | PaintState.Editing | paintState, null, ipp);
                }
                finally
                {
                  ipp?.Dispose();
                  // Caches filled in while drawing are freed unless the slide is being edited, so
                  // thumbnails of slides out of view do not hold render caches.
                  if (!Focused)
                  {
                    ClearCache();
                  }
                }

                bg.Render(g);
              }
            }
            catch (Exception)
            {
              g.Clear(Color.White);
            }
          }

          var model = new SlideThumbnailModel
          {
            PreferredSize = maxSize,
          };
          // The image is JPEG-encoded at quality 75 and decoded again, so the cached bitmap
          // matches what a saved thumbnail looks like and takes less memory.
          using (NativeMemoryStream ms = new NativeMemoryStream())
          {
            bitmap.SaveAsJpg(ms, 75L);
            model.Thumbnail = new Bitmap(Image.FromStream(ms));
          }
          var provider = new ThumbnailProvider(this, new ImageContainer(model.Thumbnail), maxSize);
          if (title)
          {
            return provider;
          }

          // If we exit here it means two threads have tried to generate the image at the same time. We
          // can ignore generating the thumbnail since it will be generated either by another thread
          // or later on in the playback of the player.
          lock (SyncRoot)
          {
            if (IsDisposed)
            {
              return provider;
            }
            ReassignThumbnailProvider(provider);
          }
        }
        // The dirty flag is cleared only after a new provider is stored. The returned value is
        // always a clone, so callers never own the cached instance.
        ThumbnailDirty = false;
        return ThumbnailProvider.Clone(maxSize);

      }
    }

    IThumbnail IThumbnailFactory.GetThumbnail(int maxSize, Guid contextId)
    {
      IAsyncResult result = ((IThumbnailFactory)this).BeginGetThumbnail(null, maxSize, contextId);
      return ((IThumbnailFactory)this).EndGetThumbnail(result);
    }

    IAsyncResult IThumbnailFactory.BeginGetThumbnail(AsyncCallback callBack, int maxSize, Guid contextId)
    {
      return ((IThumbnailFactory)this).BeginGetThumbnail(callBack, maxSize, null, contextId);
    }

    IAsyncResult IThumbnailFactory.BeginGetThumbnail(AsyncCallback callBack, int maxSize, object asyncState, Guid contextId)
    {
      return ThumbnailFactory.Instance.GetThumbnailAsync(this, callBack, asyncState, maxSize, contextId);
    }

    IThumbnail IThumbnailFactory.EndGetThumbnail(IAsyncResult asyncResult)
    {
      return (IThumbnail)ThumbnailFactory.Instance.EndInvoke(asyncResult);
    }

    void IThumbnailFactory.Cancel(IAsyncResult asyncResult)
    {
    }

    public virtual List<Guid> GetAssetGuids()
    {
      var list = new List<Guid>();
      if (Appearance.FillType == FillType.Picture)
      {
        list.Add(Appearance.PictureFill.AssetGuid);
      }
      foreach (IShape shape in Shapes)
      {
        list.AddRange(shape.GetAssetGuids());
      }
      return list;
    }

    public virtual void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
      if (Appearance.PictureFill.AssetGuid == oldAssetGuid)
      {
        Appearance.PictureFill.Asset = newAsset;
      }
      foreach (IShape shape in Shapes)
      {
        shape.UpdateAsset(oldAssetGuid, newAsset);
      }
    }

    public virtual List<Guid> GetVariableGuids()
    {
      var guids = new List<Guid>();
      guids.AddRange(Triggers.GetVariableGuids());
      foreach (var shape in Shapes)
      {
        guids.AddRange(shape.GetVariableGuids());
      }
      return guids;
    }

    public virtual void UpdateVariable(IVariable oldVariable, IVariable newVariable)
    {
      Triggers.UpdateVariable(oldVariable, newVariable);

      foreach (IShape shape in Shapes)
      {
        shape.UpdateVariable(oldVariable, newVariable);
      }
    }

    public virtual void RenameVariable(IVariable variable, string oldName, string newName)
    {
      Triggers.RenameVariable(variable, oldName, newName);

      foreach (IShape shape in Shapes)
      {
        shape.RenameVariable(variable, oldName, newName);
      }
    }

    public virtual List<Guid> GetLayoutGuids(IProject project)
    {
      List<Guid> guids = new List<Guid>();
      IBaseLayout layout = GetLayoutCore(project);
      if (layout != null)
      {
        if (layout.InternalGuid == LayoutGuid)
        {
          guids.Add(layout.InternalGuid);
        }
        else
        {
          guids.Add(layout.Guid);
        }
      }
      return guids;
    }

    public virtual IEnumerable<Guid> GetExtraDataGuids(IProject project)
    {
      var list = new List<Guid>();
      foreach (IShape shape in Shapes)
      {
        list.AddRange(shape.GetExtraDataGuids(project));
      }
      return list;
    }

    public virtual object GetExtraDataObject(Guid guid)
    {
      foreach (IShape shape in Shapes)
      {
        var obj = shape.GetExtraDataObject(guid);
        if (obj != null) return obj;
      }
      return null;
    }

    public virtual void UpdateExtraData(object extraDataObject, Guid guid)
    {
      foreach (IShape shape in Shapes)
      {
        shape.UpdateExtraData(extraDataObject, guid);
      }
    }




    public virtual bool UpgradeAutofit()
    {
      return false;
    }

    public virtual void DowngradeAutofit()
    {
    }

    public virtual void ScaleText(float scale)
    {
    }

    public virtual ProgressCounts GetProgressStepCounts(IPlayerServiceState service)
    {
      return ProgressCounts.Zero();
    }

    public virtual IEnumerable<IProjectNode> GetNodes()
    {
      yield return Shapes;
      yield return Triggers;
    }

    public Guid TranslationNodeGuid => Guid;

    public virtual string TranslationSectionHeader => DisplayName;

    bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
    {
      return Triggers.HasBranching(triggerBranchingType) || ((ITriggerBranching)Shapes).HasBranching(triggerBranchingType);
    }

    /// <summary>
    /// Creates a resume or play timeline action.
    /// </summary>
    /// <param name="objectRef">The object ref.</param>
    /// <returns></returns>
    public bwAction CreatebwActResumeTimeline(string objectRef)
    {
      return new bwActPlayTimeline { ObjectRef = new bwValueRef(eValueType.str, objectRef ?? UniqueKey) };
    }

    public virtual IList<ITabOrderedObjectContainer> GetLayersForTabOrder()
    {
      return Enumerable.Empty<ITabOrderedObjectContainer>().ToList();
    }

    public virtual IList<ITabOrderedObjectContainer> GetLayersOnLayoutForTabOrder()
    {
      return Enumerable.Empty<ITabOrderedObjectContainer>().ToList();
    }

    void IDeserializationComplete.OnDeserializationComplete(object sender)
    {
      OnDeserializationComplete(sender as IProject);
    }

    protected virtual void OnDeserializationComplete(IProject project)
    {
      UpgradeDrawingTheme();

      //Reset Time - Messes with SubSlides if this value is changed.
      CurrentTime = 0;
    }

    public void UpgradeDrawingTheme()
    {
      if (isDrawingThemeUpgraded) return;

      // When no master colors exist, this falls back to new default colors.
      IThemeColors colors = MasterSlide?.SlideBasePrivateData.Colors;
      if (colors == null)
      {
        colors = new ThemeColors();
      }

      var defaultColorScheme = (MasterSlide as ISlideBase)?.DefaultColorScheme ?? DefaultColorScheme;

      IThemeFonts fonts = MasterSlide?.MasterSlidePrivateData.Fonts;
      if (fonts == null)
      {
        fonts = new ThemeFonts();
      }

      var drawingTheme = new DrawingTheme(colors, defaultColorScheme, fonts, TextStyles);

      //update slide layouts to choose the correct color scheme even if shapes use theme colors
      if (this is ILayout)
      {
        drawingTheme = drawingTheme.UpdateColorScheme(ColorScheme);
      }

      if (NeedsHardcodedFonts())
      {
        foreach (IShape shape in Shapes)
        {
          shape.HardcodeThemeFonts(drawingTheme);
        }
      }

      if (NeedsHardcodedColors())
      {
        foreach (var shape in Shapes)
        {
          //Need to do it for shapes before the Appearance because setting the shapes back to their original colors depend on it.
          shape.HardcodeThemeColors(drawingTheme);
        }

        Appearance.HardcodeThemeColors(drawingTheme);
      }
      // Setting this flag last means a failure partway through leaves the slide unmarked, so the
      // upgrade runs again on the next load.
      isDrawingThemeUpgraded = true;
    }


    public virtual string ConsumerSlideName => DisplayName;

    string IAssetConsumer.ConsumerName => Design.Properties.Resources.SlideBackgroundMediaLibraryConsumerName;

    IAssetConsumerSlide IAssetConsumer.ConsumerSlide => RootSlide;

    bool IAssetConsumer.IsContainedWithinScene(object scene)
    {
      return ((IShapeContainer)RootSlide)?.Scene == scene;
    }

    bool IAssetConsumer.IsContainedWithinSlide(object slide)
    {
      return RootSlide == slide;
    }

    void IAssetConsumer.Navigate()
    {
      ProjectNavigator.ShowSlide(this);
    }

    public virtual void ConvertRtfTextToDocumentState()
    {
      foreach (var shape in Shapes)
      {
        shape.ConvertRtfTextToDocumentState();
      }
    }

    private sealed class DelayedEvent
    {
      public object Sender { get; set; }

      public Delegate Handler { get; set; }

      public EventArgs Args { get; set; }

      public Delegate Callback { get; set; }
    }

    Matrix IImageContext.GetMatrix() => ((IImageContext)this).Matrix;

    /// <summary>
    /// A slide drawn as an image context clips to its own size.
    /// </summary>
    RectangleF IImageContext.GetClipRectangle() => new RectangleF(PointF.Empty, Size);

    /// <summary>
    /// The slide is not a window, so its points are already client points.
    /// </summary>
    Point IImageContext.PointToClient(Point p) => p;

    /// <summary>
    /// The context the slide's shapes draw in; a slide draws in itself.
    /// </summary>
    public virtual IImageContext GetImageContext() => this;

    public string DisplayNameForLanguage(ILanguage language)
    {
      string displayName = localizedNameString?[language, Name] ?? Name;
      if (string.IsNullOrEmpty(displayName))
      {
        displayName = DefaultName;
      }
      return GetDisplayName(displayName);
    }

    /// <summary>
    /// The text of the slide's shapes in one language, for search.
    /// </summary>
    string ISupportsSearching.SearchStringForLanguage(ILanguage language)
    {
      return string.Join(" ", Shapes.OfType<ISupportsSearching>().Select(searching => searching.SearchStringForLanguage(language)));
    }

    /// <summary>
    /// The published shapes of the slide: each top-level shape's player shapes (children are
    /// published through their parent).
    /// </summary>
    public virtual List<IPlayerShape> GetShapesCore(IPlayerService service)
    {
      var result = new List<IPlayerShape>();
      foreach (IShape shape in Shapes)
      {
        if (shape.Parent == null)
        {
          result.AddRange(shape.GetPlayerShapes(service));
        }
      }
      return result;
    }

    public virtual IList<IPlayerShape> GetShapes(IPlayerService service)
    {
      return GetShapesCore(service);
    }

    public virtual IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken)
    {
      return [];
    }

    /// <summary>
    /// The slide first, then the providers of its shapes; cancellation is checked before each.
    /// </summary>
    IEnumerable<IIssueProvider> IIssueProviders.GetIssueProviders(CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();
      yield return this;

      foreach (var provider in Shapes.OfType<IIssueProviders>().SelectMany(shape => shape.GetIssueProviders(cancellationToken)))
      {
        cancellationToken.ThrowIfCancellationRequested();
        yield return provider;
      }
    }

    IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
    {
      return TranslationItemsForTarget(target, language);
    }




    // Shows the Id, or the 1-based index when Id is 0. For example, index 2 with no Id displays as
    // "3 Title".
    protected virtual string GetDisplayName(string displayName)
    {
      return $"{(Id == 0 ? Index + 1 : Id)} {displayName}";
    }

    protected virtual string DefaultName => Resources.Properties.Resources.UntitledUpperCaseStart;

    public virtual bool LosslessBackground => Appearance.FillType == (FillType)5;

    protected virtual Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter GetImageConverter()
    {
      return new Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.ImageConverter
      {
        SwfSize = Size,
        UseAlpha = false
      };
    }

    /// <summary>
    /// Clears the background.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="clientRectangle"></param>
    /// <param name="drawPlayerBackground"></param>
    protected virtual void ClearBackground(Graphics g, RectangleF clientRectangle, bool drawPlayerBackground)
    {
      if (drawPlayerBackground)
      {
        PlayerBackgroundPainter.PaintSlideBackground(g, clientRectangle);
      }
      else
      {
        g.Clear(Color.White);
        g.FillRectangle(Brushes.White, clientRectangle);
      }
    }

    /// <summary>
    /// If true calls HardcodeThemeColors on this object
    /// </summary>
    protected virtual bool NeedsHardcodedColors()
    {
      return false;
    }
    /// <summary>
    /// If true calls HardcodeThemeFonts on this object
    /// </summary>

    protected virtual bool NeedsHardcodedFonts()
    {
      return false;
    }

    private string name = string.Empty;

    /// <summary>
    /// An empty stored name shows the first title text of the slide, or the default name. A name
    /// equal to the title or the default name is stored as empty, so the shown name keeps
    /// following the title text.
    /// </summary>
    public override string Name
    {
      get
      {
        if (string.IsNullOrEmpty(name))
        {
          string title = Title;
          return string.IsNullOrEmpty(title) ? DefaultName : title;
        }
        return name;
      }
      set
      {
        if (Name != value)
        {
          AddHistory(nameof(Name));
          if (value == Title || value == DefaultName)
          {
            value = string.Empty;
          }
          name = value;
          NotifyNameChanged();
        }
      }
    }

    /// <summary>
    /// The slide's top-level shapes, as timeline rows.
    /// </summary>
    public override IList<ITime> GetChildrenAsITime()
    {
      List<ITime> children = new List<ITime>();
      if (Shapes != null)
      {
        foreach (var shape in Shapes)
        {
          if (shape.Parent == null)
          {
            children.Add(shape as ITime);
          }
        }
      }
      return children;
    }

    public override bool HasChildren => Shapes != null && Shapes.Count > 0;

    /// <summary>
    /// After a copy each top-level shape rebuilds what the copy left out (its children rebuild
    /// through their parent).
    /// </summary>
    public virtual void UpdateAfterCopy()
    {
      foreach (var shape in Shapes.Where(shape => shape.Parent == null).OfType<IRequireUpdatesAfterCopy>())
      {
        shape.UpdateAfterCopy();
      }
    }
}
