/*
 * Represents a slide that plays a segment of a screen recording through an action sub-frame shape,
 * found in its Shapes collection by a GUID kept in the model. The recording constructor builds
 * that shape for a frame range inside a recording-editor session and takes the slide's duration
 * from it. Files that stored the range as a VideoSlideTime are converted when UpdateForAsset runs
 * for the recording's asset, under the recording editor's edit lock. As an IActionContainer the
 * slide reports and adjusts its movie's frames, and Commit switches between video and screenshot
 * fine-tuning, remembering the last ShowAnimation value to detect changes.
 */
namespace ElbeLia.DataModel.Slides
{
  using Zaldaren.Bridgewater.Player.Objects;
  using Zaldaren.Capture.Recording;
  using Zaldaren.Collections;
  using Zaldaren.Collections.Generic;
  using Zaldaren.DataModel.Enums;
  using Zaldaren.DataModel.SimpleModels;
  using Zaldaren.DataModel.SimpleTypes;
  using Zaldaren.DataModel.Storyline.Slides;
  using Zaldaren.Design;
  using Zaldaren.Design.Shapes.Controls;
  using Zaldaren.Drawing;
  using Zaldaren.Drawing.Imaging;
  using Zaldaren.Model;
  using Zaldaren.Player;
  using Zaldaren.Resources;
  using Zaldaren.Runtime.Serialization;
  using ElbeLia.Capture;
  using ElbeLia.Capture.Interfaces;
  using ElbeLia.SubFrame;
  using ElbeLia.Gesture;
  using ElbeLia.DataModel.Shapes.SubFrame;
  using ElbeLia.Slides;
  using Zaldaren.Timeline.Interfaces.Model;
  using Zaldaren.Timeline.Model;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Runtime.Serialization;
  using ElbeLia.Shapes;
  using Zaldaren.Threading;

  [Serializable]
  public sealed class VideoSlide : exRecordingSlide<VideoSlideModel>, IMouseChainingSupport, IActionContainer
  {
    /// <summary>
    /// Constructs a new instance of the VideoSlide class.
    /// </summary>
    public VideoSlide(IRecording recording, ISlides slides, Bitmap slideBackground, int backgroundImageFrame, int startframe, int endframe, bool showMouseDuringMovie, Rectangle recordingRect)
      : base(recording, slideBackground, slides, new VideoSlideModel())
    {
      // Must be set before CreateActionMovie, which copies ShowMouseDuringVideo into the new
      // shape's ShowMouse.
      this.Model.ShowMouseDuringVideo = showMouseDuringMovie;
      OriginalBackgroundImageFrame = backgroundImageFrame;
      this.BackgroundImageFrame = backgroundImageFrame;
      this.CreateActionMovie(slideBackground, startframe, endframe, recordingRect);
      // ActionMovie resolves the GUID CreateActionMovie just stored, so the duration is copied
      // only if that shape is found in Shapes.
      if (this.ActionMovie != null)
      {
        this.Duration = this.ActionMovie.Duration;
      }
    }

    /// <summary>
    /// Constructs a new instance of the VideoSlide class.
    /// </summary>
    public VideoSlide(VideoSlideModel model)
      : base(model)
    {
    }

    #region IMouseChainingSupport Members

    public event EventHandler MovieUpdated;

    /// <summary>
    /// Raises MovieUpdated with the caller's sender and empty arguments; nothing happens when no
    /// handler is attached.
    /// </summary>
    public void NotifyMovieUpdated(object sender)
    {
      if (MovieUpdated != null)
        MovieUpdated(sender, EventArgs.Empty);
    }

    #endregion


    /// <summary>
    /// Gets and sets the GUID of the VideoShape belonging to this slide.
    /// </summary>
    private Guid ActionMovieGuid
    {
      // The slide holds no reference to its movie shape; this model GUID is the only link,
      // resolved by ActionMovie on each access.
      get
      {
        return this.Model.ActionMovieGuid;
      }
      set
      {
        this.Model.ActionMovieGuid = value;
      }
    }

    /// <summary>
    /// Gets the VideoShape belonging to this slide.
    /// </summary>
    public IActionSubFrameShape ActionMovie
    {
      get
      {
        // Searches Shapes on every call; callers treat null as no movie, and a matching shape that
        // isn't an IActionSubFrameShape makes the cast throw.
        return (IActionSubFrameShape)this.Shapes.Find(item => item.Guid == ActionMovieGuid);
      }
    }

