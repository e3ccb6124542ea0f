/*
 * Defines the abstract base for one recorded user action, holding the window handles,
 * accessibility role, name, frame range, control rectangle, cursor point, colour, font and
 * tooltips captured for it. The capture-time constructor fills these from an IActionCreateInfo,
 * and three persistence paths keep them: the XElement constructor with CreateXElement, the
 * SerializationInfo constructor with GetObjectData, and a one-way XmlWriter dump. Captions are
 * built by filling localized templates with the control name and value, as plain text or RTF.
 * Publishing and click-area decisions compare the action against its recording's region and end
 * frame, and actions sort by creation index.
 */
using Zaldaren;
using Zaldaren.Player;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Design;
using Zaldaren.Timeline;

namespace ElbeLia.Capture.Actions.Model.ActionTypes
{
    /// <summary>
    /// Subclasses supply Interactive, EventIcon and CreateSlide. Every constructor except the
    /// capture-time one leaves Recording null, so until it is set GetActionDescription returns an
    /// empty string and CanPublish returns true.
    /// </summary>
    [Serializable]
    public abstract class ActionBase : HistoryCollectionItem, IRecordingAction, IAction, IComparable
    {
        #region Variables

        private readonly IntPtr foregroundWindowHandle;
        private readonly IntPtr hwnd;
        private readonly DateTime actionTime;
        /// <summary>
        /// The only key CompareTo uses, so it sets the order in which sorted actions appear.
        /// </summary>
        private readonly int createdIndex;

        private string name;
        /// <summary>
        /// Raw captured role; the Role getter may report TEXT in its place without changing this
        /// field.
        /// </summary>
        private readonly AccessibilityHelper.Role role;
        private IRecording recording;
        private readonly Guid id;

        private ActionType actionType;

        /// <summary>
        /// May hold a negative value; StartFrame clamps it to zero on read.
        /// </summary>
        private int startFrame;
        private int endFrame;

        /// <summary>
        /// Null means the action has no tooltips, which is what HasTooltips tests.
        /// </summary>
        private ITooltipAction[] tooltips;

        private readonly IFontDescriptor controlFont;
        private Rectangle controlLocation;

        private readonly Point cursorPosition;
        private Color backgroundColor;
        public abstract bool Interactive { get; }

        public abstract StockImages EventIcon { get; }

        public abstract ISlide[] CreateSlide(IRecording recording, IFlashbackEditor editor, IScene scene, Guid associationGuid,
            ITrainingSettings trainingSettings, ISlide previousSlide);

        #endregion

        #region Constructors

        /// <summary>
        /// Rectangle.Empty means no region was stored, and InRecordingRegion then asks the
        /// recording for one.
        /// </summary>
        private Rectangle recordingRectangle = Rectangle.Empty;

        /// <summary>
        /// Capture-time constructor: every value comes from the create info, a fresh ID is made,
        /// and the name is filtered through ParseName.
        /// </summary>
        protected ActionBase(IRecording recording, IActionCreateInfo info)
        {
            this.recording = recording;

            // New ID per captured action; the copy constructor and both load paths keep an
            // existing ID.
            id = Guid.NewGuid();

            hwnd = info.WindowHandle;
            name = ParseName(info.Name);
            role = info.Role;

            actionType = info.ActionType;
            actionTime = info.ActionTime;

            startFrame = info.StartFrame;
            endFrame = info.EndFrame;

            controlLocation = info.ControlLocation;
            cursorPosition = info.CursorPosition;

            backgroundColor = info.ControlBackgroundColor;
            controlFont = info.ControlFont;

            foregroundWindowHandle = info.ForegroundWindowHandle;
            createdIndex = info.Index;

            RecordingRectangle = info.RecordingRect;
        }

