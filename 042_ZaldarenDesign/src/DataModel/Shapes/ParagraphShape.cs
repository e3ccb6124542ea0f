/*
 * Wraps a ParagraphModel as a timeline item inside a text box's paragraph collection. It exposes
 * the paragraph's start, end, text, hidden and locked state, and builds a player stage object for
 * publishing. The owning collection is cached in a field, set by OnOwnerChanged or filled lazily
 * by Paragraphs. The text box, slide and project are all reached through that collection, so most
 * members need the paragraph to be attached. When publishing, GetStageObject builds and positions
 * the stage object. AddPlayerEvents then uses CalculateTimings, with GetActualStartTime,
 * GetActualEndTime and ShouldAutoCalcTiming, to give each paragraph its share of the box's
 * entrance and exit time by its ZOrder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using static Zaldaren.Design.Triggers.Variables;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Collections;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Player;

namespace Zaldaren.Design.DataModel.Shapes
{
    [Serializable]
    public sealed partial class ParagraphShape : TimeCollectionItem<ParagraphModel>, IParagraphShape,
        IParagraphShapeItem, IPlayerShape
    {
        /// <summary>
        /// Cached owning collection; OnOwnerChanged refreshes it when a new non-null owner arrives,
        /// and the Paragraphs getter fills it from Owner when it is still null.
        /// </summary>
        private IParagraphs paragraphs;
        /// <summary>
        /// Local selection flag, set by Select and cleared by Deselect; the reason argument plays
        /// no part.
        /// </summary>
        private bool selected;

        /// <summary>
        /// Gets or sets a value indicating the beginning of the time block
        /// </summary>
        public int Start
        {
            get => Model.Start;
            set => Model.Start = value;
        }

        /// <summary>
        /// Gets or sets a value indicating the end of the time block
        /// </summary>
        public int End
        {
            get => Model.End;
            set => Model.End = value;
        }

        /// <summary>
        /// Gets or sets the text associated with the time block
        /// </summary>
        public string Text
        {
            get => Model.Text;
            // The setter writes into the Text of Model.Text viewed as a ModelLeafTextElement
            // instead of assigning Model.Text itself.
            set => ((ModelLeafTextElement)Model.Text).Text = value;
        }

        
        /// <summary>
        /// Gets or sets the text associated with the time block
        /// </summary>
        public string FormattedText
        {
            get => Model.FormattedText;
            set => ((ModelLeafTextElement)Model.FormattedText).Text = value;
        }

        public RectangleF Bounds => bounds;

        /// <summary>
        /// Starts empty and is rebuilt by Reset followed by AddRectangle calls.
        /// </summary>
        private RectangleF bounds = RectangleF.Empty;
        
        // Z is always the opposite as the index.  first index = last z (end of timeline), last index = first Z (beginning of timeline)
        public int ZOrder => Paragraphs.Count - Index;

        // The number to display when the list style is list item based.
        public int ListItemNumber { get; set; }

        public void Reset()
        {
            bounds = RectangleF.Empty;
        }

        /// <summary>
        /// The first rectangle replaces the empty bounds instead of being united with them, since a
        /// union with the empty rectangle at (0,0) would stretch to the origin: (10,10,5,5) would
        /// become (0,0,15,15).
        /// </summary>
        public void AddRectangle(RectangleF r)
        {
            if (bounds.IsEmpty)
            {
                bounds = r;
                return;
            }

            bounds = RectangleF.Union(bounds, r);
        }

        /// <summary>
        /// When the owner becomes null the cache is left as it was, so Paragraphs keeps returning
        /// the previous collection; a non-null owner that is not IParagraphs sets the cache to
        /// null.
        /// </summary>
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);

            if (Owner != null)
            {
                paragraphs = Owner as IParagraphs;
            }
        }


        public IParagraphs Paragraphs
        {
            get => paragraphs ?? (paragraphs = Owner as IParagraphs);
            // Assigning goes through Owner; the getter reads the collection back from the cache
            // or, failing that, from Owner.
            set
            {
                if (Paragraphs != value)
                {
                    Owner = value;
                }
            }
        }

        protected override TimeLayerContextModel CreateTimeLayerContextModel()
        {
            return new ParagraphTimeLayerContextModel();
        }

        /// <summary>
        /// Null whenever the paragraph is not in a collection, which is why most callers below use
        /// null-conditional access.
        /// </summary>
        public ITextBoxBase TextBox => Paragraphs?.TextBox;

        
        

        public override bool CanLock => false;
        /// <summary>
        /// A paragraph can be shown only if it has a time parent, and that parent is not a shape
        /// already removed from its owner.
        /// </summary>
        public override bool CanShow => base.CanShow && TimeParent != null && !(TimeParent is IShape shape && shape.Owner == null);

        /// <summary>
        /// Retrieves reference to the "slide project" of this layout shape
        /// </summary>
        public IProject Project => TextBox?.Project;

        public override string ToString()
        {
            return string.Format("StartTime: {0} EndTime: {1} Index: {2} Start: {3} End: {4} Text: {5}",
                StartTime, EndTime, Index, Start, End, Text);
        }

        /// <summary>
        /// Paragraphs are drawn as part of their box, so repainting means invalidating the whole
        /// box; does nothing while detached.
        /// </summary>
        public void InvalidateShape()
        {
            TextBox?.Invalidate();
        }

        /// <summary>
        /// textBox must be non-null, because the private Initialize overload reads its Paragraphs.
        /// </summary>
        public ParagraphShape(ITextBoxBase textBox, ParagraphModel model) : base(model)
        {
            Initialize(textBox);
        }


        /// <summary>
        /// Skips base initialization while no box is reachable. The constructor calls
        /// base.Initialize through the private overload before Paragraphs is assigned, because at
        /// that point this check would see a null TextBox and skip it.
        /// </summary>
        protected override void Initialize()
        {
            // for serializations
            if (TextBox != null)
            {
                base.Initialize();
            }
        }

        
        private void Initialize(ITextBoxBase textBox)
        {
            base.Initialize();

            Paragraphs = textBox.Paragraphs;
        }

   
        /// <summary>
        /// Only the paragraph's own hidden flag counts here; the box's hidden state is not
        /// consulted.
        /// </summary>
        public bool CanPublish => !Model.IsHidden;

        public override ITimeManagerController TimeManagerController => Slide?.TimeManagerController;


        public override ITimelineService Service => ProjectFile.TimelineService;

        protected override StockImages TimeLayerIconType => StockImages.Paragraph;


        #region Rendering

        /// <summary>
        /// The GUID-based Id only lives while Export runs in GetStageObject; InitializeStageObject
        /// then replaces it with UniqueKey.
        /// </summary>
        private bwVectorShape CreateStageObjectInstance(DrawingTheme drawingTheme)
        {
            return new bwVectorShape(drawingTheme) { Id = CommonUtils.GetUniqueKey(Guid.NewGuid()), AccType = Bridgewater.Player.Accessibility.eAccType.text };
        }

        /// <summary>
        /// A right-to-left box sets the service flag; nothing here clears it again. The vector data
        /// name is "txt_" followed by the stage object's Id, which is UniqueKey by the time
        /// GetStageObject calls this.
        /// </summary>
        private bwObjectData CreateObjectDataInstance(bwVectorShape stageobj, IPlayerService service)
        {
            if (TextBox.RightToLeft)
            {
                service.SupportRightToLeft = true;
            }
            
            return  new bwObjectData
            {
                VectorData = stageobj.GetVectorData(service.Factory.CreateVectorData, "txt_" + stageobj.Id)
            };
        }

        /// <summary>
        /// Position comes from the box's location in its scrollable parent, and size from the
        /// paragraph's own measured bounds. Rotation uses the box's angle about the box's centre,
        /// so every paragraph turns with its box.
        /// </summary>
        private void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, bwSlideBase slide)
        {
            var bnds = TextBox.LocationInScrollableParent;
            
            bnds = bnds.NormalizeRectangle();
            bounds = bounds.NormalizeRectangle();

            float xPos = bnds.Left;
            float yPos = bnds.Top;
            float width = bounds.Width;
            float height = bounds.Height;
            
            stageobj.Id = UniqueKey;
            // Math.Round rounds midpoints to even: 10.5 becomes 10 and 11.5 becomes 12.
            stageobj.XPos = (int)Math.Round(xPos);
            stageobj.YPos = (int)Math.Round(yPos);
            stageobj.Width = (int)Math.Round(width);
            stageobj.Height = (int)Math.Round(height);
            // Paragraphs stack above the box in index order: with box depth 5, index 0 gets depth
            // 6 and index 2 gets depth 8.
            stageobj.Depth = TextBox.GetDepth() + Index + 1;
            stageobj.Rotation = (int)TextBox.Rotation;
            stageobj.RotateXPos = Math.Abs(bnds.Width / 2);
            stageobj.RotateYPos = Math.Abs(bnds.Height / 2);
            stageobj.TabEnabled = false;
            
            // Paragraphs on a layout slide are not marked as scrolling.
            stageobj.Scrolling = !(TextBox.Slide is IBaseLayout);
        }

        /// <summary>
        /// Order matters: Export measures bounds using the temporary stage object,
        /// InitializeStageObject then fixes its Id and placement, and only then is data created.
        /// Data is created only if Export left it null. Tag links the stage object back to this
        /// paragraph.
        /// </summary>
        public bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide)
        {
            var stageobj = CreateStageObjectInstance(TextBox.OverrideDrawingTheme(slide.DrawingTheme));
            stageobj.Tag = this;
            
            // Determine position more accurately than the drawing code
            var bounds = Export(slide, TextBox.Slide.GetImageContext(), service, stageobj);

            // Initialize the final position and draw order of the stage object
            InitializeStageObject(stageobj, bounds, service, slide);

            // The actual formatting of the shape is in here.
            if (stageobj.Data == null)
            {
                stageobj.Data = CreateObjectDataInstance(stageobj, service);
            }

            // Animation style
            TextBox.AddAnimations(stageobj);

            // Motion paths
            TextBox.AddMotionPaths(stageobj);

            return stageobj;
        }

        /// <summary>
        /// Returns true at the first reference that names an existing project variable. Returns
        /// false when the project lacks the feature, when the text is null or empty, or when no
        /// referenced name is found.
        /// </summary>
        private bool HasVariableText(string text)
        {
            if (Project.Supports(ProjectFeature.VariableText))
            {
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }

                var matches = Regex.Matches(text, VariableTextRef.VarRefRegex,
                RegexOptions.Multiline | RegexOptions.CultureInvariant);

                foreach (Match match in matches)
                {
                    var variable =
                        Project.Variables.FindByName(match.Groups.Count > 0
                            ? match.Groups[1].Value
                            : match.Groups[0].Value.Replace("%", ""));

                    if (variable != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public IPlayerContainer GetParentContainer
        {
            get
            {
                // Uses the box's parent when that parent is a player container, otherwise the
                // box's slide.
                if (TextBox.HasParent
                    && TextBox.Parent is IPlayerContainer)
                {
                    return TextBox.Parent as IPlayerContainer;
                }

                return TextBox.Slide;
            }
        }

        public int GetActualStartTime()
        {
            var startTime = StartTime;
            // An always-shown paragraph starts with its box instead of at its own start time.
            if (AlwaysShow)
            {
                startTime = TextBox.GetActualStartTime();
            }

            return startTime;
        }

        public int GetActualEndTime()
        {
            var endTime = EndTime;
            // Paragraphs set to always show or to show until the end both end with their box.
            if (AlwaysShow || ShowUntilEnd)
            {
                endTime = TextBox.GetActualEndTime();
            }

            return endTime;
        }

        /// <summary>
        /// Will autocalc timings honouring the box's timings
        /// </summary>
        public bool CalculateTimings(out int startTime, out int endTime, out int entranceDuration, out int exitDuration)
        {
            //some initial calculations
            startTime = GetActualStartTime();
            // If the method returns false, the out values keep these actual start and end times
            // and zero durations.
            endTime = GetActualEndTime();
            entranceDuration = 0;
            exitDuration = 0;

            //try and convert into a text box
            var txt = TextBox;

            // No timings when the paragraph is detached or its box is not shown on the timeline.
            if (txt == null || !txt.ShowInTimeline)
            {
                return false;
            }

            //get entrance / exit duration of box
            entranceDuration = (int)(txt.Animations.EntranceDuration ?? TimeSpan.Zero).TotalMilliseconds;
            exitDuration = (int)(txt.Animations.ExitDuration ?? TimeSpan.Zero).TotalMilliseconds;

            //initialize some values
            var itc = txt.Appearance.Visible != false ? 1 : 0; //number of item that is in line with the box animation
            // A visible box takes one slot in the sequence ahead of its paragraphs: 3 paragraphs
            // in a visible box give 4 slots.
            var nb = Paragraphs.Count + itc; //number of items in the sequence
            var duration = entranceDuration; //duration of an item
            var ed = exitDuration; //exit duration of an item
            var autoCalc = ShouldAutoCalcTiming();

            if (autoCalc)
            {
                //do we need to calculate the proper duration for each item in the entrance sequence?
                if (txt.EntersByFirstLevel)
                {
                    // Under auto-calculation, the box-level duration is per item, so the whole
                    // entrance sequence lasts duration times the slot count.
                    duration = duration * nb;
                }

                //do we need to calculate the proper duration for each item in the exit sequence?
                if (txt.ExitsByFirstLevel)
                {
                    ed = ed * nb;
                }
            }

            //OK let's start
            var oldDuration = duration + ed;
            var newDuration = txt.GetActualEndTime() - txt.GetActualStartTime();

            // If the full sequences do not fit the box's span, each per-item duration is scaled
            // down. Example: 500 ms entrance and exit, 4 slots, both by first level, box from 0 to
            // 3000: sequences total 4000, so each becomes 2000/4000*3000/4 = 375.
            if (autoCalc && oldDuration > newDuration)
            {
                //apply the entrance animation duration
                var sp = txt.EntersByFirstLevel ? nb : 1;
                entranceDuration = (int)((float)duration / (float)(oldDuration) * newDuration / sp);

                //apply the exit animation duration if needed
                var ep = txt.ExitsByFirstLevel ? nb : 1;
                exitDuration = (int)((float)(ed) / (float)oldDuration * newDuration / (ep));
            }

            //time to decide startTime

            //the relative Z index of the box offsetted by 1
            var rz = ZOrder;
            // With an invisible box no slot is reserved for it, so the slot position drops by one:
            // 3 paragraphs give slots 2, 1 and 0 instead of 3, 2 and 1.
            if (itc == 0)
            {
                rz--;
            }

            if (autoCalc)
            {
                //does this paragraph start the same time as its box ?
                if (txt.EntersByFirstLevel)
                {
                    // Continuing the 375 ms example, index 0 has ZOrder 3, so it starts at 1125
                    // and ends at 3000-375*(4-3) = 2625; index 2 has ZOrder 1, so it runs from 375
                    // to 1875. Lower indexes therefore appear later.
                    startTime += (entranceDuration * rz);
                }

                //does this paragraph end the same time than its box ?
                if (txt.ExitsByFirstLevel)
                {
                    endTime -= exitDuration * ((Paragraphs.Count + itc) - rz);
                }
            }

            // An empty or inverted window becomes a 500 ms window that ends at endTime.
            if (startTime >= endTime)
            {
                startTime = endTime - 500;
            }

            var shapeTime = endTime - startTime;

            //verify in case often items if the animation.duration is not more prominent than the item time
            //if so we will adjust it
            oldDuration = entranceDuration + exitDuration;
            // Entrance and exit are scaled in proportion to fit the paragraph's own window: 400
            // plus 400 in a 500 ms window becomes 250 each.
            if (oldDuration > shapeTime)
            {
                entranceDuration = (int)((float)(entranceDuration) / (float)oldDuration * shapeTime);
                exitDuration = (int)((float)(exitDuration) / (float)oldDuration * shapeTime);
            }

            return true;
        }

        /// <summary>
        /// Checks if the box provides a default timing.
        /// </summary>
        private bool ShouldAutoCalcTiming()
        {
            // Auto-distribution applies only when every paragraph's actual start and end match the
            // box's. One paragraph with its own timing turns it off for all of them. It is also
            // reported as applicable when there is no box or the box is off the timeline.
            var tx = TextBox;

            if (tx != null && tx.ShowInTimeline)
            {
                var txStart = tx.GetActualStartTime();
                var txEnd = tx.GetActualEndTime();

                foreach (var paragraph in Paragraphs.AsReadOnly())
                {
                    var start = paragraph.GetActualStartTime();
                    var end = paragraph.GetActualEndTime();
                    if (start != txStart || end != txEnd)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private string GetPathRelativeToSlide()
        {
            if (TextBox != null && Slide != null)
            {
                // Takes the box's key path relative to the slide and swaps every occurrence of the
                // box's key for this paragraph's key, so player actions address the paragraph in
                // the box's place.
                return Slide.GetRelativeKey(TextBox, Slide).Replace(TextBox.UniqueKey, UniqueKey);
            }

            return UniqueKey;
        }

        public override bool Hidden
        {
            get
            {
                // While a conditional end time is being edited, a separate flag is read and
                // written, and the model is left untouched.
                if (EditingConditionalEndTime)
                {
                    return HiddenDuringConditionalEndTime;
                }

                if (TextBox != null)
                {
                    // A paragraph also counts as hidden when its box is internally hidden.
                    return Model.IsHidden || TextBox.InternalHidden;
                }

                return Model.IsHidden;
            }
            set
            {
                if (EditingConditionalEndTime)
                {
                    HiddenDuringConditionalEndTime = value;
                    return;
                }

                if (Model.IsHidden != value)
                {
                    // The change is passed to RegisterUndo as a setter lambda, a getter and the
                    // new value; the setter also marks the box dirty.
                    this.RegisterUndo(oldValue =>
                    {
                        Model.IsHidden = oldValue;
                        TextBox.MakeDirty();
                    }, () => Model.IsHidden, value, Resources.HiddenChangeTransactionName);
                }

                if (!Model.IsHidden && TextBox != null)
                {
                    // Since a hidden box hides its paragraphs through the getter, unhiding a
                    // paragraph also unhides its box.
                    TextBox.Hidden = false;  // we must disable the parent too 
                }

            }
        }

        /// <summary>
        /// Same pattern as Hidden: a locked box locks its paragraphs, and unlocking a paragraph
        /// unlocks its box; unlike Hidden, the box is not marked dirty.
        /// </summary>
        public override bool Locked
        {
            get
            {
                if (TextBox != null)
                {
                    return Model.IsLocked || TextBox.Locked;
                }

                return Model.IsLocked;
            }
            set
            {
                if (Model.IsLocked != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        Model.IsLocked = oldValue;
                    }, () => Model.IsLocked, value, Resources.LockChangeTransactionName);
                }

                if (!Model.IsLocked && TextBox != null)
                {
                    TextBox.Locked = false;  // we must disable the parent too 
                }
            }
        }



        void IPlayerShape.AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            // Nothing is added for a detached paragraph or one whose box is not on the timeline.
            if (!CalculateTimings(out var startTime, out var endTime, out var entranceDuration, out var exitDuration))
            {
                return;
            }

            var tx = TextBox;

            var relativeboxKey = GetPathRelativeToSlide();

            // Add Show Events

            bool hasEntrance = false;
            bool hasExit = false;

            // Add Entrance

            if (tx.HasEntranceAnimation)
            {
                hasEntrance = true;
                // Add animations to the params
                var name = tx.Animations.AddEntranceAnimation(stageObj, "Entrance",
                    TimeSpan.FromMilliseconds(entranceDuration));

                var showaction = PlayerUtils.GetShowAction(relativeboxKey, name);
                timeLine.AddAction(startTime, showaction);
                tx.AddShowMotionPaths(showaction);
            }

            // A show action is always added at startTime, with an empty animation name when the
            // box has no entrance.
            if (!hasEntrance)  // if we don't have the actions show/hide, the text band on the timeline will not be synchronized 
            {
                var showaction = PlayerUtils.GetShowAction(relativeboxKey, "");
                timeLine.AddAction(startTime, showaction);
                tx.AddShowMotionPaths(showaction);
            }
                

            // Add Exit 
            if (tx.HasExitAnimation)
            {
                hasExit = true;
                // Add animations to the params
                var name = tx.Animations.AddExitAnimation(stageObj, "Exit", TimeSpan.FromMilliseconds(exitDuration));

                var showaction = PlayerUtils.GetHideAction(relativeboxKey, name);
                // The hide action starts exitDuration early so the exit animation finishes exactly
                // at endTime.
                timeLine.AddAction(endTime - exitDuration, showaction);
                tx.AddHideMotionPaths(showaction);
            }

            // Without an exit animation, a plain hide at endTime is added only for paragraphs not
            // meant to stay until their box goes.
            if (!hasExit && !AlwaysShow && !ShowUntilEnd)
            {
                var showaction = PlayerUtils.GetHideAction(relativeboxKey, "");
                timeLine.AddAction(endTime, showaction);
                tx.AddHideMotionPaths(showaction);
            }
        }

        void IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
        {
        }

        #endregion

        public void OnWrite(IPlayerService service, bwStageObject stageObj)
        {
        }


        #region Serialization

        /// <summary>
        /// Entry names matched when reading older serialized data.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Start = "start";
            public const string End = "end";
            public const string Text = "text";
            public const string Hidden = "hidden";
            public const string Locked = "locked";
            public const string FormattedText = "formattedtext";
        }

        private ParagraphShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The base class gets the first chance at each entry, then the keys are tried in order;
        /// the first that claims the entry ends the search, and false means no key matched.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, SerializationConstants.Start, Model.Start))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, SerializationConstants.End, Model.End))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, SerializationConstants.Text, Model.Text))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, SerializationConstants.Hidden, Model.IsHidden))
            {
                return true;
            }
            if (Serialization.GetBoolean(entry, c, SerializationConstants.Locked, Model.IsLocked))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, SerializationConstants.FormattedText, Model.FormattedText))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region IKeyFrameItem

        /// <summary>
        /// The name is the paragraph text; assignments are ignored.
        /// </summary>
        public override string Name
        {
            get => Model.Text;
            set { }
        }

        public override bool Selected => selected;

        public override void Select(ulong reason)
        {
            selected = true;
        }

        public override void Deselect(ulong reason)
        {
            selected = false;
        }

        /// <summary>
        /// The key is the slide's key, then the box's parent chain from outermost to innermost,
        /// then this paragraph's key. The box's own key is not included. Each parent is inserted at
        /// the same position, so later, outer parents end up in front: "S.G1.G2.P".
        /// </summary>
        public override string GetAbsoluteKey(object context)
        {
            var b = new StringBuilder();
            b.Append(Slide.GetAbsoluteKey(context));
            b.Append(".");

            //find path to last parent
            var shape = TextBox;

            if (shape != null && shape.HasParent)
            {
                int index = b.Length;
                for (IShape parent = shape.Parent; parent != null; parent = parent.Parent)
                {
                    b.Insert(index, ".");
                    b.Insert(index, parent.UniqueKey);
                }
            }

            
            b.Append(UniqueKey);
            
            return b.ToString();
        }

        #endregion


        /// <summary>
        /// Paragraphs are leaves on the timeline.
        /// </summary>
        public override IList<ITime> GetChildrenAsITime() => TimelineService.Empty;

        public override bool HasChildren => false;

        /// <summary>
        /// Recomputed only when TimeParent differs from the one cached. The walk climbs from
        /// TimeParent toward the slide, and each sub-slide met overwrites the result, so the
        /// outermost sub-slide below the slide wins. The walk stops at the first non-ITime parent
        /// and otherwise falls back to the slide.
        /// </summary>
        public override ITimeManager RootTimeParent
        {
            get
            {
                if (cachedRootTimeParent == null || TimeParent != cachedTimeParent)
                {
                    cachedRootTimeParent = null;

                    var parent = TimeParent;
                    while (!ReferenceEquals(parent, Slide))
                    {
                        if (parent is ISubSlide subSlide)
                        {
                            cachedRootTimeParent = subSlide as ITimeManager;
                        }

                        if (!(parent is ITime time))
                        {
                            break;
                        }

                        parent = time.TimeParent;
                    }

                    if (cachedRootTimeParent == null)
                    {
                        cachedRootTimeParent = Slide as ITimeManager;
                    }

                    cachedTimeParent = TimeParent;
                }

                return cachedRootTimeParent;
            }
        }

        /// <summary>
        /// Caches for RootTimeParent, valid while TimeParent is unchanged.
        /// </summary>
        ITimeManager cachedRootTimeParent;
        ITimeManager cachedTimeParent;

        public ISlideBase Slide => TextBox?.Slide;

        /// <summary>
        /// The box is the time parent only when it implements ITimeManager; otherwise this is null
        /// and CanShow is false.
        /// </summary>
        public override ITimeManager TimeParent => TextBox as ITimeManager;
    }
}
