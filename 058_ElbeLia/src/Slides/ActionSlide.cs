/*
 * A slide built around one recorded user action. The constructor clones the action and, for click
 * or window actions, adds an action sub frame shape. That shape is set up from the recording
 * editor over the action's start to end frames, with the pause frame as its poster. State is saved
 * and restored both as XML (CreateXElement/ReadXElement) and through ISerializable entries. Commit
 * applies fine-tuning data from the editor, choosing video or screenshot fine-tuning by
 * ShowAnimation. When that flag changes, Commit swaps which trigger sits on the try hotspot. The
 * lastShowAnimation field carries the previously committed flag between Commit and RequiresUpdate
 * calls.
 */
#region Using Directives

using ElbeLia.Capture.Recording;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.SubFrame;
using Zaldaren.Threading;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;

#endregion

namespace ElbeLia.Slides
{
	/// <summary>
	/// Frame fields of -1 mean "not overridden": ActionStartFrame and ActionEndFrame then fall back
	/// to the frames stored on the action itself.
	/// </summary>
	[Serializable]
	public sealed class ActionSlide : exRecordingSlide, IActionSlide, IActionContainer
	{
        #region Fields

        /// <summary>
        /// Local name of the XML element this slide is written under, returned by XName.
        /// </summary>
        public const string LocalName = "actSld";

        /// <summary>
        /// Holds the clone made in the constructor, not the instance the caller passed in.
        /// </summary>
        private IAction action;
		private Image eventIcon;
		/// <summary>
		/// Example: with actionStartFrame at -1 and Action.StartFrame at 120, ActionStartFrame
		/// returns 120; once set to 130 it returns 130.
		/// </summary>
		private int actionStartFrame = -1;
		private int actionEndFrame = -1;
		/// <summary>
		/// Frame the background was first taken from; ReactToPreviousSlidesActionFineTuningUpdate
		/// may move BackgroundImageFrame but leaves this value alone.
		/// </summary>
		private int originalBackgroundImageFrame;
		private IActionSubFrameShape actionSubFrame;
		private bool showAnimation = true;
		private bool loaded;
		private ITriggerBase showAnimationTrigger;
		private ITriggerBase dontShowAnimationTrigger;
		/// <summary>
		/// Last ShowAnimation value applied by Commit, used to detect a change. It is written by
		/// neither serializer, so a loaded slide starts at true.
		/// </summary>
		private bool lastShowAnimation = true;
		/// <summary>
		/// Guid.Empty means no sub frame; otherwise ActionSubFrame uses it to find the shape in
		/// Shapes.
		/// </summary>
		private Guid actionSubFrameGuid = Guid.Empty;
		private Guid tryHotspotGuid = Guid.Empty;

		#endregion

		protected override XName XName
		{
			get { return LocalName; }
		}

		#region Constructors

		/// <summary>
		/// Instantiates a new instance of the <see cref="ActionSlide" /> class.
		/// </summary>
		public ActionSlide(IRecording recording, IAction action, ISlides slides, Bitmap slideBackground, int pauseframe) : base(recording, slideBackground, slides)
		{
            // The action is required because it is cloned and its RecordingRectangle sizes the sub
            // frame.
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

			this.action = (IAction) action.Clone();
			// The slides argument must also be an ISlideCollection, or this cast throws
			// InvalidCastException.
			this.Slides = (ISlideCollection) slides;
            this.TotalDuration = 4000;

            this.AdvanceMode = AdvanceMode.Automatically;
            // Both frames start at the pause frame, so later background changes can be compared
            // against where the slide began.
            this.OriginalBackgroundImageFrame = pauseframe;
            this.BackgroundImageFrame = pauseframe;

			// Add the action sub frame
			this.AddActionSubFrame(slideBackground, pauseframe, action.RecordingRectangle);
		}