        /// <summary>
        /// Value fields are copied directly, while the font and tooltip array go through
        /// ObjectCloner with the same copy options; the recording field is not assigned, so the
        /// copy starts with a null Recording.
        /// </summary>
        protected ActionBase(ActionBase other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            id = other.id;

            actionTime = other.actionTime;

            role = other.role;
            name = other.name;

            actionType = other.actionType;

            startFrame = other.startFrame;
            endFrame = other.endFrame;

            controlLocation = other.controlLocation;
            cursorPosition = other.cursorPosition;

            hwnd = other.hwnd;
            backgroundColor = other.backgroundColor;

            controlFont = ObjectCloner.CloneMember(other.controlFont, copyOptions);
            tooltips = ObjectCloner.CloneMember(other.tooltips, copyOptions);

            foregroundWindowHandle = other.foregroundWindowHandle;
            createdIndex = other.createdIndex;

            recordingRectangle = other.recordingRectangle;
        }

        /// <summary>
        /// Keeps the name only if FontGenerator accepts every character; one unsupported character
        /// drops the whole name to an empty string. Null or empty input is returned as is.
        /// </summary>
        private static string ParseName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            var isValid = true;

            var fontDefinition = new FontGenerator();
            var nameToEvaluate = name;
            foreach (char c in nameToEvaluate)
            {
                if (!fontDefinition.IsCharacterInRange(c))
                {
                    isValid = false;
                    break;
                }
            }

            if (!isValid)
            {
                return "";
            }

            return name;
        }
        #endregion


        /// <summary>
        /// Fills the {0} slot of the caption; subclasses override this and
        /// ActionDescriptionControlValue to change what the caption shows.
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
        /// Plain-text caption with no option variant, so option 0 is passed.
        /// </summary>
        public virtual string ActionDescription(string languageCode)
        {
            return GetActionDescription(languageCode, false, false, 0, ActionDescriptionControlName, ActionDescriptionControlValue);
        }
        /// <summary>
        /// Same caption with RTF bold markup around the arguments.
        /// </summary>
        public virtual string ActionDescriptionRTF(string languageCode)
        {
            return GetActionDescription(languageCode, true, false, 0, ActionDescriptionControlName, ActionDescriptionControlValue);
        }

        /// <summary>
        /// Backslashes are doubled before braces are escaped, so the backslashes added for braces
        /// are not doubled again: "a\{" becomes "a\\\{" and "{x}" becomes "\{x\}".
        /// </summary>
        private string EscapeSpecialCharacters(string arg)
        {
            if (!string.IsNullOrEmpty(arg))
            {
                arg = arg.Replace("\\", "\\\\");
                arg = arg.Replace("{", "\\{");
                arg = arg.Replace("}", "\\}");
            }
            return arg;
        }