    private void CreateActionMovie(Bitmap slideBackground, int startFrame, int endFrame, Rectangle recordingRect)
    {
      // The initializer binds the new sub-frame to this slide, the recording and the recorded
      // rectangle.
      var subframeElement = ShapeFactory.Create<ActionSubFrame>(shape =>
      {
        shape.Initialize(this, this.Recording, recordingRect);
      });

      subframeElement.Play = PlayMovie.Continuously;

      subframeElement.ShowMouse = ShowMouseDuringVideo;

      // The editor session opens before the frames are set and is always closed in the finally
      // block, even if initialization throws.
      object undoGroup = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor("Create Action Movie Clip", Recording);
      try
      {
        // Create the video
        IFlashbackEditor editor = StoryFile.CurrentProject.RecordingEditor.Editor;
        subframeElement.Initialize(editor, startFrame, endFrame);
        // The original frames are kept so OriginalActionStartFrame and OriginalActionEndFrame can
        // report them later.
        subframeElement.OriginalStartFrame = startFrame;
        subframeElement.OriginalEndFrame = endFrame;


        // Set our poster image to the background.
        if (slideBackground != null)
          subframeElement.SetPosterImage(slideBackground);
      }
      finally
      {
        StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(undoGroup);
      }

      // Linked only after initialization completes; if it throws, ActionMovieGuid keeps its
      // previous value.
      ActionMovieGuid = subframeElement.Guid;
    }

    protected override bool DrawMouse
    {
      get { return this.Model.ShowMouseDuringVideo; }
    }

    /// <summary>
    /// Gets all of the action and text highlights that should be locked to the bottom of the timeline
    /// bars.  By default, this includes all text highlights and all action highlights.
    /// </summary>
    public override IList<ITime> GetBottomFixedRows()
    {
      // With animation shown and a movie present, the movie's row comes first, then any base rows:
      // base rows A and B give movie, A, B. Otherwise the base rows are returned as they are.
      if (ShowAnimation && ActionMovie != null)
      {
        // first add all text highlights
        List<ITime> list = new List<ITime>();

        // add all video shapes
        list.Add(ActionMovie as ITime);

        // add all the audio files
        var list2 = base.GetBottomFixedRows();
        if (list2 != null)
        {
          list.AddRange(list2);
        }

        return list;
      }
      else
      {
        return base.GetBottomFixedRows();
      }
    }


    /// <summary>
    /// Constructs a new instance of the VideoSlide class.
    /// </summary>
    private VideoSlide(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
      // Base fields are tried first; each later check returns true only when the entry matches its
      // key, and false means none matched.
      if (base.LegacySetObjectData(entry, c, context))
        return true;

      if (Serialization.GetSimpleValue(entry, c, SerializationConstants.HasMouseCursorClick, this.Model.HasMouseCursorClick))
        return true;

      if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ShowMouse, this.Model.ShowMouseDuringVideo))
        return true;

