/*
 * Models one recorded user action on top of a TModel kept by HistoryCollectionItem. The
 * constructor copies capture data into the model, and most properties then read or write that
 * model, some tidying values as they go. GetActionDescription fills a localized caption template
 * as plain text or RTF. LegacySetObjectData loads older serialized data into the model, and
 * WriteXml writes the action as a single Action element. Two fields are shared across calls: the
 * recording, which many members skip when it is null, and a cached font descriptor that is cleared
 * whenever the model's font changes.
 */
using Zaldaren.Capture.InputEvents;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording;
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design;
using Zaldaren.Design.Extensions;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Actions.Model.ActionTypes;
using ElbeLia.Capture.Actions.Model.Slides;
using ElbeLia.Capture.Actions.StoryboardHTML;
using ElbeLia.Capture.Interfaces;
using ElbeLia.DataModel.Extensions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    /// <summary>
    /// Abstract, and generic over its model type; subclasses supply interactivity, the icon and
    /// slide creation, and CompareTo sorts actions by CreatedIndex.
    /// </summary>
    [Serializable]
    public abstract class ActionBase<TModel> : HistoryCollectionItem<TModel>, IRecordingAction
        where TModel : ActionBaseModel, new()
    {
        /// <summary>
        /// Kept outside the model; set by the capture constructor or the Recording setter, and null
        /// makes descriptions empty and lets CanPublish and InRecordingRegion return true.
        /// </summary>
        private IRecording recording;
        /// <summary>
        /// Lazily built from Model.ControlFont; setting it to null makes the next ControlFont read
        /// rebuild it from the model.
        /// </summary>
        private IFontDescriptor controlFont;

        public abstract bool Interactive { get; }

        public abstract StockImages EventIcon { get; }

        /// <summary>
        /// Returns an array, so one action can produce more than one slide.
        /// </summary>
        public abstract ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid, ITrainingSettings trainingSettings, ISlide previousSlide);

        /// <summary>
        /// Each call makes a new Id. The name passes through ParseName. The font goes through the
        /// private ControlFont setter, so it is stored in the model in serialized form.
        /// </summary>
        protected ActionBase(IRecording recording, IActionCreateInfo info)
        {
            this.recording = recording;
            Model.Id = Guid.NewGuid();
            Model.Handle = (int)info.WindowHandle;
            Model.Name = ParseName(info.Name);
            Model.Role = (int)info.Role;
            Model.Type = info.ActionType;
            Model.ActionTime = info.ActionTime;
            Model.StartFrame = info.StartFrame;
            Model.EndFrame = info.EndFrame;
            Model.ControlLocation.Value = info.ControlLocation;
            Model.CursorPosition.Value = info.CursorPosition;
            Model.BackgroundColor = info.ControlBackgroundColor;
            ControlFont = info.ControlFont;
            Model.ForegroundWindowHandle = (int)info.ForegroundWindowHandle;
            Model.CreatedIndex = info.Index;
            Model.RecordingRectangle.Value = info.RecordingRect;
        }

        /// <summary>
        /// Returns null or empty unchanged. Returns "" if any character fails the font generator's
        /// IsCharacterInRange, and otherwise returns the name as given; a single out-of-range
        /// character empties the whole name.
        /// </summary>
        private static string ParseName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;

            bool isAscii = true;
            var generator = new Zaldaren.SwfGen.FontGenerator();

            foreach (char c in name)
            {
                if (!generator.IsCharacterInRange(c))
                {
                    isAscii = false;
                    break;
                }
            }

            if (!isAscii)
            {
                // set name to empty since it's not supported
                return "";
            }

            return name;
        }

        /// <summary>
        /// Default argument {0} for descriptions; subclasses override this and the value below to
        /// change what the caption shows.
        /// </summary>
        public virtual string ActionDescriptionControlName
        {
            get { return Name; }
        }

        public virtual string ActionDescriptionControlValue
        {
            get { return ""; }
        }

        /// <summary>
        /// Plain-text caption with no option variant (option 0).
        /// </summary>
        public virtual string ActionDescription(string languageCode)
        {
            return GetActionDescription(languageCode, false, false, 0, ActionDescriptionControlName, ActionDescriptionControlValue);
        }

        public virtual string ActionDescriptionRTF(string languageCode)
        {
            return GetActionDescription(languageCode, true, false, 0, ActionDescriptionControlName, ActionDescriptionControlValue);
        }

        /// <summary>
        /// Looks up a template by language, role, action type and option, then fills {0} with
        /// zeroArg and {1} with oneArg, RTF-escaped and bolded when isRTF is set. Returns "" when
        /// there is no recording or no template.
        /// </summary>
        protected virtual string GetActionDescription(string languageCode, bool isRTF, bool hasOptions, int option, string zeroArg, string oneArg)
        {
            if (Recording == null) return "";

            var result = StoryFile.CaptureCaptions.GetDescription(languageCode, Role, ActionType, hasOptions, option);

            if (!string.IsNullOrEmpty(result))
            {
                // A control name of "0" is treated as no name, so the placeholder is simply
                // dropped.
                if (zeroArg == "0")
                {
                    zeroArg = "";
                }

                if (isRTF)
                {
                    // Measured before escaping; escaping adds no newlines, so the result is the
                    // same either way.
                    var isMultiline = !String.IsNullOrEmpty(zeroArg) && zeroArg.Contains("\n");

                    // RTF Escape curly braces and backslashes
                    if (!String.IsNullOrEmpty(zeroArg))
                    {
                        // Backslashes are doubled first so the backslashes added before braces
                        // next are not doubled again.
                        zeroArg = zeroArg.Replace(@"\", @"\\");
                        zeroArg = zeroArg.Replace("{", @"\{");
                        zeroArg = zeroArg.Replace("}", @"\}");
                    }


                    // Single is handled by storyboard
                    if (isMultiline)
                    {
                        // Multiline text is bolded without quotes; for "a\nb" the result is \b
                        // a\nb \b0.
                        zeroArg = String.IsNullOrEmpty(zeroArg) ? "" : @"\b " + zeroArg + " \\b0";
                    }
                    else 
                    {
                        // Single-line text is bolded inside quote marks, so OK becomes "\b OK\b0"
                        // with the quotes included.
                        zeroArg = String.IsNullOrEmpty(zeroArg) ? "" : "\"" + @"\b " + zeroArg + "\\b0" + "\"";
                    }
                }
                else
                {
                    // Leaves non-empty text as it is and turns null into "".
                    zeroArg = String.IsNullOrEmpty(zeroArg) ? "" : zeroArg;
                }

                if (isRTF)
                {
                    var isMultiline = !String.IsNullOrEmpty(oneArg) && oneArg.Contains("\n");

                    // RTF Escape curly braces and backslashes
                    if (!String.IsNullOrEmpty(oneArg))
                    {
                        oneArg = oneArg.Replace(@"\", @"\\");
                        oneArg = oneArg.Replace("{", @"\{");
                        oneArg = oneArg.Replace("}", @"\}");
                    }


                    // Single is handled by storyboard
                    if (isMultiline)
                    {
                        oneArg = String.IsNullOrEmpty(oneArg) ? "" : @"\b " + oneArg + " \\b0";
                    }
                    else
                    {
                        oneArg = String.IsNullOrEmpty(oneArg) ? "" : "\"" + @"\b " + oneArg + "\\b0" + "\"";
                    }                    

                }
                else
                {
                    oneArg = String.IsNullOrEmpty(oneArg) ? "" : oneArg;
                }

                // With both placeholders present, both arguments are filled even if one is empty.
                if (result.Contains("{1}") && result.Contains("{0}"))
                {
                    result = string.Format(result, zeroArg, oneArg);
                } 
                else if (result.Contains("{0}"))
                {
                    // With only {0}, oneArg stands in when zeroArg is empty. A template that has
                    // {1} but no {0} is never formatted; its {1} is removed below.
                    if (!string.IsNullOrEmpty(zeroArg))
                    {
                        result = string.Format(result, zeroArg);
                    }
                    else if (string.IsNullOrEmpty(zeroArg) && !string.IsNullOrEmpty(oneArg))
                    {
                        result = string.Format(result, oneArg);
                    }
                }
                
                // Clears placeholders left unfilled, for example "Click the {0} button" with both
                // arguments empty.
                result = result.Replace("{0}", "");
                result = result.Replace("{1}", "");

                // Closes the gap left by a removed placeholder: "Click the  button" becomes "Click
                // the button". A single pass turns three spaces into two, not one.
                result = result.Replace("  ", " ");
            }
            else
                result = "";

            return result;
        }



        /// <summary>
        /// Wraps an existing model without touching the recording or the font cache.
        /// </summary>
        protected ActionBase(TModel model) : base(model)
        {
        }

        protected ActionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Calls the base first, then passes each legacy key with its matching model field to
        /// GetSimpleValue.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            info.GetSimpleValue<Guid>("id", Model.Id);
            info.GetSimpleValue<int>("hwnd", Model.Handle);
            info.GetSimpleValue<DateTime>("actionTime", Model.ActionTime);
            info.GetSimpleValue<int>("role", Model.Role);
            info.GetSimpleValue<string>("name", Model.Name);
            info.GetSimpleValue("actionType", Model.Type);
            info.GetSimpleValue<int>("startFrame", Model.StartFrame);
            info.GetSimpleValue<int>("endFrame", Model.EndFrame);
            info.GetSimpleValue("controlLocation", Model.ControlLocation);
            info.GetSimpleValue("cursorPosition", Model.CursorPosition);
            info.GetSimpleValue("backgroundColor", Model.BackgroundColor);
            info.GetSimpleValue<int>("foregroundWindowHandle", Model.ForegroundWindowHandle);
            info.GetSimpleValue<int>("createdIndex", Model.CreatedIndex);
            info.GetSimpleValue("recordingRectangle", Model.RecordingRectangle);

            // The legacy font is read as an object and stored as XML named ControlFont, the same
            // form the ControlFont setter writes.
            var fd = info.GetValue("controlFont", typeof(object)) as IFontDescriptor;
            if (fd != null)
            {
                Model.ControlFont = new FontDescriptorModel
                {
                    InnerElement = fd.CreateXElement(
                        Zaldaren.Design.Document.EmptyWriter.Empty,
                        "ControlFont")
                };
            }
            // Cleared so the next ControlFont read rebuilds from the freshly loaded model.
            controlFont = null;

            // A null or missing tooltip array leaves the model's tooltips as they were.
            var tt = info.GetValue("tooltips", typeof(object)) as ITooltipAction[];
            if (tt != null)
            {
                SetTooltips(tt);
            }
        }

        /// <summary>
        /// The values match the literal keys read in LegacySetObjectData.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Id = "id";
            public const string Handle = "hwnd";
            public const string ActionTime ="actionTime";
            public const string Role = "role";
            public const string Name = "name";
            public const string ActionType = "actionType";
            public const string StartFrame = "startFrame";
            public const string EndFrame = "endFrame";
            public const string ControlLocation = "controlLocation";
            public const string CursorPosition = "cursorPosition";
            public const string BackgroundColor = "backgroundColor";
            public const string ForegroundWindowHandle = "foregroundWindowHandle";
            public const string CreatedIndex = "createdIndex";
            public const string RecordingRectangle = "recordingRectangle";
            public const string ControlFont = "controlFont";
            public const string Tooltips = "tooltips";
        }

        /// <summary>
        /// Writes one Action element whose values come from ToString, so ActionTime follows the
        /// current culture's format. ID is left out when skipUniqueIDs is set, and ControlFont is
        /// written only when the getter returns non-null.
        /// </summary>
        public void WriteXml(XmlWriter w, bool skipUniqueIDs)
        {
            w.WriteStartElement("Action");
            w.WriteAttributeString("Index", Index.ToString());
            w.WriteAttributeString("CreatedIndex", CreatedIndex.ToString());
            w.WriteAttributeString("ActionType", ActionType.ToString());
            w.WriteAttributeString("ActionTime", ActionTime.ToString());

            if (!skipUniqueIDs)
            {
                w.WriteAttributeString("ID", ID.ToString());
            }

            w.WriteAttributeString("HWnd", WindowHandle.ToString());
            w.WriteAttributeString("Name", Name);
            w.WriteAttributeString("Role", Role.ToString());
            w.WriteAttributeString("StartFrame", StartFrame.ToString());
            w.WriteAttributeString("EndFrame", EndFrame.ToString());
            w.WriteAttributeString("ControlLocation", ControlLocation.ToString());
            w.WriteAttributeString("CursorPosition", CursorPosition.ToString());
            w.WriteAttributeString("CursorEndPosition", CursorEndPosition.ToString());
            w.WriteAttributeString("BackgroundColor", BackgroundColor.ToString());

            if (ControlFont != null)
            {
                w.WriteAttributeString("ControlFont", ControlFont.ToString());
            }

            // Called before the element is closed, so subclass attributes land on this same Action
            // element.
            WriteAdditionalXmlProperties(w);

            w.WriteEndElement();
        }

        /// <summary>
        /// In Assessment mode the slide keeps its existing name.
        /// </summary>
        protected void SetSlideName(ISlide slide, string text, RecordingMode recordingMode)
        {
            // Don't set slide name if KnowledgeCheck autoclassification turned off.
            if (recordingMode != RecordingMode.Assessment)
            {
                slide.SetName(text);
            }
        }

        /// <summary>
        /// The default adds nothing.
        /// </summary>
        protected virtual void WriteAdditionalXmlProperties(XmlWriter w)
        {

        }

        /// <summary>
        /// Null when the owner is not an IActions.
        /// </summary>
        public IActions Actions => Owner as IActions;

        public IntPtr ForegroundWindowHandle => (IntPtr)Model.ForegroundWindowHandle.Value;

        public IntPtr WindowHandle => (IntPtr)Model.Handle.Value;

        public DateTime ActionTime => Model.ActionTime;

        public int CreatedIndex => Model.CreatedIndex;

        /// <summary>
        /// Each read strips NUL characters and writes the cleaned name back to the model, so
        /// reading Name can change the model.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.Name) && Model.Name.Value.Contains('\0'))
                    Model.Name = Model.Name.Value.Replace("\0", "");

                return Model.Name;
            }
        }

        /// <summary>
        /// A role below None, or ControlCloaked, becomes None only when the action has a name;
        /// without a name the raw value is returned.
        /// </summary>
        public AccessibilityHelper.Role Role
        {
            get
            {
                var result = (AccessibilityHelper.Role)Model.Role.Value;
                if (result < AccessibilityHelper.Role.None || result == AccessibilityHelper.Role.ControlCloaked)
                {
                    if (!String.IsNullOrEmpty(Name))
                    {
                        result = AccessibilityHelper.Role.None;
                    }
                }

                return result;
            }
        }

        public IRecording Recording { get => recording; set => recording = value; }

        public Guid ID => Model.Id;

        public Rectangle RecordingRectangle { get => Model.RecordingRectangle; set => Model.RecordingRectangle.Value = value; }
        
        public ActionType ActionType { get => Model.Type; set => Model.Type = value; }

        /// <summary>
        /// An empty RecordingRectangle marks a legacy action; the region then comes from the
        /// recording, or the answer is true when there is none. Example: with region (0,0,800,600),
        /// cursor (900,100) and control (780,50,40,20), the cursor is outside but the control
        /// overlaps, so the result is true.
        /// </summary>
        protected virtual bool InRecordingRegion(IFlashbackEditor editor)
        {
            var recordingRegion = RecordingRectangle;

            // legacy actions 
            if (recordingRegion == Rectangle.Empty)
            {
                if (Recording == null) return true;
                recordingRegion = Recording.GetRecordingRectangle(this);
            }

            // is the mouse within the rectangle, or does the control location overlap?
            return recordingRegion.Contains(CursorPosition) || recordingRegion.IntersectsWith(ControlLocation);
        }

        /// <summary>
        /// Reads clamp negative values to 0, but the setter compares against the raw model value.
        /// With the model at -5, StartFrame reads 0, and setting it to 0 still stores 0 and raises
        /// PropertyChanged.
        /// </summary>
        public int StartFrame
        {
            get { return Math.Max(Model.StartFrame, 0); }
            set
            {
                if (Model.StartFrame != value)
                {
                    Model.StartFrame = value;
                    NotifyPropertyChanged(nameof(StartFrame));
                }
            }
        }

        /// <summary>
        /// Unlike StartFrame, this is not clamped.
        /// </summary>
        public int EndFrame
        {
            get { return Model.EndFrame; }
            set
            {
                if (Model.EndFrame != value)
                {
                    Model.EndFrame = value;
                    NotifyPropertyChanged(nameof(EndFrame));
                }
            }
        }

        public bool HasTooltips => Model.ToolTips != null && Model.ToolTips.HasChildren;
        /// <summary>
        /// An empty array leaves the existing tooltips in place. A non-empty array replaces them
        /// with a new list, one XML-wrapped model per tooltip, in array order.
        /// </summary>
        public void SetTooltips(ITooltipAction[] tooltips)
        {
            if (tooltips.Length > 0)
            {
                var model = new ToolTipListModel();
                foreach (var t in tooltips)
                {
                    model.AppendChild(new ToolTipActionModel
                    {
                        InnerElement = t.CreateXElement(
                            Zaldaren.Design.Document.EmptyWriter.Empty,
                            "ToolTipActionModel")
                    });
                }
                Model.ToolTips = model;
            }
        }

        /// <summary>
        /// The getter builds the descriptor from the model once and caches it. The setter stores
        /// the font as XML, or null, and clears the cache so the next read matches the model.
        /// </summary>
        public IFontDescriptor ControlFont
        {
            get
            {
                return controlFont ?? (controlFont = new Zaldaren.Capture.DataModel.InputEvents.FontDescriptor(Model.ControlFont));
            }
            private set
            {
                if (value != null)
                {
                    Model.ControlFont = new FontDescriptorModel
                    {
                        InnerElement = value.CreateXElement(
                            Zaldaren.Design.Document.EmptyWriter.Empty,
                            "ControlFont")
                    };
                }
                else
                {
                    Model.ControlFont = null;
                }
                controlFont = null;
            }
        }

        public Rectangle ControlLocation { get => Model.ControlLocation; set => Model.ControlLocation.Value = value; }

        public Point CursorPosition => Model.CursorPosition;

        /// <summary>
        /// Defaults to the start position; WriteXml writes it as CursorEndPosition.
        /// </summary>
        public virtual Point CursorEndPosition => CursorPosition;

        public Color BackgroundColor { get => Model.BackgroundColor; set => Model.BackgroundColor = value; }

        /// <summary>
        /// Derived from BackgroundColor each time it is read, so changing the background changes
        /// both colors.
        /// </summary>
        public Color OutlineColor => ActionHelper.GetOutlineColor(BackgroundColor);

        public Color FontColor => ActionHelper.GetFontColor(BackgroundColor);

        /// <summary>
        /// Requires EndFrame to be strictly below the recording's EndFrame. With a recording ending
        /// at frame 300, an action ending at 300 is not publishable, while one ending at 299 also
        /// needs InRecordingRegion to pass.
        /// </summary>
        public virtual bool CanPublish(IFlashbackEditor editor)
        {
            // No recording, so obviously can publish
            if (Recording == null)
                return true;

            // actions occur in the recording and in the recording region,
            return EndFrame < Recording.EndFrame && InRecordingRegion(editor);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// In the code shown, only StartFrame and EndFrame raise this, and only when their value
        /// changes.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts from a 50x50 square centred on the cursor, so cursor (100,100) gives
        /// (75,75,50,50). An empty control location uses that square. A large control passes the
        /// square and the stored control rectangle to BringWithinBounds. Any other control keeps
        /// its stored rectangle.
        /// </summary>
        public Rectangle CalculateClickControlLocation(Point cursorPosition)
        {
            // create base ControlLocation control location (square based on cursor position where cursor is 50x50)
            var customRect = new Rectangle(cursorPosition.X - 25, cursorPosition.Y - 25, 50, 50);

            var controlLocation = ControlLocation;
            if (controlLocation == Rectangle.Empty)
            {
                // set bounds to the custom set.
                controlLocation = customRect;
            }
            // could be a dialog or a window, but never larger than 35% of the recording area...
            else if (IsLargeControl)
            {
                controlLocation = customRect;
                controlLocation = Zaldaren.Drawing.RectangleExtensions.BringWithinBounds(Model.ControlLocation.Value, controlLocation);
            }
            else
            {
                controlLocation = Model.ControlLocation;
            }

            return controlLocation;
        }

        /// <summary>
        /// Large means over 35% of the recording area. With a 1000x800 recording the limit is
        /// 280000, so a 600x500 control (300000) is large. Without a recording nothing is large.
        /// </summary>
        private bool IsLargeControl
        {
            get
            {
                var controlArea = this.ControlLocation.Width * this.ControlLocation.Height;
                if (this.Recording == null) return false;
                var recorderArea = this.Recording.GetRecordingRectangle(this);
                var totalArea = recorderArea.Width * recorderArea.Height;

                return controlArea > (totalArea * .35f);
            }
        }

        /// <summary>
        /// Orders by CreatedIndex alone. An object that is not an IRecordingAction throws
        /// InvalidCastException, and null throws when its CreatedIndex is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            var otherAction = (IRecordingAction)obj;
            return this.CreatedIndex.CompareTo(otherAction.CreatedIndex);
        }
    }
}