		/// <summary>
		/// Instantiates a new instance of the <see cref="ActionSlide" /> class.
		/// </summary>
		public ActionSlide(ActionSlide other, CopyOptions copyOptions) : base(other, copyOptions)
		{
            // The sub frame reference is not copied; the copy finds its own through
            // actionSubFrameGuid. The trigger fields end up referring to the same trigger objects
            // as the source. lastShowAnimation restarts at true.
            this.action = ObjectCloner.CloneMember(other.action, copyOptions);
			this.actionSubFrameGuid = other.actionSubFrameGuid;
			this.actionStartFrame = other.actionStartFrame;
			this.actionEndFrame = other.actionEndFrame;
			this.originalBackgroundImageFrame = other.originalBackgroundImageFrame;
			this.showAnimation = other.showAnimation;
			this.showAnimationTrigger = other.showAnimationTrigger;
			this.dontShowAnimationTrigger = other.dontShowAnimationTrigger;
			this.tryHotspotGuid = other.tryHotspotGuid;
		}
		
		public ActionSlide(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
	    public override bwSlide GetSlideObject(IPlayerService service)
	    {
	        return base.GetSlideObject(service);
        }

	    protected override bool BackgroundIsZoomCompatible
	    {
	        get
	        {
	            return true;
	        }
	    }

	    /// <summary>
	    /// The action Guid, start, end and the serialized action go into a nested "action" element;
	    /// the other values are attributes on the slide element. Start and end are written raw, so
	    /// -1 round-trips as "not overridden". A null action or trigger is simply left out.
	    /// </summary>
	    public override XElement CreateXElement(IXWriter writer)
	    {
	        XElement element = base.CreateXElement(writer);

	        element.Add(
	            new XElement("action", new XAttribute("subG", this.actionSubFrameGuid),
	                new XAttribute("start", actionStartFrame), new XAttribute("end", actionEndFrame), ((IXElementCreator)action)?.CreateXElement(writer)),
	                new XAttribute("backFrame", this.originalBackgroundImageFrame),
	                new XAttribute("showAni", this.showAnimation),
	                this.showAnimationTrigger != null ? ((IXElementCreator)this.showAnimationTrigger).CreateXElement(writer, "showAniTrig") : null,
	                this.dontShowAnimationTrigger != null ? ((IXElementCreator)this.dontShowAnimationTrigger).CreateXElement(writer, "noShowAniTrig") : null,
	                new XAttribute("hotG", this.tryHotspotGuid));

	        return element;
	    }

	    /// <summary>
	    /// The explicit XAttribute casts throw when an attribute is missing, so backFrame, showAni,
	    /// hotG and the action element's subG, start and end must all be present. Only the first
	    /// child of "action" becomes the action; with no children the action is null.
	    /// </summary>
	    public override void ReadXElement(XElement xelement, IXContext context)
	    {
	        base.ReadXElement(xelement, context);
	        this.originalBackgroundImageFrame =
	            (int) xelement.Attribute("backFrame");
	        this.showAnimation = (bool)xelement.Attribute("showAni");
	        this.tryHotspotGuid = (Guid)xelement.Attribute("hotG");
	        this.showAnimationTrigger = xelement.HasElement("showAniTrig") ? context.CreateTrigger(xelement.Element("showAniTrig")) : null;
	        this.dontShowAnimationTrigger = xelement.HasElement("noShowAniTrig") ? context.CreateTrigger(xelement.Element("noShowAniTrig")) : null;
	        
	        var xAction = xelement.Element("action");
	        this.actionSubFrameGuid = (Guid)xAction.Attribute("subG");
	        this.actionStartFrame = (int)xAction.Attribute("start");
	        this.actionEndFrame = (int)xAction.Attribute("end");
	        action = xAction.HasElements ? ActionFactory.Create(xAction.Elements().First(), context) : null;
	    }

		#endregion

		#region ISerializable Members

		private ActionSlide(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Entry names must match the ones SetObjectData tests for. loaded and lastShowAnimation
		/// are not written.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{

			base.GetObjectData(info, context);
            
			info.AddValue("action", this.action);
			info.AddValue("actionSubFrameGuid", this.actionSubFrameGuid);
			info.AddValue("actionStartFrame", this.actionStartFrame);
			info.AddValue("actionEndFrame", this.actionEndFrame);
			info.AddValue("originalBackgroundImageFrame", this.originalBackgroundImageFrame);
			info.AddValue("showAnimation", this.showAnimation);
			info.AddValue("showAnimationTrigger", this.showAnimationTrigger);
			info.AddValue("dontShowAnimationTrigger", this.dontShowAnimationTrigger);
			info.AddValue("tryHotspotGuid", this.tryHotspotGuid);
		}

		/// <summary>
		/// The base class gets first chance at each entry. The Guid, Int32 and Boolean helpers
		/// report a match themselves. The object-valued entries count as handled only when GetValue
		/// returns non-null, and they then reach the final return true. An entry no branch
		/// recognizes returns false.
		/// </summary>
		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			if (base.SetObjectData(entry, c, context))
				return true;
            
			object obj;

			if ((obj = Serialization.GetValue(entry, "action")) != null)
				action = (IAction)obj;
			else if (Serialization.GetGuid(entry, c, "actionSubFrameGuid", ref this.actionSubFrameGuid))
		        return true;
			else if (Serialization.GetInt32(entry, c, "actionStartFrame", ref this.actionStartFrame))
		        return true;
			else if (Serialization.GetInt32(entry, c, "actionEndFrame", ref this.actionEndFrame))
		        return true;
			else if (Serialization.GetInt32(entry, c, "originalBackgroundImageFrame", ref this.originalBackgroundImageFrame))
		        return true;
			else if (Serialization.GetBoolean(entry, c, "showAnimation", ref this.showAnimation))
		        return true;
			else if ((obj = Serialization.GetValue(entry, "showAnimationTrigger")) != null)
				this.showAnimationTrigger = (ITriggerBase)obj;
			else if ((obj = Serialization.GetValue(entry, "dontShowAnimationTrigger")) != null)
				this.dontShowAnimationTrigger = (ITriggerBase)obj;
			else if (Serialization.GetGuid(entry, c, "tryHotspotGuid", ref this.tryHotspotGuid))
		        return true;
		    else
				return false;

			return true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// The image is cached after the first lookup. When the action has no icon
		/// (StockImages.None), null is returned and the check repeats on every call. Action must
		/// not be null here.
		/// </summary>
		public override Image EventIcon
		{
			get
			{
				if (this.eventIcon == null &&
					Action.EventIcon != StockImages.None)
					this.eventIcon = StockResources.GetSharedImage(Action.EventIcon);

				return this.eventIcon;
			}
		}

		protected override bool DrawMouse
		{
			get
			{
				return ActionHelper.IsKeyboardAction(Action.ActionType);
			}
		}

		public IAction Action
		{
			get { return action; }
			set { action = value; }
		}
        #endregion
        #region Methods
	    public override void DrawPublishBackground(Graphics g, ExportBackgroundEventArgs e, RectangleF clipRect, IImageContext context, bool hideBackgroundGraphics)
	    {
	        this.DrawBackground(g, clipRect, context, e.DrawingTheme, hideBackgroundGraphics, e.Scrubbing);
        }
		IRecordingBase IActionContainer.Recording { get { return this.Recording; } }
		/// <summary>
		/// Collects every slide in the collection that is an action container, this one included,
		/// ordered by ascending Index. Returns an empty list when Slides is null.
		/// </summary>
		public List<IActionContainer> GetActionContainers()
		{
			if (Slides == null)
				return new List<IActionContainer>();

			List<IActionContainer> actionContainers = new List<IActionContainer>();
			foreach (ISlide item in Slides)
				if (item is IActionContainer)
					actionContainers.Add(item as IActionContainer);

			actionContainers.Sort((item1, item2) => { return item1.Index.CompareTo(item2.Index); });

			return actionContainers;
		}

		public override bool ShowAnimation
		{
			get { return showAnimation; }
			set { showAnimation = value; }
		}

		/// <summary>
		/// The setter compares against the effective value, not the field. Example: with
		/// Action.StartFrame 120 and the field at -1, setting 120 changes and logs nothing, and the
		/// field stays -1.
		/// </summary>
		public int ActionStartFrame
		{
			get
			{
				if (actionStartFrame != -1)
					return actionStartFrame;
				else
					return OriginalActionStartFrame;
			}
			set
			{
                if (ActionStartFrame != value)
                {
                    actionStartFrame = value;
                    Loggers.Capture.LogInformation("ActionSlide '{SlideName}': ActionStartFrame set to {ActionStartFrame}", Name ?? string.Empty, actionStartFrame);
                }
			}
		}

		/// <summary>
		/// Same fallback and change-only logging as ActionStartFrame, applied to the end frame.
		/// </summary>
		public int ActionEndFrame
		{
			get
			{
				if (actionEndFrame != -1)
					return actionEndFrame;
				else
					return OriginalActionEndFrame;
			}
			set
			{
                if (ActionEndFrame != value)
                {
                    actionEndFrame = value;
                    Loggers.Capture.LogInformation("ActionSlide '{SlideName}': ActionEndFrame set to {ActionEndFrame}", Name ?? string.Empty, actionEndFrame);
                }
			}
		}

		/// <summary>
		/// Returns 0 when there is no action; the same holds for OriginalActionEndFrame.
		/// </summary>
		public int OriginalActionStartFrame
		{
			get
			{
				if (this.Action != null)
					return this.Action.StartFrame;

				return 0;
			}
		}

		public int OriginalActionEndFrame
		{
			get
			{
				if (Action != null)
					return this.Action.EndFrame;

				return 0;
			}
		}

		public override int OriginalBackgroundImageFrame
		{
			get { return originalBackgroundImageFrame; }
			set { originalBackgroundImageFrame = value; }
		}

		/// <summary>
		/// A change of the animation flag since the last Commit is passed to the base check, so
		/// toggling it alone can require an update.
		/// </summary>
		bool IActionContainer.RequiresUpdate(IActionData actionData)
		{
			bool showAnimatationChanged = lastShowAnimation != actionData.ShowAnimation;

			return RequiresActionFineTuningUpdate(actionData, showAnimatationChanged);
		}

		/// <summary>
		/// ShowAnimation is assigned first because both the branch and the change test read it.
		/// lastShowAnimation is overwritten only after both uses. Progress ends at
		/// progressBeforeStep plus 100 scaled: with 40 and stepScale 0.25 it reports 40 + 25 = 65.
		/// </summary>
		void IActionContainer.Commit(IFlashbackEditor editor, IActionData actionData, IProgress progress, int progressBeforeStep, float stepScale)
		{
			ShowAnimation = actionData.ShowAnimation;

			bool showAminationChanged = lastShowAnimation != ShowAnimation;

			if (ShowAnimation)
				CommitVideoFineTuning(editor, actionData, showAminationChanged, progress, progressBeforeStep, stepScale);
			else
				CommitScreenshotFineTuning(editor, actionData, showAminationChanged, progress, progressBeforeStep, stepScale);

			if (ShowAnimation != lastShowAnimation)
				UpdateShowAnimationTriggers(ShowAnimation);

			lastShowAnimation = ShowAnimation;

			MakeDirty(true);
			progress.UpdateProgress(progressBeforeStep + (int)Math.Round((100 * stepScale)));
		}

		protected override IActionSubFrameShape GetActionSubFrame()
		{
			return ActionSubFrame;
		}

		public override IActionContainer GetActionContainer()
		{
			return this;
		}

		/// <summary>
		/// Nothing happens when the user picked the background frame, or when both slides have
		/// recordings with different Guids. If the previous action ends before our background
		/// frame, nothing changes either. Otherwise the frame is the earlier of the one after the
		/// previous action and our action start. Example: previous end 200, our start 180,
		/// background 150 gives frame 180. The screenshot wrapper is disposed once both images are
		/// set.
		/// </summary>
		public void ReactToPreviousSlidesActionFineTuningUpdate(IFlashbackEditor editor, IStorylineRecordingSlide previousRecordingSlide)
		{
			if (this.BackgroundImageFrameEditedByUser)
				return;

			IRecording previousRecording = previousRecordingSlide.Recording;

			if (previousRecording != null && Recording != null && Recording.Guid != previousRecording.Guid)
				return;

			IActionContainer prevActionContainer =
					previousRecordingSlide.GetActionContainer();

			IActionContainer ourActionContainer =
				GetActionContainer();

			if (prevActionContainer != null &&
				ourActionContainer != null)
			{
				int prevActionEndFrame = prevActionContainer.ActionEndFrame;

				if (prevActionEndFrame < BackgroundImageFrame)
					return;

				int ourActionStartFrame = ourActionContainer.ActionStartFrame;

				int frame = Math.Min(prevActionEndFrame + 1, ourActionStartFrame);

				using (BitmapWrapper bmpWrapper = editor.GetScreenshotFromFrame(frame))
				{
					if (BackgroundPicture != null)
					{
						BackgroundImageFrame = frame;
						BackgroundPicture.SetImage(bmpWrapper);
					}

					if (ActionSubFrame != null)
						ActionSubFrame.SetPosterImage((Bitmap)bmpWrapper);
				}
			}
		}

		/// <summary>
		/// Only click and window actions get a sub frame; other action types leave it null.
		/// </summary>
		public bool RequiresSubFrame
		{
			get
			{
				return (Action is IClickAction) ||
					   (Action is IWindowAction);
			}
		}

		/// <summary>
		/// Found by Guid in Shapes and cached once found. While it is not found, null is returned
		/// and the search repeats on the next access.
		/// </summary>
		public IActionSubFrameShape ActionSubFrame
		{
			get
			{
				if (actionSubFrame == null && actionSubFrameGuid != Guid.Empty && Shapes != null)
					actionSubFrame = Shapes.Find(item => item.Guid == actionSubFrameGuid) as IActionSubFrameShape;

				return actionSubFrame;
			}
		}

		/// <summary>
		/// Runs only when a sub frame is needed and none exists yet. The background picture is
		/// moved to the sub frame's location so the two line up. A pause frame of -1 leaves
		/// UsesPauseFrame untouched.
		/// </summary>
		private void AddActionSubFrame(Bitmap slideBackground, int pauseframe, Rectangle recordingRectangle)
		{
			if (RequiresSubFrame && actionSubFrame == null)
			{
				this.actionSubFrame = ShapeFactory.Create<ActionSubFrame>(shape => shape.Initialize(this, Recording, recordingRectangle));
				this.ActionSubFrame.InitializeLocation();

				if (BackgroundPicture != null)
					BackgroundPicture.Location = ActionSubFrame.Location;

				if (pauseframe != -1)
				{
					actionSubFrame.UsesPauseFrame = true;
					actionSubFrame.PauseFrame = pauseframe;
				}

				// The recording editor is borrowed for this recording and released in finally, so
				// it is returned even if initialization throws.
				var editorGuid = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor("Create Action Movie Clip", Recording);

				try
				{
					IFlashbackEditor editor = StoryFile.CurrentProject.RecordingEditor.Editor;

					// On a new slide both frame fields are still -1, so this reads the action's
					// own start and end frames.
					actionSubFrame.Initialize(editor, ActionStartFrame, ActionEndFrame);

					// Store the guid
					this.actionSubFrameGuid = actionSubFrame.Guid;

					actionSubFrame.SetPosterImage(slideBackground);
				}
				finally
				{
					StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(editorGuid);
				}
			}
		}

        /// <summary>
        /// The getter returns the sub frame's copy-paste correlation Guid, or Guid.Empty with no
        /// sub frame. The setter stores the value as actionSubFrameGuid, which ActionSubFrame
        /// searches by until a shape is cached.
        /// </summary>
        protected override Guid CorrelationGuid
	    {
	        get
	        {
	            return this.ActionSubFrame?.CopyPasteCorrelationGuid ?? Guid.Empty;
            }
	        set
	        {
	            this.actionSubFrameGuid = value;
	        }
	    }

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);