      if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ShowAnimation, this.Model.ShowAnimation))
        return true;

      if (Serialization.GetSimpleValue(entry, c, SerializationConstants.ActionMovieGuid, this.Model.ActionMovieGuid))
        return true;

      object slideTime;
      // Legacy files store the frame range as a VideoSlideTime; it stays in videoSlideTime until
      // CreateActionMoveFromLegacyData converts it into a movie shape.
      if ((slideTime = Serialization.GetValue(entry, SerializationConstants.VideoSlideTime)) != null)
      {
        this.videoSlideTime = (VideoSlideTime)slideTime;
        return true;
      }

      if (Serialization.GetSimpleValue(entry, SerializationConstants.EndPosition, this.Model.EndPosition))
        return true;

      return false;
    }

    #region xIEvent Members

    /// <summary>
    /// Loaded once from the shared stock images, then served from eventIcon.
    /// </summary>
    public override Image EventIcon
    {
      get
      {
        // load the button icon if it is null
        if (this.eventIcon == null)
          this.eventIcon = StockResources.GetSharedImage(StockImages.VideoEmbed);

        return this.eventIcon;
      }
    }

    #endregion

    protected override Guid CorrelationGuid
    {
      get
      {
        // The getter reports the movie's copy-paste correlation GUID, or Guid.Empty with no movie;
        // the setter writes the value into ActionMovieGuid.
        if (this.ActionMovie != null)
          return this.ActionMovie.CopyPasteCorrelationGuid;

        return Guid.Empty;
      }
      set
      {
        this.ActionMovieGuid = value;
      }
    }

    public override bool AssetIsDirty(Guid assetGuid)
    {
      if (this.Recording != null)
      {
        // For the recording's own asset, legacy data still awaiting conversion (no movie yet,
        // videoSlideTime present) counts as dirty.
        if (assetGuid == this.Recording.AssetGuid && this.ActionMovie == null && this.videoSlideTime != null)
        {
          return true;
        }
      }

      return base.AssetIsDirty(assetGuid);
    }

    public override void UpdateForAsset(Guid assetGuid)
    {
      if (this.Recording != null)
      {
        // Conversion runs before the base update, and only for the recording's asset.
        if (this.Recording.AssetGuid == assetGuid)
        {
          CreateActionMoveFromLegacyData();
        }
      }

      base.UpdateForAsset(assetGuid);
    }

    public void CreateActionMoveFromLegacyData()
    {
      bool updated = false;
      // The recording editor's edit lock is held for the whole conversion.
      lock (ElbeLia.Capture.Recording.RecordingEditor.EditLock)
      {
        // Nothing is converted without a project or project file, or when the file is read-only,
        // so the legacy data then stays in videoSlideTime.
        if (this.Project != null && this.Project.ProjectFile != null && !this.Project.ProjectFile.ReadOnly)
        {
          // convert any legacy data
          if (this.ActionMovie == null && this.videoSlideTime != null)
          {
            // create our new action movie and add it to our collection
            CreateActionMovie(null, this.videoSlideTime.StartFrame, this.videoSlideTime.EndFrame, Rectangle.Empty);
            
            // The new movie starts at the legacy start time; TotalDuration grows to cover its end,
            // e.g. from 5 to 8 when the movie ends at 8, but never shrinks.
            if (this.ActionMovie != null)
            {
              this.ActionMovie.StartTime = this.videoSlideTime.StartTime;
              this.ActionMovie.SendToBack();
   
              if (this.TotalDuration < this.ActionMovie.EndTime)
                this.TotalDuration = this.ActionMovie.EndTime;
              
              this.ActionMovie.ResetDirtyInformation();
              updated = true;
            }


            // Sent to back after the movie, so the background picture ends up behind it.
            if (this.BackgroundPicture != null)
            {
              ((ITimeCollectionItem)this.BackgroundPicture).SendToBack();
              updated = true;
            }

            // Disposed and cleared whether or not a movie was made, so the conversion runs once
            // and AssetIsDirty stops reporting it.
            this.videoSlideTime.Dispose();
            this.videoSlideTime = null;
            if (updated)
            {

              // Only a conversion that changed something dirties the slide and marks the project
              // file as a legacy project.
              this.MakeDirty(false);
              
              if (this.Project != null && this.Project.ProjectFile != null)
              {
                this.Project.ProjectFile.LegacyProject = true;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets and sets whether or not the mouse cursor should be shown during the video.
    /// </summary>
    public bool ShowMouseDuringVideo
    {
      get
      {
        return this.Model.ShowMouseDuringVideo;
      }
      set
      {
        this.Model.ShowMouseDuringVideo = value;
      }
    }

    /// <summary>
    /// Returns the first shape implementing IMouseCursorShape, or null.
    /// </summary>
    public IMouseCursorShape FindMouse()
    {
      return this.Shapes.Find(item => item is IMouseCursorShape) as IMouseCursorShape;
    }

    public bool HasMouseCursor
    {
      get
      {
        // True whenever the video shows the recorded mouse, even with no cursor shape on the
        // slide.
        if (this.ShowMouseDuringVideo)
          return true;

        return this.FindMouse() != null;
      }
    }

    /// <summary>
    /// Gets and sets whether or not the action movie has a mouse cursor with a click.
    /// </summary>
    public bool HasMouseCursorClick
    {
      get
      {
        return this.Model.HasMouseCursorClick;
      }
      set
      {
        this.Model.HasMouseCursorClick = value;
      }
    }

    /// <summary>
    /// Gets and sets the end position of the slide movie.
    /// </summary>
    public Point EndPosition
    {
      get
      {
        // When ShowMouseDuringVideo is true, a movie with no stored position wins, then a cursor
        // shape; when false, a cursor shape wins, then the movie. Point.Empty in the model counts
        // as no stored position. Example: mouse hidden, cursor shape at (12.6, 40.2) gives (13,
        // 40) even with a stored position; with neither source the stored value is returned.
        IMouseCursorShape mouse = this.MouseCursorShape;

        if (this.ShowMouseDuringVideo == true)
        {
          if (this.ActionMovie != null && this.Model.EndPosition.Value == Point.Empty)
          {
            return GetMousePositionFromActionMovie();
          }
          else if (mouse != null)
          {
            return GetMousePositionFromMouseCursor(mouse);
          }
        }
        else
        {
          if (mouse != null)
          {
            return GetMousePositionFromMouseCursor(mouse);
          }
          else if (this.ActionMovie != null && this.Model.EndPosition.Value == Point.Empty)
          {
            return GetMousePositionFromActionMovie();
          }
        }

        return this.Model.EndPosition.Value;
      }
      set
      {
        this.Model.EndPosition.Value = value;
      }
    }

    /// <summary>
    /// Point.Round rounds the cursor shape's location to whole pixels.
    /// </summary>
    private Point GetMousePositionFromMouseCursor(IMouseCursorShape mouse)
    {
      return Point.Round(mouse.Location.Location);
    }

    /// <summary>
    /// Reads the cursor at the movie's end frame and shifts it by the movie's recording rectangle,
    /// or the recording's own when that is empty. It then maps the result to the slide size: cursor
    /// (10, 20) with a rectangle at (100, 50) maps from (110, 70). Callers must ensure ActionMovie
    /// is non-null; without a recording the result is Point.Empty.
    /// </summary>
    private Point GetMousePositionFromActionMovie()
    {
      if (Recording == null)
        return Point.Empty;

      int cursorX, cursorY;
      this.Recording.GetCursorPosition(this.ActionMovie.EndFrame, out cursorX, out cursorY);

      Rectangle rec = this.ActionMovie.RecordingRectangle;

      if (rec == Rectangle.Empty)
      {
        rec = this.Recording.GetRecordingRectangle(null);
      }
      cursorX = cursorX + rec.X;
      cursorY = cursorY + rec.Y;
      return this.Recording.PointToScreenLocation(this.Size, rec, new Point(cursorX, cursorY));
    }

    public IMouseCursorShape MouseCursorShape
    {
      get
      {
        return this.FindMouse();
      }
    }

    public override bwSlide GetSlideObject(IPlayerService service)
    {
      // Delegates to the two-argument overload with null as its second argument.
      return GetSlideObject(service, null);
    }

    #region IActionContainer Members

    int IActionContainer.BackgroundImageFrame
    {
      get
      {
        return this.BackgroundImageFrame;
      }
    }

    public override int OriginalBackgroundImageFrame
    {
      get
      {
        return this.Model.OriginalBackgroundImageFrame;
      }
      set
      {
        this.Model.OriginalBackgroundImageFrame = value;
      }
    }

    IRecordingBase IActionContainer.Recording
    {
      get
      {
        return this.Recording;
      }
    }

    /// <summary>
    /// Collects every slide in the collection that is an action container and sorts them by Index;
    /// an empty list is returned when Slides is null.
    /// </summary>
    List<IActionContainer> IActionContainer.GetActionContainers()
    {
      if (this.Slides == null)
        return new List<IActionContainer>();

      List<IActionContainer> list = new List<IActionContainer>();

      // Iterate all of our slides, pulling out those that are 
      // action containers.
      foreach (ISlide slide in this.Slides)
      {
        IActionContainer container = slide as IActionContainer;
        if (container != null)
          list.Add(container);
      }

      // Sort the list based on the index of the SubFrame so
      // we get them back in the same order as the slide collection.
      list.Sort(delegate(IActionContainer item1, IActionContainer item2)
      {
        return item1.Index.CompareTo(item2.Index);
      });

      return list;
    }


    public override bool ShowAnimation
    {
      get
      {
        return this.Model.ShowAnimation;
      }
      // Keeps the movie's timeline visibility and interactivity in step with the flag.
      set
      {
        this.Model.ShowAnimation = value;
        if (this.ActionMovie != null)
        {
          this.ActionMovie.ShowInTimeline = value;
          this.ActionMovie.Interactive = value;
        }
      }
    }

    /// <summary>
    /// Without a movie the frames read as 0 and writes are ignored; the same holds for the end and
    /// original frames below.
    /// </summary>
    int IActionContainer.ActionStartFrame
    {
      get { return (this.ActionMovie != null ? this.ActionMovie.StartFrame : 0); }
      set
      {
        if (this.ActionMovie != null) this.ActionMovie.StartFrame = value;
      }
    }

    int IActionContainer.ActionEndFrame
    {
      get { return (this.ActionMovie != null ? this.ActionMovie.EndFrame : 0); }
      set
      {
        if (this.ActionMovie != null) this.ActionMovie.EndFrame = value;
      }
    }

    int IActionContainer.OriginalActionStartFrame
    {
      get { return (this.ActionMovie != null ? this.ActionMovie.OriginalStartFrame : 0); }
    }

    int IActionContainer.OriginalActionEndFrame
    {
      get { return (this.ActionMovie != null ? this.ActionMovie.OriginalEndFrame : 0); }
    }

    /// determines if this slide or container should be updated or not by comparing the actionData
    /// with that of the slide or container defined in the class.
    bool IActionContainer.RequiresUpdate(IActionData actionData)
    {
      // Whether ShowAnimation differs from the last commit is passed to
      // RequiresActionFineTuningUpdate along with the action data.
      bool showAnimationChanged = (this.lastShowAnimation != actionData.ShowAnimation);
      return RequiresActionFineTuningUpdate(actionData, showAnimationChanged);
    }

    void IActionContainer.Commit(IFlashbackEditor editor, IActionData actionData, IProgress progress, int progressBeforeStep, float stepScale)
    {
      // ShowAnimation is applied first so the comparison sees the new value; lastShowAnimation is
      // updated only after fine-tuning, so until then it holds the previous commit's value.
      this.ShowAnimation = actionData.ShowAnimation;
      bool showAnimationChanged = (this.lastShowAnimation != this.ShowAnimation);

      if (this.ShowAnimation)
        CommitVideoFineTuning(editor, actionData, showAnimationChanged, progress, progressBeforeStep, stepScale);
      else
        CommitScreenshotFineTuning(editor, actionData, showAnimationChanged, progress, progressBeforeStep, stepScale);

      lastShowAnimation = this.ShowAnimation;
      this.MakeDirty(true);
      // Reports the end of this step: 40 before the step with a scale of 0.25 reports 40 +
      // round(25) = 65.
      progress.UpdateProgress(progressBeforeStep + (int)Math.Round(100 * stepScale));
    }

    #endregion

    protected override ElbeLia.SubFrame.IActionSubFrameShape GetActionSubFrame()
    {
      return ActionMovie;
    }

    public override IActionContainer GetActionContainer()
    {
      return this;
    }

    #region SerializationConstants class

    /// <summary>
    /// Contains all string constants related to serialization on this class.
    /// </summary>
    private static class SerializationConstants
    {
      /// <summary>
      /// Whether or not the video shape has a mouse cursor with a click associated with it.
      /// </summary>
      public const string HasMouseCursorClick = "hasMouseCursorClick";

      /// <summary>
      /// Whether or not the mouse cursor was shown during the video.
      /// </summary>
      public const string ShowMouse = "showMouse";

      /// <summary>
      /// Key strings for saved files; renaming one stops older files restoring that field.
      /// </summary>
      public const string ShowAnimation = "showAnimation";

      public const string ActionMovieGuid = "actionMovieGuid";

      public const string VideoSlideTime = "videoSlideTime";

      public const string EndPosition = "endPosition";
    }

    #endregion

    /// <summary>
    /// Starts true, so a first Commit with ShowAnimation false counts as a change.
    /// </summary>
    private bool lastShowAnimation = true;
    private Image eventIcon;
    /// <summary>
    /// Legacy frame range read from old files; non-null only until the conversion disposes it.
    /// </summary>
    private VideoSlideTime videoSlideTime;
  }
}
