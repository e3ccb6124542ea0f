using static Zaldaren.Enums.TextDirectionExtensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace  Zaldaren.Design.Shapes 
{
	[SerializableAttribute]
	public sealed class ParagraphShape : 
        TimeCollectionItem,
		IParagraphShape,
		IPlayerShape
	{
		#region Fields

		private int start;
		private int end;
        private string text = string.Empty;
        private string formattedtext = string.Empty;

        private RectangleF bounds = RectangleF.Empty;

        private IParagraphs paragraphs;

	    private bool selected;
        private bool hidden;
        private bool locked;

        private ITimeManager cachedRootTimeParent;
	    private ITimeManager cachedTimeParent;
	    
        #endregion Fields 

		#region Constructors

		public ParagraphShape(ITextBoxBase textBox) 
		{
            Initialize(textBox);
		}

	    /// <summary>
	    /// Bounds, selection and the list are not copied. Bounds are rebuilt through AddRectangle.
	    /// </summary>
	    public ParagraphShape(ParagraphShape other, CopyOptions copyOptions): base(other, copyOptions)
	    {
            start = other.start;
            end = other.end;
            text = other.text;
            hidden = other.hidden;
            locked = other.locked;
            formattedtext = other.formattedtext;
        }

        public ParagraphShape(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

	    #endregion Constructors 

		#region Properties

        public Zaldaren.Translation.ILanguage Language { get; set; }

	    public int Start
	    {
            get
            {
                return start;
            }
            set { start = value; }
	    }

	    public int End
	    {
            get
            {
                return end;
            }
            set { end = value; }
	    }

	    public string Text
	    {
	        get { return text; }
            set { text = value; }
	    }

	    public string FormattedText
	    {
            get
            {
                return formattedtext;
            }
            set { formattedtext = value; }
	    }

        public RectangleF Bounds
	    {
            get
            {
                return bounds;
            }
	    }

        /// <summary>
        /// ZOrder = Count - Index. For example, with 3 paragraphs, Index 0 gives 3 and Index 2
        /// gives 1.
        /// </summary>
        public int ZOrder
        {
            get
            {
                return Paragraphs.Count - Index;
            }
        }

	    public int ListItemNumber { get; set; }

	    #endregion Properties 
        #region Methods

        protected override void Initialize()
        {
            if (TextBox != null)
            {
                base.Initialize();
            }
        }

	    public void InvalidateShape()
	    {
	        TextBox?.Invalidate();
	    }

	    public void Reset()
	    {
            bounds = RectangleF.Empty;
	    }
		/// <summary>
		/// Bounds grow as the union of all added rectangles. The first rectangle replaces the empty
		/// value, so an empty origin is never included.
		/// </summary>
		public void AddRectangle(RectangleF r)
        {
            bounds = (bounds.IsEmpty) ? r : RectangleF.Union(bounds, r);
        }

        /// <summary>
        /// Paragraphs are only updated for a non-null owner. After detaching, the previous list is
        /// kept.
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
            get { return paragraphs; }
	        // Setting the list assigns Owner, and the field itself is updated in OnOwnerChanged.
	        set
	        {
	            if (Paragraphs != value)
	            {
                    Owner = value;
	            }
	        }
	    }

        public override bool CanLock => false;

	    /// <summary>
	    /// Showable only with a time parent. A shape parent must also still be owned.
	    /// </summary>
	    public override bool CanShow
	    {
            get
            {
                bool result = base.CanShow && TimeParent != null;

                if (TimeParent is IShape parent)
                {
                    result = result && parent.Owner != null;
                }

                return result;
            }
	    }

        public override string ToString()
        {
            return $"StartTime: {StartTime} EndTime: {EndTime} Index: {Index} Start: {Start} End: {End} Text: {Text}";
        }

        protected override Type TimeLayerContextType => typeof(ParagraphTimeLayerContext);

        private void Initialize(ITextBoxBase textBox)
        {
            base.Initialize();
            Paragraphs = textBox.Paragraphs;
        }
        public ITextBoxBase TextBox => Paragraphs?.TextBox;

        /// <summary>
        /// Hidden paragraphs are not published. Only the paragraph's own flag counts here, not the
        /// text box's.
        /// </summary>
        public bool CanPublish
        {
            get { return !hidden; }
        }
        public override ITimeManagerController TimeManagerController => Slide?.TimeManagerController;

        public override ITimelineService Service => ProjectFile.TimelineService;

        protected override StockImages TimeLayerIconType => StockImages.Paragraphs;

        public IProject Project => TextBox?.Project;

	    private static bwVectorShape CreateStageObjectInstance(DrawingTheme drawingTheme)
	    {
	        bwVectorShape stageobj = new bwVectorShape(drawingTheme)
	        {
	            Id = CommonUtils.GetUniqueKey(Guid.NewGuid()),
	            AccType = eAccType.none
	        };

	        return stageobj;
	    }

	    private bwObjectData CreateObjectDataInstance(Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape stageobj, IPlayerService service)
	    {
	        // Handle Right to Left
            if (TextBox.RightToLeft)
            {
                service.SupportRightToLeft = true;
            }

	        bwObjectData objData = new bwObjectData
	        {
	            VectorData = stageobj.GetVectorData(() => new bwVectorData(), "txt_" + stageobj.Id)
	        };

	        return objData;
	    }

	    /// <summary>
	    /// Position comes from the text box, and size comes from the export bounds. Depth is the
	    /// box depth + Index + 1, so paragraphs stack above their box in index order. Rotation
	    /// pivots about the box centre.
	    /// </summary>
	    private void InitializeStageObject(bwStageObject stageobj, RectangleF bounds)
	    {
	        var location = TextBox.LocationInScrollableParent;

	        location = ImagingHelper.NormalizeRectangle(location);
	        bounds = ImagingHelper.NormalizeRectangle(bounds);

	        float left = location.Left;
	        float top = location.Top;

	        float width = bounds.Width;
	        float height = bounds.Height;

	        stageobj.Id = UniqueKey;
	        stageobj.XPos = (int)Math.Round(left);
	        stageobj.YPos = (int)Math.Round(top);
	        stageobj.Width = (int)Math.Round(width);
	        stageobj.Height = (int)Math.Round(height);
	        stageobj.Depth = TextBox.GetDepth() + Index + 1;
	        stageobj.Rotation = (int)TextBox.Rotation;
	        stageobj.RotateXPos = Math.Abs(location.Width / 2);
	        stageobj.RotateYPos = Math.Abs(location.Height / 2);

	        stageobj.TabEnabled = false;

	        // Must be set -after other properties set, this enables scrolling layout
            stageobj.Scrolling = !(TextBox.Slide is IBaseLayout);
	    }


        /// <summary>
        /// Export normally fills Data, so CreateObjectDataInstance is only a fallback for a stage
        /// object left without data.
        /// </summary>
        public bwStageObject GetStageObject(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide)
        {
            var drawingTheme = TextBox.OverrideDrawingTheme(slide.DrawingTheme);
            var stageobj = CreateStageObjectInstance(drawingTheme);
            stageobj.Tag = this;

            RectangleF bounds = Export(slide, TextBox.Slide.GetImageContext(), service, stageobj);

            InitializeStageObject(stageobj, bounds);

            if (stageobj.Data == null)
            {
                stageobj.Data = CreateObjectDataInstance(stageobj, service);
            }

            TextBox.AddAnimations(service, stageobj);
            TextBox.AddMotionPaths(stageobj);

            return stageobj;
        }

        /// <summary>
        /// Returns the text box's full rectangle, with margins and size, not the paragraph bounds.
        /// The stage object therefore spans the whole box.
        /// </summary>
        private RectangleF Export(bwSlideBase slide, IImageContext imageContext, IPlayerService service, bwStageObject stageObj)
        {
            string text = Text;

            // All line-break forms, including vertical tab, are stripped. The alt text and the
            // variable check then see a single line.
            text = text.Replace(Environment.NewLine, "", StringComparison.Ordinal);
            text = text.Replace("\r\n", "", StringComparison.Ordinal);
            text = text.Replace("\n", "", StringComparison.Ordinal);
            text = text.Replace("\r", "", StringComparison.Ordinal);
            text = text.Replace("\u000B", "", StringComparison.Ordinal);

            var svgEl = stageObj as bwVectorShape;

            svgEl.Data = new bwObjectData
            {
                VectorData = new bwVectorData
                {
                    AltText = AltTextBuilder.CreateString(text, Project.Variables)
                }
            };

            string textId = $"txt_{UniqueKey}";

            // The text data index equals ZOrder - 1. For example, with 3 paragraphs, Index 0 gets
            // 2 and the last gets 0.
            bwTextData nativeTextData = svgEl.AddTextData(textId, string.Empty, (textId, linkId, translationUnitId) => new bwTextData(textId, linkId, translationUnitId, Paragraphs.Count - Index - 1));
            var r = Bounds;

            var angle = this.TextBox.TextDirection.ToAngle();

            // For rotated text direction, paragraph bounds are rotated about the layout centre. At
            // 90 degrees the rotated rectangle is shifted left by the layout width.
            if (angle != 0)
            {
                var layoutBounds = TextBox.CalcLayoutBounds(new RectangleF(0f, 0f, Math.Abs(TextBox.Width), Math.Abs(TextBox.Height)));
                layoutBounds = TextBoxBaseLayer.RotateBoundsForTextDirection(TextBox.TextDirection, layoutBounds);
                r = r.Rotate(angle, layoutBounds.Center());
                if (angle == 90)
                {
                    r.Offset(-layoutBounds.Width, 0f);
                }
            }

            TextBox.ExportAccessibleText(service, TextDocument.ScaleText(TextDocument.SetStart(FormattedText, ListItemNumber), 1f / TextBox.DocumentScaleFactor, null), nativeTextData, textId, r, Point.Round(r.TopLeft()));

            string nativeTextId = svgEl.GetTextId(textId);

            // Variable text is laid out at Bounds and rewrapped for publishing. Static text is
            // painted through the text box layer, along with its hyperlinks and triggers.
            if (HasVariableText(text))
            {
                if (!string.IsNullOrEmpty(nativeTextId))
                {
                    svgEl.Data.VectorData.AddText(nativeTextId, (int)Bounds.X, (int)Bounds.Y, TextBox.Rotation, TextBox.TextShadow, false);
                }

                nativeTextData.Type = TextType.Variable;
                nativeTextData.Width = (int)Bounds.Width;
                nativeTextData.Height = (int)Bounds.Height;

                // Handle variable text!
                string variableText = FormattedText;
                if (Shapes.TextBox.WrapVariableText(Project.Variables.GetVisibleVariableInfo(Slide.RootSlide, true), ref variableText, service, stageObj, GetAbsoluteKey(Slide)))
                {
                    IVarTextData data = TextBox.GetTextForPublish(service, variableText, textId, (int)Math.Abs(Bounds.Width), 1.0f);
                    nativeTextData.VarText = null;
                    nativeTextData.VarTextData = data;
                    nativeTextData.UseDeviceFont = false;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(nativeTextId))
                {
                    int x = 0, y = 0;

                    // The text origin (0,0) is rotated about the layout centre, which is taken
                    // relative to the box location.
                    if (angle != 0)
                    {
                        var stageObjLocation = TextBox.Location.NormalizeRectangle();
                        var layoutBounds = TextBox.LayoutBounds.NormalizeRectangle();

                        int centerX = (int)Math.Round(Math.Abs(layoutBounds.Width / 2f) + layoutBounds.Left - stageObjLocation.Left);
                        int centerY = (int)Math.Round(Math.Abs(layoutBounds.Height / 2f) + layoutBounds.Top - stageObjLocation.Top);

                        var newLocation = ImagingHelper.RotatePoint(new Point(x, y), new Point(centerX, centerY), angle);
                        x = newLocation.X;
                        y = newLocation.Y;
                    }

                    svgEl.Data.VectorData.AddText(nativeTextId, x, y, angle, TextBox.TextShadow, false);
                }

                var rect = TextBox.Location;

                if (TextBox is ITextBox textBox)
                {
                    textBox.AddHyperlinks(stageObj, nativeTextData, textBox.Hyperlinks, Bounds);

                    // Existing events are reused, and the list is only assigned back when triggers
                    // added something. An empty list is never set.
                    List<bwEvent> events = stageObj.Events ?? new List<bwEvent>();

                    textBox.Triggers.Publish(service, events, stageObj, this, null, slide);

                    if (events.Count > 0)
                    {
                        stageObj.Events = events;
                    }

                }

                string displayText = Features.Localization.IsAvailable(false) ? TextBox.GetDisplayTextForLanguage(service.PublishSettings.Language, stageObj.DrawingTheme) : TextBox.GetDisplayText(stageObj.DrawingTheme);

                using (PaintLayerEventArgs args = new PaintLayerEventArgs(imageContext, null, RectangleF.Empty, rect, 0, PaintState.UpdateText | PaintState.InvisibleElements | PaintState.AlternateText, DrawHandleState.InsideBounds, displayText, new MetafileState(null, ShapeStateAdornment.None, null, new PublishTextArgs(service, textId, textId, nativeTextData, Bounds)), null, stageObj.DrawingTheme))
                {
                    args.Language = service.PublishSettings.Language;
                    ((TextBoxBaseLayer)TextBox.Layer).OnPaintText(args);
                }

            }

            return TextBox.GetMargins(TextBox.Location).Inflate(new RectangleF(PointF.Empty, TextBox.Size));
        }

        /// <summary>
        /// True only when the project supports variable text and some reference in the text names
        /// an existing variable. Empty text gives false.
        /// </summary>
        private bool HasVariableText(string text)
        {
            var project = Project;

            if(project.Supports(ProjectFeature.VariableText))
            {
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }

                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, Variables.VarRefRegex,  System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.CultureInvariant))
                {
                    // Uses capture group 1 of the reference pattern. The whole match with '%'
                    // removed is a fallback branch.
                    if (project.Variables.FindByName(m.Groups.Count > 0 ? m.Groups[1].Value : m.Groups[0].Value.Replace("%", "", StringComparison.Ordinal)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
		/// <summary>
		/// The parent is used when it is a player container. Otherwise the slide is used.
		/// </summary>
		public IPlayerContainer GetParentContainer
		{
			get
            {
                return (TextBox.HasParent == false || TextBox.Parent is IPlayerContainer == false) ? TextBox.Slide : TextBox.Parent as IPlayerContainer; 
			}
		}

        public int GetActualStartTime()
        {
            int result = StartTime;

            if (AlwaysShow)
            {
                result = TextBox.GetActualStartTime();
            }

            return result;
        }

        public int GetActualEndTime()
        {
            int result = EndTime;

            if (AlwaysShow || ShowUntilEnd)
            {
                result = TextBox.GetActualEndTime();
            }

            return result;
        }

        /// <summary>
        /// A null language falls back to the default timing. Always-show takes the text box's
        /// start.
        /// </summary>
        public int GetActualStartTimeForLanguage(ILanguage language)
        {
            if (language == null)
            {
                return GetActualStartTime();
            }

            int result = GetStartTimeForLanguage(language);

            if (GetAlwaysShowForLanguage(language))
            {
                result = TextBox.GetActualStartTimeForLanguage(language);
            }

            return result;
        }

        /// <summary>
        /// Always-show or show-until-end takes the text box's end.
        /// </summary>
        public int GetActualEndTimeForLanguage(ILanguage language)
        {
            if (language == null)
            {
                return GetActualEndTime();
            }

            int result = GetEndTimeForLanguage(language);

            if (GetAlwaysShowForLanguage(language) || GetShowUntilEndForLanguage(language))
            {
                result = TextBox.GetActualEndTimeForLanguage(language);
            }

            return result;
        }

        private int TextBoxActualStartTime(ILanguage language)
        {
            if (language != null)
            {
                return TextBox.GetActualStartTimeForLanguage(language);
            }

            return TextBox.GetActualStartTime();
        }

        private int TextBoxActualEndTime(ILanguage language)
        {
            if (language != null)
            {
                return TextBox.GetActualEndTimeForLanguage(language);
            }

            return TextBox.GetActualEndTime();
        }

        private bool AlwaysShowOrShowUntilEndForLanguage(ILanguage language)
        {
            if (language != null)
            {
                return GetAlwaysShowForLanguage(language) || GetShowUntilEndForLanguage(language);
            }

            return AlwaysShow || ShowUntilEnd;
        }

	    /// <summary>
	    /// Public overload computes timings for the default language. It returns false, with
	    /// durations 0 and raw times, when there is no text box or the box is not shown in the
	    /// timeline.
	    /// </summary>
	    public bool CalculateTimings(IParagraphs paragraphs, out int startTime, out int endTime, out int entranceDuration, out int exitDuration)
        {
            return CalculateTimings(paragraphs, null, out startTime, out endTime, out entranceDuration, out exitDuration);
        }

        /// <summary>
        /// Times and durations are in milliseconds. Example: entrance 500, exit 500, 3 paragraphs
        /// and a visible title give count 4, so entranceDur and exitDur are 2000 each and animDur
        /// is 4000. If the box lasts 3000, both scale to 2000/4000*3000/4 = 375. For Index 0,
        /// ZOrder is 3 and ZIndex is 3, so start moves by 1125 and end moves back by 375*(3+1-3) =
        /// 375.
        /// </summary>
        private bool CalculateTimings(IParagraphs paragraphs, ILanguage language, out int startTime, out int endTime, out int entranceDuration, out int exitDuration)
        {
            startTime = GetActualStartTimeForLanguage(language);
            endTime = GetActualEndTimeForLanguage(language);
            entranceDuration = 0;
            exitDuration = 0;

            var parent = TextBox;
            if (parent == null || !parent.ShowInTimeline)
            {
                return false;
            }

            // Show every paragraph for entrance duration
            entranceDuration = (int)(parent.Animations.EntranceDuration ?? TimeSpan.Zero).TotalMilliseconds;
            exitDuration = (int)(parent.Animations.ExitDuration ?? TimeSpan.Zero).TotalMilliseconds;

            // The title counts as one extra slot in the staggering. When it is hidden, ZIndex is
            // lowered by one below, so the slots stay contiguous.
            int hasTitle = parent.Appearance.Visible == false ? 0 : 1;
            int count = paragraphs.Count + hasTitle;

            int entranceDur = entranceDuration;
            int exitDur = exitDuration;

            bool autoCalc = ShouldAutoCalcTiming(paragraphs, language);

            // Calculate entrance/exit by levels
            if (autoCalc)
            {
                if (parent.EntersByFirstLevel)
                {
                    entranceDur *= count;
                }

                if (parent.ExitsByFirstLevel)
                {
                    exitDur *= count;
                }
            }

            int animDur = entranceDur + exitDur;

            int totalDuration = TextBoxActualEndTime(language) - TextBoxActualStartTime(language);
            // Rescaling applies only when auto-timing. Per-paragraph durations are shrunk so the
            // whole staggered sequence fits inside the text box's duration. Dividing by count
            // undoes the earlier multiply.
            if (autoCalc)
            {
                // check if total animation duration has overflowed.
                if (animDur > totalDuration)
                {
                    // calculate new duration - > fit to paragraph duration
                    int uniform = parent.EntersByFirstLevel ? count : 1;
                    entranceDuration = (int)(((float)entranceDur / animDur) * totalDuration / uniform);

                    uniform = parent.ExitsByFirstLevel ? count : 1;
                    exitDuration = (int)(((float)exitDur / animDur) * totalDuration / uniform);
                }
            }

            int ZIndex = ZOrder;

            if (hasTitle == 0)
            {
                ZIndex--;
            }

            // Staggering applies only when every paragraph shares the box's timing. Otherwise each
            // paragraph keeps its own start and end.
            if (autoCalc)
            {
                if (parent.EntersByFirstLevel)
                {
                    // offset by paragraph entrance time
                    startTime += entranceDuration * ZIndex;
                }

                // calculate exit time
                if (parent.ExitsByFirstLevel)
                {
                    endTime -= exitDuration * (paragraphs.Count + hasTitle - ZIndex);
                }
            }

            // last ditch effort to ensure that item is shown!
            if (startTime >= endTime)
            {
                startTime = endTime - 500;
            }

            int duration = endTime - startTime;
            animDur = entranceDuration + exitDuration;

            // The final clamp makes entrance plus exit never exceed the paragraph's visible
            // duration, keeping their ratio.
            if (animDur > duration)
            {
                entranceDuration = (int)(((float)entranceDuration / animDur) * duration);
                exitDuration = (int)(((float)exitDuration / animDur) * duration);
            }

            return true;
        }

	    /// <summary>
	    /// Returns true unless some paragraph's effective start or end differs from the text box's.
	    /// It also returns true when there is no text box or the box is not in the timeline. Times
	    /// are compared per language when one is given.
	    /// </summary>
	    private bool ShouldAutoCalcTiming(IParagraphs paragraphs, ILanguage language)
	    {
            var parent = TextBox;
            if (parent != null && parent.ShowInTimeline)
            {
                int textBoxActualStartTime = TextBoxActualStartTime(language);
                int textBoxActualEndTime = TextBoxActualEndTime(language);

                foreach (IParagraphShape paragraph in paragraphs.AsReadOnly())
                {
                    int paraActualStartTime = paragraph.GetActualStartTimeForLanguage(language);
                    int paraActualEndTime = paragraph.GetActualEndTimeForLanguage(language);

                    if (paraActualStartTime != textBoxActualStartTime || paraActualEndTime != textBoxActualEndTime)
                    {
                        return false;
                    }
                }
            }

	        return true;
	    }

	    /// <summary>
	    /// The path is the text box's slide-relative key with the box's key swapped for this
	    /// paragraph's.
	    /// </summary>
	    private string GetPathRelativeToSlide()
        {
            if (TextBox != null && Slide != null)
            {
                return Slide.GetRelativeKey(TextBox, Slide).Replace(TextBox.UniqueKey, UniqueKey, StringComparison.Ordinal);
            }

            return UniqueKey;
        }

	    /// <summary>
	    /// The language comes from the output type. Alternate uses the publish language and that
	    /// language's paragraph list. Single uses this paragraph's Language and gates every action
	    /// on the runtime language variable. Any other type uses no language.
	    /// </summary>
	    void IPlayerShape.AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            IParagraphs paragraphs = Paragraphs;

            ILanguage language = null;
            if (service.LanguageOutputType == LanguageOutputType.Alternate)
            {
                language = service.PublishSettings.Language;
                paragraphs = TextBox.GetParagraphsForLanguage(language);
            }
            else if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
            {
                language = Language;
            }

            int startTime, endTime, entranceDuration, exitDuration;

            if (!CalculateTimings(paragraphs, language, out startTime, out endTime, out entranceDuration, out exitDuration))
            {
                return;
            }

            var parent = TextBox;
            string path = GetPathRelativeToSlide();

            bool hasShowAction = false;
            bool hasHideAction = false;

            // Exactly one show action is always scheduled at startTime. It uses the entrance
            // animation's id when there is one, and an empty id otherwise.
            if (parent.HasEntranceAnimation)
            {
                hasShowAction = true;

                string butId = parent.Animations.AddEntranceAnimation(stageObj, "Entrance", TimeSpan.FromMilliseconds(entranceDuration));
                bwActShow showAction = PlayerUtils.GetShowAction(path, butId);

                // Language.Name is lower-cased to match the value compared against the language
                // variable. This requires Language to be set in Single mode.
                if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
                {
                    bwActIfThen ifThen = new bwActIfThen(new bwCompare(eCompareOp.eq, Variables.LanguageVariablePropertyPath, eValueType.var, Language.Name.ToLower(), eValueType.str));
                    ifThen.AddThenAction(showAction);
                    timeLine.AddAction(startTime, ifThen);
                }
                else
                {
                    timeLine.AddAction(startTime, showAction);
                }

                parent.AddShowMotionPaths(showAction);
            }

            if (hasShowAction == false)
            {
                bwActShow showAction = PlayerUtils.GetShowAction(path, "");

                if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
                {
                    bwActIfThen ifThen = new bwActIfThen(new bwCompare(eCompareOp.eq, Variables.LanguageVariablePropertyPath, eValueType.var, Language.Name.ToLower(), eValueType.str));
                    ifThen.AddThenAction(showAction);
                    timeLine.AddAction(startTime, ifThen);
                }
                else
                {
                    timeLine.AddAction(startTime, showAction);
                }

                parent.AddShowMotionPaths(showAction);
            }

            // The hide is scheduled at endTime - exitDuration, so the exit animation finishes
            // exactly at endTime.
            if (parent.HasExitAnimation)
            {
                hasHideAction = true;
                string butId = parent.Animations.AddExitAnimation(stageObj, "Exit", TimeSpan.FromMilliseconds(exitDuration));
                bwActHide hideAction = PlayerUtils.GetHideAction(path, butId);

                if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
                {
                    bwActIfThen ifThen = new bwActIfThen(new bwCompare(eCompareOp.eq, Variables.LanguageVariablePropertyPath, eValueType.var, Language.Name.ToLower(), eValueType.str));
                    ifThen.AddThenAction(hideAction);
                    timeLine.AddAction(endTime - exitDuration, ifThen);
                }
                else
                {
                    timeLine.AddAction(endTime - exitDuration, hideAction);
                }

                parent.AddHideMotionPaths(hideAction);
            }

            // Without an exit animation, a plain hide is added at endTime, unless the paragraph is
            // always shown or shown until the end. In that case it stays visible.
            if (hasHideAction == false && AlwaysShowOrShowUntilEndForLanguage(language) == false)
            {
                bwActHide hideAction = PlayerUtils.GetHideAction(path, "");

                if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
                {
                    bwActIfThen ifThen = new bwActIfThen(new bwCompare(eCompareOp.eq, Variables.LanguageVariablePropertyPath, eValueType.var, Language.Name.ToLower(), eValueType.str));
                    ifThen.AddThenAction(hideAction);
                    timeLine.AddAction(endTime, ifThen);
                }
                else
                {
                    timeLine.AddAction(endTime, hideAction);
                }

                parent.AddHideMotionPaths(hideAction);
            }
        }

	    void IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
	    {
	    }

        public void OnWrite(IPlayerService service, bwStageObject stageObj)
        {
        }

	    protected override XName XName
        {
            get
            {
                return "p";
            }
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement xele = base.CreateXElement(writer);
            xele.Add(new XAttribute("start", start),
                new XAttribute("end", end),
                new XAttribute("hide", hidden),
                new XAttribute("lock", locked),
                new XElement("text", text),
                new XElement("fmtText", formattedtext));

            return xele;
        }

        /// <summary>
        /// Each attribute and element must exist. Casting a missing attribute, or reading Value of
        /// a missing element, throws.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            start = (int)xelement.Attribute("start");
            end = (int)xelement.Attribute("end");
            hidden = (bool)xelement.Attribute("hide");
            locked = (bool)xelement.Attribute("lock");

            text = xelement.Element("text").Value;
            formattedtext = xelement.Element("fmtText").Value;
        }

        private ParagraphShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("start", start);
            info.AddValue("end", end);
            info.AddValue("text", text);
            info.AddValue("hidden", hidden);
            info.AddValue("locked", locked);
            info.AddValue("formattedtext", formattedtext);
        }

        /// <summary>
        /// Each entry is claimed by the base first, then matched by name. Unknown names return
        /// false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            else if (Serialization.GetInt32(entry, c, "start", ref start))
            {
                return true;
            }
            else if (Serialization.GetInt32(entry, c, "end", ref end))
            {
                return true;
            }
            else if (Serialization.GetString(entry, c, "text", ref text))
            {
                return true;
            }
            else if (Serialization.GetBoolean(entry, c, "hidden", ref hidden))
            {
                return true;
            }
            else if (Serialization.GetBoolean(entry, c, "locked", ref locked))
            {
                return true;
            }
            else if (Serialization.GetString(entry, c, "formattedtext", ref formattedtext))
            {
                return true;
            }
           
            return false;
        }

	    /// <summary>
	    /// The name mirrors the text, and assignments are ignored.
	    /// </summary>
	    public override string Name
	    {
		    get
		    {
                return Text;
		    }
            set
            {
            }
	    }

	    public override bool Selected
	    {
		    get
		    {
			    return selected;
		    }
	    }

	    public override void Select(ulong reason)
	    {
		    selected = true;
	    }

	    public override void Deselect(ulong reason)
	    {
		    selected = false;
	    }

        /// <summary>
        /// The key has the form slideKey.outerParent.innerParent.paragraphKey. Each parent is
        /// inserted at the same position, so ancestors found later end up in front.
        /// </summary>
        public override string GetAbsoluteKey(object context)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(Slide.GetAbsoluteKey(context));
            builder.Append('.');

            var textBox = TextBox;
            if (textBox != null && textBox.HasParent)
            {
                int insertPos = builder.Length;
                for (IShape parent = textBox.Parent; parent != null; parent = parent.Parent)
                {
                    builder.Insert(insertPos, ".");
                    builder.Insert(insertPos, parent.UniqueKey);
                }
            }

            builder.Append(UniqueKey);

            return builder.ToString();
        }


	    /// <summary>
	    /// While editing a conditional end time, a separate flag is read and written. Otherwise, a
	    /// paragraph counts as hidden if it or its text box is hidden.
	    /// </summary>
	    public override bool Hidden
	    {
            get
            {
                if (EditingConditionalEndTime)
                {
                    return HiddenDuringConditionalEndTime;
                }
                else if ((TextBox != null))
                {
                    return this.hidden || TextBox.InternalHidden;
                }
                else
                {
                    return hidden;
                }
            }
            set
            {
                if (EditingConditionalEndTime)
                {
                    this.HiddenDuringConditionalEndTime = value;
                }
                else
                {
                    if (this.hidden != value)
                    {
                        AddHistory(Properties.Resources.HiddenChangeTransactionName);
                        hidden = value;

                        TextBox.MakeDirty(false);
                    }

                    // Unhiding a paragraph also unhides its text box. Without this, the getter
                    // would still report it hidden.
                    if (!hidden && TextBox != null)
                    {
                        TextBox.Hidden = false;
                    }
                }
            }
	    }

        public override bool Locked
        {
            get
            {
                if (TextBox != null)
                {
                    return locked || TextBox.Locked;
                }

                return locked;
            }
            set
            {
                if (locked != value)
                {
                    AddHistory(Properties.Resources.LockChangeTransactionName);
                    locked = value;
                }

                // Unlocking a paragraph also unlocks its text box, because the getter ORs both.
                if (!locked && TextBox != null)
                {
                    TextBox.Locked = false;
                }
            }
        }

        public override IList<ITime> GetChildrenAsITime()
        {
            return TimelineService.Empty;
        }

        public override bool HasChildren
        {
            get { return false; }
        }

	    /// <summary>
	    /// The result is cached and recomputed only when TimeParent changes. The walk up to the
	    /// slide keeps the last, that is outermost, sub-slide found. It falls back to the slide
	    /// when there is none.
	    /// </summary>
	    public override ITimeManager RootTimeParent
	    {
	        get
	        {
	            if (cachedRootTimeParent == null || TimeParent != cachedTimeParent)
	            {
	                cachedRootTimeParent = null;

	                ITimeManager parent = TimeParent;

	                while (parent != Slide)
	                {
	                    if (parent is ISubSlide subSlide)
	                    {
	                        cachedRootTimeParent = subSlide as ITimeManager;
	                    }

	                    // The walk stops at the first ancestor that is not an ITime. Without this,
	                    // it would loop forever on a parent chain that never reaches the slide.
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

	    public ISlideBase Slide => TextBox?.Slide;

	    public override ITimeManager TimeParent => TextBox as ITimeManager;

	    #endregion Methods 
	}
}