			if (!loaded)
			{
				loaded = true;
			}
		}

		/// <summary>
		/// Reports dirty for this recording's asset when the sub frame and background picture no
		/// longer share a location, the same mismatch UpdateActionSubFrame repairs.
		/// </summary>
		public override bool AssetIsDirty(Guid assetGuid)
		{
		    if (Recording != null &&
		        Recording.AssetGuid == assetGuid &&
		        ActionSubFrame != null &&
                BackgroundPicture != null &&
                ActionSubFrame.Location != BackgroundPicture.Location)
            {
                return true;
            }

		    return base.AssetIsDirty(assetGuid);
		}

		public override void UpdateForAsset(Guid assetGuid)
		{
			base.UpdateForAsset(assetGuid);

			if (Recording != null &&
				Recording.AssetGuid == assetGuid)
            {
                UpdateActionSubFrame();
            }
		}

		/// <summary>
		/// Acts only on a writable project file when the sub frame and background picture have
		/// drifted apart. It re-derives the sub frame location and moves the background to it,
		/// marks the slide dirty and flags the project file as legacy.
		/// </summary>
		public void UpdateActionSubFrame()
		{
			if (Project != null &&
				Project.ProjectFile != null &&
				Project.ProjectFile.ReadOnly == false &&
                ActionSubFrame != null &&
                BackgroundPicture != null &&
                ActionSubFrame.Location != BackgroundPicture.Location)
			{
				ActionSubFrame.InitializeLocation();

				if (BackgroundPicture != null)
					BackgroundPicture.Location = ActionSubFrame.Location;

                MakeDirty(false);

				if (Project != null &&
					Project.ProjectFile != null)
				{
					Project.ProjectFile.LegacyProject = true;
				}
			}
		}