        /// <summary>
        /// Looks up the caption template by language, effective Role, action type and option, and
        /// returns an empty string when the recording is missing or no template exists. Each
        /// argument is then prepared and substituted, and leftover placeholders are removed.
        /// </summary>
        protected virtual string GetActionDescription(string languageCode, bool isRTF, bool hasOptions, int option, string zeroArg, string oneArg)
        {
            if (Recording == null)
            {
                return "";
            }

            string text = StoryFile.CaptureCaptions.GetDescription(languageCode, this.Role, this.ActionType, hasOptions, option);
            if (!string.IsNullOrEmpty(text))
            {
                // A control name of "0" counts as no name at all.
                if (zeroArg == "0") { zeroArg = ""; }
                if (isRTF)
                {
                    // Multi-line values are bolded without quotes, while single-line values are
                    // bolded and quoted. For example "OK" becomes the RTF text "\b OK\b0" inside
                    // double quotes.
                    bool hasNewLine = !string.IsNullOrEmpty(zeroArg) && zeroArg.Contains("\n");
                    zeroArg = this.EscapeSpecialCharacters(zeroArg);
                    if (hasNewLine)
                    {
                        zeroArg = string.IsNullOrEmpty(zeroArg) ? "" : "\\b " + zeroArg + " \\b0";
                    }
                    else
                    {
                        zeroArg = string.IsNullOrEmpty(zeroArg) ? "" : "\"\\b " + zeroArg + "\\b0\"";
                    }
                }
                else
                {
                    zeroArg = string.IsNullOrEmpty(zeroArg) ? "" : zeroArg;
                }

                if (isRTF)
                {
                    bool hasNewLine = !string.IsNullOrEmpty(oneArg) && oneArg.Contains("\n");
                    oneArg = this.EscapeSpecialCharacters(oneArg);
                    if (hasNewLine)
                    {
                        oneArg = string.IsNullOrEmpty(oneArg) ? "" : "\\b " + oneArg + " \\b0";
                    }
                    else
                    {
                        oneArg = string.IsNullOrEmpty(oneArg) ? "" : "\"\\b " + oneArg + "\\b0\"";
                    }
                }
                else
                {
                    oneArg = string.IsNullOrEmpty(oneArg) ? "" : oneArg;
                }

                // Both slots are filled only when the template has both placeholders. A template
                // with only {0} takes zeroArg, or oneArg when zeroArg is empty. A template with
                // only {1} is never formatted; its placeholder is simply removed below.
                if (text.Contains("{1}") && text.Contains("{0}"))
                {
                    text = string.Format(text, zeroArg, oneArg);
                }
                else if (text.Contains("{0}"))
                {
                    if (!string.IsNullOrEmpty(zeroArg))
                    {
                        text = string.Format(text, zeroArg);
                    }
                    else if (string.IsNullOrEmpty(zeroArg) && !string.IsNullOrEmpty(oneArg))
                    {
                        text = string.Format(text, oneArg);
                    }
                }

                // Clears placeholders left unfilled, then merges double spaces in one pass, so a
                // run of three spaces ends up as two.
                text = text.Replace("{0}", "");
                text = text.Replace("{1}", "");
                text = text.Replace("  ", " ");
            }
            else
            {
                text = "";
            }
            return text;
        }

        /// <summary>
        /// Loads from the element written by CreateXElement. The id, hwnd, actionDT, role, start,
        /// end, foreHwnd and createIdx attributes are converted by explicit cast, which throws when
        /// an attribute is absent. The font and tooltip list are optional and become null when
        /// missing.
        /// </summary>
        protected ActionBase(XElement xelement, IXContext context) : base(xelement, context)
        {
            id = (Guid)xelement.Attribute("id");

            // Handles are stored as 32-bit integers, matching the ToInt32 calls in CreateXElement.
            hwnd = (IntPtr)(int)xelement.Attribute("hwnd");

            actionTime = (DateTime) xelement.Attribute("actionDT");

            role = (AccessibilityHelper.Role) (int) xelement.Attribute("role");
            name = (string)xelement.Attribute("name");
            actionType = xelement.Attribute<ActionType>("type");

            startFrame = (int) xelement.Attribute("start");
            endFrame = (int) xelement.Attribute("end");

            foregroundWindowHandle = (IntPtr) (int) xelement.Attribute("foreHwnd");
            createdIndex = (int)xelement.Attribute("createIdx");

            this.backgroundColor = xelement.Attribute("backClr").ToColor();

            this.controlLocation = xelement.Element("ctrlLoc").ToRectangle();
            this.cursorPosition = xelement.Element("curPos").ToPoint();

            this.controlFont = xelement.HasElement("font") ? new Zaldaren.Capture.InputEvents.Model.FontDescriptor(xelement.Element("font"), context) : (IFontDescriptor) null;
            recordingRectangle = xelement.Element("recRect").ToRectangle();

            tooltips = xelement.HasElement("toolTipLst") ? xelement.Element("toolTipLst").ToList(item => new TooltipAction(item, context)).ToArray() : null;
        }

