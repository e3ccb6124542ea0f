/*
 * Represents one recorded user action as a slide whose state lives in an ActionSlideModel, with
 * lazily rebuilt caches for the action, its sub-frame shape and two animation triggers. A new
 * slide clones the action, uses the pause frame as its background frame and, for click or window
 * actions, creates an action sub-frame shape inside a bracketed editor session. Fine-tuning edits
 * arrive through IActionContainer: Commit stores ShowAnimation, runs the video or screenshot pass,
 * and swaps triggers on the try hotspot when the setting changed. Older saved projects are mapped
 * entry by entry into the model in LegacySetObjectData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Accessibility.Shapes;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Project;
using ElbeLia.Player;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using ElbeLia.SubFrame;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Instances;
using ElbeLia.DataModel.Shapes.SubFrame;
using ElbeLia.Capture.Recording;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace ElbeLia.DataModel.Slides
{
    [Serializable]
    public sealed class ActionSlide : exRecordingSlide<ActionSlideModel>, IActionSlide, IDeserializationCallback, IActionContainer
    {
        /// <summary>
        /// Entry names read from older serialized projects; each is matched in LegacySetObjectData.
        /// </summary>
        static class SerializationConstants
        {
            public const string Action = "action";
            public const string ActionSubFrameGuid = "actionSubFrameGuid";
            public const string ActionStartFrame = "actionStartFrame";
            public const string ActionEndFrame = "actionEndFrame";
            public const string OriginalBackgroundImageFrame = "originalBackgroundImageFrame";
            public const string ShowAnimation = "showAnimation";
            public const string ShowAnimationTrigger = "showAnimationTrigger";
            public const string DontShowAnimationTrigger = "dontShowAnimationTrigger";
            public const string TryHotspotGuid = "tryHotspotGuid";
        }

        /// <summary>
        /// Cached stock image for the action's event; filled on first EventIcon read.
        /// </summary>
        private Image eventIcon;
        /// <summary>
        /// Cache of the action built from the model; null means Action rebuilds it on next read.
        /// </summary>
        private IAction action;
        /// <summary>
        /// Cache of the sub-frame shape; resolved from Model.Action.SubFrameGuid when null.
        /// </summary>
        private IActionSubFrameShape actionSubFrame;
        private bool loaded;
        private ITriggerBase showAnimationTrigger;
        private ITriggerBase dontShowAnimationTrigger;
        /// <summary>
        /// ShowAnimation value in force after the last Commit, starting true; compared with new
        /// data to detect a toggle that needs trigger and event updates.
        /// </summary>
        bool lastShowAnimation = true;

        /// <summary>
        /// Order matters: Action must be set before AddActionSubFrame, which reads it through
        /// RequiresSubFrame, ActionStartFrame and ActionEndFrame.
        /// </summary>
        public ActionSlide(IRecording recording, IAction action, ISlides slides, Bitmap slideBackground, int pauseframe) : base(recording, slideBackground, slides, new ActionSlideModel())
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            //  clone this action just in case we need to modify start/end
            Action = (IAction)action.Clone();

            Slides = slides;

            //  give it a decent size so folks can see the thumbnails in the browser as they make their selections
            this.TotalDuration = 4000;

            //	user preferences
            AdvanceMode = AdvanceMode.OnClick;

            // Both frames start at the pause frame; OriginalBackgroundImageFrame keeps the
            // starting value while BackgroundImageFrame may later move.
            OriginalBackgroundImageFrame = pauseframe;
            BackgroundImageFrame = pauseframe;
            // Uses the caller's action for the rectangle; the clone stored above feeds the frame
            // range.
            AddActionSubFrame(slideBackground, pauseframe, action.RecordingRectangle);
        }

        public ActionSlide(ActionSlideModel model) : base(model)
        {
        }

        public override bwSlide GetSlideObject(IPlayerService service)
        {
            return base.GetSlideObject(service);
        }

        protected override bool BackgroundIsZoomCompatible => true;

        //IDeserializationCallback
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            //  slide fixup things
            if (!loaded)
            {
                loaded = true;
            }

        }

        private ActionSlide(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Returns true when an entry was consumed; the base gets first pick, then each known entry
        /// is tried in turn, and false lets other handlers see unknown entries.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            object value;

            // Action (moved to model)
            if ((value = entry.GetValue(SerializationConstants.Action)) != null)
            {
                // Old saved projects kept the action object itself. It is put into the cache
                // field and, when it exposes a model, into the model as well.
                action = (IAction)value;
                if (action is IModelElementProvider provider)
                {
                    Model.Action.Action = provider.Model as ActionBaseModel;
                }
                return true;
            }

            // GetSimpleValue reports whether the entry matched this name and, if so, writes the
            // converted value into the given model field.
            if (entry.GetSimpleValue<Guid>(c, SerializationConstants.ActionSubFrameGuid, Model.Action.SubFrameGuid))
            {
                return true;
            }

            if (entry.GetSimpleValue<int>(c, SerializationConstants.ActionStartFrame, Model.Action.StartFrame))
            {
                return true;
            }

            if (entry.GetSimpleValue<int>(c, SerializationConstants.ActionEndFrame, Model.Action.EndFrame))
            {
                return true;
            }

            if (entry.GetSimpleValue<int>(c, SerializationConstants.OriginalBackgroundImageFrame, Model.OriginalBackgroundImageFrame))
            {
                return true;
            }

            if (entry.GetSimpleValue<bool>(c, SerializationConstants.ShowAnimation, Model.ShowAnimation))
            {
                return true;
            }

            // Old trigger objects are turned into XML inside the model, and the cache is cleared
            // so the ShowAnimationTrigger getter rebuilds it from that XML.
            if ((value = entry.GetValue(SerializationConstants.ShowAnimationTrigger)) != null)
            {
                var trigger = (ITriggerBase)value;
                Model.ShowAnimationTrigger = new ActionSlideShowAnimationTriggerModel()
                {
                    InnerElement = trigger.CreateXElement(Document.EmptyWriter.Empty, XName.Get("ShowAnimationTrigger"))
                };
                showAnimationTrigger = null;
                return true;
            }

            if ((value = entry.GetValue(SerializationConstants.DontShowAnimationTrigger)) != null)
            {
                var trigger = (ITriggerBase)value;
                Model.DontShowAnimationTrigger = new ActionSlideDontShowAnimationTriggerModel()
                {
                    InnerElement = trigger.CreateXElement(Document.EmptyWriter.Empty, XName.Get("DontShowAnimationTrigger"))
                };
                dontShowAnimationTrigger = null;
                return true;
            }

            if (entry.GetSimpleValue<Guid>(c, SerializationConstants.TryHotspotGuid, Model.TryHotspotGuid))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the shared image once; when the action reports StockImages.None it returns null
        /// and checks again on every read.
        /// </summary>
        public override Image EventIcon
        {
            get
            {
                if (eventIcon == null && Action.EventIcon != StockImages.None)
                {
                    eventIcon = StockResources.GetSharedImage(Action.EventIcon);
                }

                return eventIcon;
            }
        }

        /// <summary>
        /// Mouse drawing follows ActionHelper.IsKeyboardAction for the current action's type.
        /// </summary>
        protected override bool DrawMouse => ActionHelper.IsKeyboardAction(Action.ActionType);

        /// <summary>
        /// The model is the source of truth: the getter builds the action from Model.Action.Action
        /// on demand, and the setter writes the model only when the value exposes one, then drops
        /// the cache so the next read rebuilds it.
        /// </summary>
        public IAction Action
        {
            get
            {
                return action ?? (action = ActionFactory.Create(Model.Action.Action));
            }
            set
            {
                if (value is IModelElementProvider provider)
                {
                    Model.Action.Action = provider.Model as ActionBaseModel;
                }

                action = null;
            }
        }

        public override void DrawPublishBackground(Graphics g, ExportBackgroundEventArgs e, RectangleF clipRect, IImageContext context, bool hideBackgroundGraphics)
        {
            this.DrawBackground(g, clipRect, context, e.DrawingTheme, hideBackgroundGraphics, e.Scrubbing, null);
        }

        IRecordingBase IActionContainer.Recording => Recording;


        /// <summary>
        /// Returns a new list on each call, empty when Slides is null, holding every slide that is
        /// an IActionContainer, this one included, sorted by Index ascending; List.Sort is not
        /// stable, so equal indices keep no fixed order.
        /// </summary>
        public List<IActionContainer> GetActionContainers()
        {
            if (Slides == null)
            {
                return new List<IActionContainer>();
            }

            List<IActionContainer> list = new List<IActionContainer>();

            foreach (var slide in Slides)
            {
                if (slide is IActionContainer container)
                {
                    list.Add(container);
                }
            }

            //	sort based on recording index
            list.Sort(delegate (IActionContainer item1, IActionContainer item2)
            {
                return item1.Index.CompareTo(item2.Index);
            });

            return list;
        }

        public override bool ShowAnimation
        {
            get => Model.ShowAnimation;
            set => Model.ShowAnimation = value;
        }

        
        /// <summary>
        /// A stored value of -1 means no override, so the action's own start frame is used.
        /// Example: action starts at 120 and model holds -1, so reads give 120; setting 120 stores
        /// nothing, while setting 130 stores and logs 130.
        /// </summary>
        public int ActionStartFrame
        {
            get
            {
                if (Model.Action.StartFrame != -1)
                {
                    return Model.Action.StartFrame.Value;
                }

                return OriginalActionStartFrame;
            }
            set
            {
                if (ActionStartFrame != value)
                {
                    Model.Action.StartFrame = value;

                    Loggers.Capture.LogInformation($"ActionSlide '{this.Name}': ActionStartFrame set to {Model.Action.StartFrame}");
                }
            }
        }

        /// <summary>
        /// Same override rule as ActionStartFrame: -1 falls back to the action's end frame, and
        /// only a change to the effective value is stored and logged.
        /// </summary>
        public int ActionEndFrame
        {
            get
            {
                if (Model.Action.EndFrame != -1)
                {
                    return Model.Action.EndFrame.Value;
                }

                return OriginalActionEndFrame;
            }
            set
            {
                if (ActionEndFrame != value)
                {
                    Model.Action.EndFrame = value;

                    Loggers.Capture.LogInformation($"ActionSlide '{this.Name}': ActionEndFrame set to {Model.Action.EndFrame}");
                }
            }
        }

        /// <summary>
        /// Frames as recorded in the action itself, or 0 when there is no action.
        /// </summary>
        public int OriginalActionStartFrame => Action?.StartFrame ?? 0;

        public int OriginalActionEndFrame => Action?.EndFrame ?? 0;

        public override int OriginalBackgroundImageFrame
        {
            get => Model.OriginalBackgroundImageFrame;
            set => Model.OriginalBackgroundImageFrame = value;
        }

        /// <summary>
        /// Whether the given fine-tuning data needs a commit; a ShowAnimation toggle since the last
        /// Commit is passed on as needing the show-animation event.
        /// </summary>
        bool IActionContainer.RequiresUpdate(IActionData actionData)
        {
            bool requiresShowAnimationEvent = lastShowAnimation != actionData.ShowAnimation;

            return RequiresActionFineTuningUpdate(actionData, requiresShowAnimationEvent);
        }

        /// <summary>
        /// The toggle is measured against lastShowAnimation before that field is updated, so the
        /// fine-tuning pass and the trigger swap both see the change.
        /// </summary>
        void IActionContainer.Commit(IFlashbackEditor editor, IActionData actionData, IProgress progress, int progressBeforeStep, float stepScale)
        {
            ShowAnimation = actionData.ShowAnimation;

            bool requiresShowAnimationEvent = lastShowAnimation != ShowAnimation;

            if (ShowAnimation)
            {
                CommitVideoFineTuning(editor, actionData, requiresShowAnimationEvent, progress, progressBeforeStep, stepScale);
            }
            else
            {
                CommitScreenshotFineTuning(editor, actionData, requiresShowAnimationEvent, progress, progressBeforeStep, stepScale);
            }

            if (ShowAnimation != lastShowAnimation)
            {
                UpdateShowAnimationTriggers(ShowAnimation);
            }

            lastShowAnimation = ShowAnimation;
            
            this.MakeDirty(true);

            // Reports the end of this step. Example: progressBeforeStep 40 and stepScale 0.25 give
            // 40 + 25 = 65.
            progress.UpdateProgress(progressBeforeStep + (int)Math.Round(100 * stepScale));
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
        /// Moves this slide's background to just after the previous slide's action, unless the user
        /// picked the frame or the slides come from different recordings.
        /// </summary>
        public void ReactToPreviousSlidesActionFineTuningUpdate(IFlashbackEditor editor, IStorylineRecordingSlide previousRecordingSlide)
        {
            if (BackgroundImageFrameEditedByUser)
            {
                return;
            }

            var previousRecording = previousRecordingSlide.Recording;

            if (previousRecording != null && Recording != null && Recording.Guid != previousRecording.Guid)
            {
                return;
            }

            var previousActionContainer = previousRecordingSlide.GetActionContainer();
            var currentActionContainer = GetActionContainer();

            if (previousActionContainer != null && currentActionContainer != null)
            {
                int previousActionEndFrame = previousActionContainer.ActionEndFrame;

                // Nothing to do when the previous action already ends before the current
                // background frame.
                if (previousActionEndFrame < BackgroundImageFrame)
                {
                    return;
                }

                int currentActionStartFrame = currentActionContainer.ActionStartFrame;

                // One frame past the previous action's end, capped at this action's start.
                // Example: previous end 200, current start 250 gives 201; with start 190 it gives
                // 190.
                int newPreviousActionContainerEndFrame = Math.Min(previousActionEndFrame + 1, currentActionStartFrame);

                // The screenshot is disposed when the block ends, after being handed to the
                // background picture and the sub-frame poster.
                using (var screenshot = editor.GetScreenshotFromFrame(newPreviousActionContainerEndFrame, false))
                {
                    if (BackgroundPicture != null)
                    {
                        BackgroundImageFrame = newPreviousActionContainerEndFrame;
                        BackgroundPicture.SetImage(screenshot);
                    }

                    ActionSubFrame?.SetPosterImage(screenshot);
                }
            }
        }

        /// <summary>
        /// Only click and window actions get a sub-frame shape.
        /// </summary>
        public bool RequiresSubFrame => Action is IClickAction || Action is IWindowAction;

        //  This actionSubFrame is also a video shape and its used
        //  to display an flash output media in contextof the
        //  slide On Complete Zoom category.
        public IActionSubFrameShape ActionSubFrame
        {
            get
            {
                // Looks the shape up by the stored Guid; with an empty Guid or no Shapes it stays
                // null and the lookup is retried on each read.
                if (actionSubFrame == null && Model.Action.SubFrameGuid != Guid.Empty && Shapes != null)
                {
                    actionSubFrame = (IActionSubFrameShape)Shapes.Find(item => item.Guid == Model.Action.SubFrameGuid);
                }
                return actionSubFrame;
            }
        }


        private void AddActionSubFrame(Bitmap slideBackground, int pauseframe, Rectangle recordingRectangle)
        {
            // Runs once per slide: skipped when no sub-frame is needed or one already exists.
            if (RequiresSubFrame && actionSubFrame == null)
            {
                actionSubFrame = ShapeFactory.Create<ActionSubFrame>((shape) =>
                {
                    shape.Initialize(this, Recording, recordingRectangle);
                });
                ActionSubFrame.InitializeLocation();

                //	let the background picture shape know the location of the the ActionSubFrame
                if (BackgroundPicture != null)
                {
                    BackgroundPicture.Location = ActionSubFrame.Location;
                }

                // -1 means no pause frame, so the shape's pause-frame settings are left as they
                // are.
                if(pauseframe != -1)
                {
                    actionSubFrame.UsesPauseFrame = true;
                    actionSubFrame.PauseFrame = pauseframe;
                }

                //	hook up the editor so the flash shape can get back to the editor just in case
                //	this shape needs to fine tune anything
                object identifier = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor("Create Action Movie Clip", Recording);
                try
                {
                    var editor = StoryFile.CurrentProject.RecordingEditor.Editor;

                    //	we need to render a flash output media for the original actions
                    //	zoom, pan...because of sharpness, we don't pad this either
                    actionSubFrame.Initialize(editor, ActionStartFrame, ActionEndFrame);
                    // Stores the shape's Guid so ActionSubFrame can find the shape again after the
                    // cache is empty, such as after reload.
                    Model.Action.SubFrameGuid = ((IShape)actionSubFrame).Guid;
                    actionSubFrame.SetPosterImage(slideBackground);
                }
                finally
                {
                    StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(identifier);
                }
            }
        }


        /// <summary>
        /// Reading returns the sub-frame's copy-paste correlation Guid, or Guid.Empty without one;
        /// writing sets the model's sub-frame Guid.
        /// </summary>
        protected override Guid CorrelationGuid
        {
            get => ActionSubFrame?.CopyPasteCorrelationGuid ?? Guid.Empty;
            set => Model.Action.SubFrameGuid = value;
        }

        /// <summary>
        /// For this slide's recording asset, a sub-frame not aligned with the background picture
        /// counts as dirty; every other case defers to the base.
        /// </summary>
        public override bool AssetIsDirty(Guid assetGuid)
        {
            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                if (ActionSubFrame != null && BackgroundPicture != null)
                {
                    if (ActionSubFrame.Location != BackgroundPicture.Location)
                    {
                        return true;
                    }
                }
            }

            return base.AssetIsDirty(assetGuid);
        }

        /// <summary>
        /// The base update runs first; the sub-frame is realigned only for the slide's own
        /// recording asset.
        /// </summary>
        public override void UpdateForAsset(Guid assetGuid)
        {
            base.UpdateForAsset(assetGuid);

            if (Recording != null && Recording.AssetGuid == assetGuid)
            {
                UpdateActionSubFrame();
            }
        }

        /// <summary>
        /// Works only on a writable project file. When sub-frame and background locations differ,
        /// it recomputes the sub-frame location, copies it to the background, marks the slide dirty
        /// and flags the project file as legacy.
        /// </summary>
        public void UpdateActionSubFrame()
        {
            if (Project != null && Project.ProjectFile != null && Project.ProjectFile.ReadOnly == false)
            {
                // The locations are compared only when both the sub-frame and the background exist.
                if (ActionSubFrame != null && BackgroundPicture != null && ActionSubFrame.Location != BackgroundPicture.Location)
                {
                    ActionSubFrame.InitializeLocation();

                    //	let the background picture shape know the location of the the ActionSubFrame
                    if (BackgroundPicture != null)
                    {
                        BackgroundPicture.Location = ActionSubFrame.Location;
                    }
                    MakeDirty(false);

                    if(Project != null && Project.ProjectFile != null)
                    {
                        Project.ProjectFile.LegacyProject = true;
                    }
                }
            }
        }


        //====================================================
        //	ShowAnimationTrigger, DontShowAnimationTrigger, and TryHotspotGuid
        //====================================================

        public ITriggerBase ShowAnimationTrigger
        {
            // Built from the model's XML on first read and cached; the setter stores the trigger
            // as XML, or null to clear it, and drops the cache.
            get => showAnimationTrigger ?? (showAnimationTrigger = ClassFactory.CreateTrigger(Model.ShowAnimationTrigger));
            set
            {
                if (value != null)
                {
                    Model.ShowAnimationTrigger = new ActionSlideShowAnimationTriggerModel()
                    {
                        InnerElement = value.CreateXElement(Document.EmptyWriter.Empty, XName.Get("ShowAnimationTrigger"))
                    };
                }
                else
                {
                    Model.ShowAnimationTrigger = null;
                }

                showAnimationTrigger = null;
            }
        }

        public ITriggerBase DontShowAnimationTrigger
        {
            get => dontShowAnimationTrigger ?? (dontShowAnimationTrigger = ClassFactory.CreateTrigger(Model.DontShowAnimationTrigger));
            set
            {
                if (value != null)
                {
                    Model.DontShowAnimationTrigger = new ActionSlideDontShowAnimationTriggerModel()
                    {
                        InnerElement = value.CreateXElement(Document.EmptyWriter.Empty, XName.Get("DontShowAnimationTrigger"))
                    };
                }
                else
                {
                    Model.DontShowAnimationTrigger = null;
                }

                dontShowAnimationTrigger = null;
            }
        }

        public Guid TryHotspotGuid
        {
            get => Model.TryHotspotGuid;
            set => Model.TryHotspotGuid = value;
        }

        /// <summary>
        /// Looked up among the shapes by TryHotspotGuid on every read; null when no shape matches.
        /// </summary>
        public IShape TryHotspot => Shapes.Find(shape => shape.Guid == TryHotspotGuid);

        /// <summary>
        /// Without a try hotspot nothing changes, sub-frame flags included. Otherwise both triggers
        /// are removed first, so only the one matching showAnimation is left attached.
        /// </summary>
        public void UpdateShowAnimationTriggers(bool showAnimation)
        {
            if (TryHotspot == null)
            {
                return;
            }

            RemoveExistingAnimationTriggers();

            if (ShowAnimationTrigger != null & showAnimation)
            {
                TryHotspot.Triggers.Add(ShowAnimationTrigger);
            }

            if (DontShowAnimationTrigger != null && !showAnimation)
            {
                TryHotspot.Triggers.Add(DontShowAnimationTrigger);
            }

            //  If we are not showing the animation...don't show it in the timeline and don't
            //  allow it to be interacted with
            if (ActionSubFrame != null)
            {
                ActionSubFrame.ShowInTimeline = showAnimation;
                ActionSubFrame.Interactive = showAnimation;
            }
        }

        /// <summary>
        /// Matches hotspot triggers by Guid, so removal doesn't depend on holding the same trigger
        /// instance that was added.
        /// </summary>
        private void RemoveExistingAnimationTriggers()
        {
            if (TryHotspot == null)
            {
                return;
            }

            if (ShowAnimationTrigger != null)
            {
                ITriggerBase found = TryHotspot.Triggers.Find(item => item.Guid == ShowAnimationTrigger.Guid);
                if (found != null)
                {
                    TryHotspot.Triggers.Remove(found);
                }
            }


            if (DontShowAnimationTrigger != null)
            {
                ITriggerBase found = TryHotspot.Triggers.Find(item => item.Guid == DontShowAnimationTrigger.Guid);
                if (found != null)
                {
                    TryHotspot.Triggers.Remove(found);
                }
            }
        }
    }
}