		public ITriggerBase ShowAnimationTrigger
		{
			get { return showAnimationTrigger; }
			set { showAnimationTrigger = value; }
		}

		public ITriggerBase DontShowAnimationTrigger
		{
			get { return dontShowAnimationTrigger; }
			set { dontShowAnimationTrigger = value; }
		}

		public Guid TryHotspotGuid
		{
			get { return tryHotspotGuid; }
			set { tryHotspotGuid = value; }
		}

		/// <summary>
		/// Not cached: every access searches Shapes again for the current TryHotspotGuid.
		/// </summary>
		public IShape TryHotspot
		{
			get { return Shapes.Find(shape => shape.Guid == TryHotspotGuid); }
		}

		/// <summary>
		/// Both known triggers are removed before the matching one is added, so toggling does not
		/// stack copies on the hotspot. The sub frame's timeline visibility and interactivity
		/// follow the same flag. Nothing happens when the hotspot is not found.
		/// </summary>
		public void UpdateShowAnimationTriggers(bool showAnimation)
		{
			if (TryHotspot == null)
				return;

			RemoveExistingAnimationTriggers();

			if (showAnimationTrigger != null && showAnimation)
				TryHotspot.Triggers.Add(showAnimationTrigger);

			if (dontShowAnimationTrigger != null && !showAnimation)
				TryHotspot.Triggers.Add(dontShowAnimationTrigger);

			if (ActionSubFrame != null)
			{
				ActionSubFrame.ShowInTimeline = showAnimation;
				ActionSubFrame.Interactive = showAnimation;
			}
		}

		/// <summary>
		/// Matches by trigger Guid and removes the first hotspot trigger found for each of the two
		/// stored triggers.
		/// </summary>
		private void RemoveExistingAnimationTriggers()
		{
			if (TryHotspot == null)
				return;

			if (showAnimationTrigger != null)
			{
				ITriggerBase existingShowAnimationTrigger = TryHotspot.Triggers.Find(item => item.Guid == showAnimationTrigger.Guid);

				if (existingShowAnimationTrigger != null)
					TryHotspot.Triggers.Remove(existingShowAnimationTrigger);
			}

			if (dontShowAnimationTrigger != null)
			{
				ITriggerBase existingDontShowAnimationTrigger = TryHotspot.Triggers.Find(item => item.Guid == dontShowAnimationTrigger.Guid);

				if (existingDontShowAnimationTrigger != null)
					TryHotspot.Triggers.Remove(existingDontShowAnimationTrigger);
			}
		}
		#endregion
	}
}