        /// <summary>
        /// Attribute and element names here must match the XElement constructor. Null entries from
        /// a missing font or tooltip list are skipped by XContainer.Add, and a null name is written
        /// as an empty string, so it reloads as "" rather than null.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var xe = base.CreateXElement(writer);

            xe.Add(
                 new XAttribute("id", id),
                 new XAttribute("hwnd", hwnd.ToInt32()),
                 new XAttribute("actionDT", actionTime),
                 new XAttribute("role", (int)role),
                 new XAttribute("name", name ?? string.Empty),
                 EnumValue.ToXAttribute("type", actionType),
                 new XAttribute("start", startFrame),
                 new XAttribute("end", endFrame),
                 new XAttribute("foreHwnd", foregroundWindowHandle.ToInt32()),
                 new XAttribute("createIdx", createdIndex),
                 backgroundColor.ToRgbXAttribute("backClr"),
                 controlLocation.CreateXElement("ctrlLoc"),
                 cursorPosition.CreateXElement("curPos"),
                 (controlFont as IXElementCreator)?.CreateXElement(writer, "font"),
                 tooltips?.ToList().CreateXElement<ITooltipAction>("toolTipLst", item => item.CreateXElement(writer)),
                 recordingRectangle.CreateXElement("recRect")
            );

            return xe;
        }

        #region Serialization

        /// <summary>
        /// Keys must match GetObjectData. Handles round-trip as long. Missing createdIndex or
        /// recordingRectangle keys fall back to the field values at this point, which are 0 and
        /// Rectangle.Empty, and missing tooltips leave the field null.
        /// </summary>
        protected ActionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.id = (Guid)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "id", typeof(Guid));

            this.hwnd = new IntPtr((long)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "hwnd", typeof(long)));
            this.actionTime = (DateTime)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "actionTime", typeof(DateTime));
            this.role = (AccessibilityHelper.Role)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "role", typeof(AccessibilityHelper.Role));
            this.name = Zaldaren.Runtime.Serialization.Serialization.GetString(info, "name", this.name);
            this.actionType = (ActionType)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "actionType", typeof(ActionType));
            this.startFrame = Zaldaren.Runtime.Serialization.Serialization.GetInt32(info, "startFrame", this.startFrame);
            this.endFrame = Zaldaren.Runtime.Serialization.Serialization.GetInt32(info, "endFrame", this.endFrame);
            this.controlLocation = (Rectangle)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "controlLocation", typeof(Rectangle));
            this.cursorPosition = (Point)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "cursorPosition", typeof(Point));
            this.backgroundColor = (Color)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "backgroundColor", typeof(Color));
            this.foregroundWindowHandle = new IntPtr((long)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "foregroundWindowHandle", typeof(long)));

            this.createdIndex = Zaldaren.Runtime.Serialization.Serialization.TryGetInt32(info, "createdIndex", this.createdIndex);
            this.recordingRectangle = Zaldaren.Runtime.Serialization.Serialization.TryGetValue(info, "recordingRectangle", this.recordingRectangle);
            this.controlFont = (IFontDescriptor)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "controlFont", typeof(object));

            var tempTooltips = Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "tooltips", typeof(object)) as ITooltipAction[];
            if (tempTooltips != null)
            {
                tooltips = tempTooltips;
            }
        }

        /// <summary>
        /// Writes the keys the serialization constructor reads; changing a key name breaks loading
        /// of data written earlier.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("id", id);

            info.AddValue("actionTime", actionTime);

            info.AddValue("role", role);
            info.AddValue("name", name);
            info.AddValue("actionType", actionType);
            info.AddValue("startFrame", startFrame);
            info.AddValue("endFrame", endFrame);
            info.AddValue("controlLocation", controlLocation);
            info.AddValue("cursorPosition", cursorPosition);
            info.AddValue("hwnd", (long)hwnd);
            info.AddValue("backgroundColor", backgroundColor);
            info.AddValue("controlFont", controlFont);

            info.AddValue("tooltips", tooltips);

            info.AddValue("foregroundWindowHandle", (long)foregroundWindowHandle);
            info.AddValue("createdIndex", createdIndex);
            info.AddValue("recordingRectangle", recordingRectangle);
        }
        #endregion

        #region XML

        /// <summary>
        /// Writes a flat Action element of ToString values, so DateTime and Color use their default
        /// text forms and nothing in this class reads it back. skipUniqueIDs omits the ID
        /// attribute, and subclasses append attributes through WriteAdditionalXmlProperties before
        /// the element is closed.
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

            this.WriteAdditionalXmlProperties(w);
            w.WriteEndElement();
        }

        #endregion

        protected void SetSlideName(ISlide slide, string text, RecordingMode recordingMode)
        {
            // In Video mode slides keep their existing name.
            if (recordingMode != RecordingMode.Video)
            {
                slide.Name = text;
            }
        }

        /// <summary>
        /// Hook for subclasses; anything written here lands inside the Action element opened by
        /// WriteXml.
        /// </summary>
        protected virtual void WriteAdditionalXmlProperties(XmlWriter w)
        {
        }


        #region Public Properties
        /// <summary>
        /// Null when the owning collection is not an IActions.
        /// </summary>
        public IActions Actions
        {
            get { return Owner as IActions; }
        }

        public IntPtr ForegroundWindowHandle
        {
            get { return foregroundWindowHandle; }
        }

        public IntPtr WindowHandle
        {
            get { return hwnd; }
        }
        public DateTime ActionTime
        {
            get { return actionTime; }
        }

        public int CreatedIndex
        {
            get { return createdIndex; }
        }

        /// <summary>
        /// Strips NUL characters and stores the cleaned name back into the field, so later
        /// serialization writes it without NULs only after this getter has run.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(name) && name.Contains("\0"))
                {
                    name = name.Replace("\0", "");
                }

                return name;
            }
        } 

        /// <summary>
        /// A negative role, or BORDER, is reported as TEXT when the action has a name. Captions are
        /// looked up with this effective role.
        /// </summary>
        public AccessibilityHelper.Role Role
        {
            get
            {
                if ((int) role < 0 || role == AccessibilityHelper.Role.BORDER)
                {
                    if (!string.IsNullOrEmpty(Name))
                    {
                        return AccessibilityHelper.Role.TEXT;
                    }
                }

                return role;
            }
        }

        public IRecording Recording
        {
            get { return recording; }
            set { recording = value; }
        }

        public Guid ID
        {
            get { return id; }
        }

        public Rectangle RecordingRectangle
        {
            get { return recordingRectangle; }
            set { recordingRectangle = value; }
        }

        public ActionType ActionType
        {
            get { return actionType; }
            set { actionType = value; }
        }

        /// <summary>
        /// Uses the stored rectangle, otherwise the recording's rectangle for this action, and
        /// counts as inside when no recording exists. The action is inside if the cursor point
        /// falls in the region or the control rectangle overlaps it.
        /// </summary>
        protected virtual bool InRecordingRegion(IFlashbackEditor editor)
        {
            Rectangle rect = RecordingRectangle;
            if (rect == Rectangle.Empty)
            {
                if (Recording == null)
                {
                    return true;
                }

                rect = Recording.GetRecordingRectangle(this);
            }

            return rect.Contains(CursorPosition) || rect.IntersectsWith(ControlLocation);
        }

        /// <summary>
        /// The setter stores raw values, including negatives, and raises PropertyChanged only when
        /// the stored value changes. Setting -3 reads back as 0.
        /// </summary>
        public int StartFrame
        {
            get { return Math.Max(startFrame, 0); } 
            set
            {
                if (this.startFrame != value)
                {
                    this.startFrame = value;
                    NotifyPropertyChanged("StartFrame");
                }                
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public int EndFrame
        {
            get { return endFrame; }
            set
            {
                if (this.endFrame != value)
                {
                    this.endFrame = value;
                    NotifyPropertyChanged("EndFrame");
                }
            }
        }

        public bool HasTooltips
        {
            get { return tooltips != null; }
        }

        /// <summary>
        /// An empty array leaves the previous tooltips in place; a null argument throws when Length
        /// is read.
        /// </summary>
        public void SetTooltips(ITooltipAction[] tooltips)
        {
            if (tooltips.Length > 0)
            {
                this.tooltips = tooltips;
            }
        }

        public IFontDescriptor ControlFont
        {
            get { return controlFont; }
        }

        public Rectangle ControlLocation
        {
            get { return controlLocation; }
            set { controlLocation = value; }
        }
        /// <summary>
        /// The cursor position at start frame
        /// </summary>
        public Point CursorPosition
        {
            get { return cursorPosition; }
        }

        /// <summary>
        /// The cursor end position at end frame
        /// </summary>
        public virtual Point CursorEndPosition
        {
            // Subclasses that track cursor movement override this; by default the end point equals
            // the start point.
            get { return CursorPosition; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Recomputed from BackgroundColor on every read, so both this and FontColor follow colour
        /// changes.
        /// </summary>
        public Color OutlineColor
        {
            get { return ActionHelper.GetOutlineColor(BackgroundColor); }
        }

        public Color FontColor
        {
            get { return ActionHelper.GetFontColor(BackgroundColor); }
        }
        #endregion

        /// <summary>
        /// With a recording, the action must end strictly before the recording's end frame and lie
        /// in the recording region. If both end at frame 100, it is not published.
        /// </summary>
        public virtual bool CanPublish(IFlashbackEditor editor)
        {
            if (Recording == null)
            {
                return true;
            }

            return EndFrame < Recording.EndFrame && InRecordingRegion(editor);
        }

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged synchronously on the calling thread.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Builds a 50 by 50 box centred on the given point; cursor (100,100) gives (75,75,50,50).
        /// With no control rectangle the box is returned as is. For a large control the box is
        /// passed to BringWithinBounds on the control rectangle, and otherwise the control
        /// rectangle itself is returned.
        /// </summary>
        public Rectangle CalculateClickControlLocation(Point cursorPosition)
        {
            Rectangle rect = new Rectangle(cursorPosition.X - 25, cursorPosition.Y - 25, 50, 50);

            Rectangle cursorRectangle = ControlLocation;
            if (cursorRectangle == Rectangle.Empty)
            {
                cursorRectangle = rect;
            }
            else if (IsLargeControl)
            {
                cursorRectangle = rect;
                cursorRectangle = this.controlLocation.BringWithinBounds(cursorRectangle);
            }
            else
            {
                cursorRectangle = ControlLocation;
            }

            return cursorRectangle;
        }

        /// <summary>
        /// A control is large when its area exceeds 35 percent of the recording area. In a 1000 by
        /// 800 region the limit is 280000, so a 600 by 500 control (300000) is large. It is never
        /// large without a recording.
        /// </summary>
        private bool IsLargeControl
        {
            get
            {
                int controlArea = ControlLocation.Width * ControlLocation.Height;
                if (Recording == null)
                {
                    return false;
                }

                var recordingRectangle = Recording.GetRecordingRectangle(this);
                var recordingArea = recordingRectangle.Width * recordingRectangle.Height;
                return controlArea > recordingArea * 0.35f;
            }
        }

        #region IComparable<Action> Members

        /// <summary>
        /// Orders by CreatedIndex only. The cast throws InvalidCastException for a non-ActionBase
        /// argument, and a null argument throws when CreatedIndex is read.
        /// </summary>
        public int CompareTo(Object obj)
        {
            ActionBase other = (ActionBase) obj;
            return CreatedIndex.CompareTo(other.CreatedIndex);
        }

        #endregion
    }
}
