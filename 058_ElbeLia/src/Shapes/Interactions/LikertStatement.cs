/*
 * A text box shape that holds one statement row of a Likert interaction. The parent interaction
 * provides the scale, and the scale's item count sets how many radio rectangles are placed at the
 * row's trailing side: the right, or the left in right-to-left text. The shape keeps a table of 13
 * generated GUID strings for its radios and exposes as many of them as the scale has items.
 * DoLayout reserves the text margin that the radio area needs and re-fits the text; it runs after
 * moves, child moves and parent initialization. State is saved both as XML and through binary
 * serialization. After a copy or deserialization, InitAfterClone rebinds the button appearance to
 * this instance.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Drawing.Theme;
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using System.Linq;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class LikertStatement : Zaldaren.Design.Shapes.TextBox, ILikertStatementShape, IRadioButtonShape, IRangeTabOrderAssignment
    {
        public const string LocalName = "likertStatement";

        // Set while the text is being reset, so the text change is not taken as an edit (a bit
        // above the ones Shape uses).
        private const int STATE_RESETTING = 0x20000;

        private RadioButtonStyle _style = RadioButtonStyle.Style1;
        private IAppearance buttonappearance;
        /// <summary>
        /// Maps an int index to a GUID string in "D" format, one per possible radio.
        /// </summary>
        private SerializedHashtable radioguids = new SerializedHashtable();
        /// <summary>
        /// Stops DoLayout from re-entering itself while it changes margins or resizes.
        /// </summary>
        private bool layingout = false;
        /// <summary>
        /// Stays -1 until a tab index range is assigned.
        /// </summary>
        private int startingTabIndex = -1;

        /// <summary>
        /// Extra gap beside the radio area. It is added to the fixed 19-unit gap on the trailing
        /// side in left-to-right layout, and it is the leading offset in right-to-left layout.
        /// </summary>
        private float radiorightmargin;

        protected override XName XName => LocalName;

        public ILikertInteractionShape Likert => Parent as ILikertInteractionShape;

        /// <summary>
        /// The button appearance is created with a callback to this shape before the style is
        /// applied. It is registered as the "LikertStatement" child appearance, and
        /// ApplyDefaultStyle then matches its quick style to the project's default radio style.
        /// </summary>
        public override void Initialize(ISlideBase slide)
        {
            this.buttonappearance = AppearanceCreator.Create(
                new RadioButtonShape.ButtonAppearanceCallback(this));
            this.Style = Project.DefaultRadioStyle;
            base.Initialize(slide);
            name = CaptureResources.Resources.LikertStatement;

            UserDefinedSize = false;

            InternalAppearance.AddChildAppearance("LikertStatement",buttonappearance);

            CreateRadioGuids();
            ApplyDefaultStyle();
        }


        /// <summary>
        /// Places a new statement directly below the last existing one, or below the scale when
        /// there is none, at the interaction's left edge and width and 50 high. For example, with a
        /// scale bottom of 120 and no statements, the top is 120; if the last statement ends at
        /// 170, the top is 170. A null parent throws.
        /// </summary>
        internal void Initialize(IShape parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");
            Initialize(parent.Slide);
            var likert = parent as ILikertInteractionShape;
            if (likert != null)
            {
                var likertStatements = likert.LikertStatements;
                float top = likert.LikertScale.Bottom;
                if (likertStatements.Length != 0)
                {
                    top = likertStatements[likertStatements.Length - 1].Bottom;
                }
                this.Location = new RectangleF(likert.Left, top, likert.Width, 50);
                UserDefinedSize = false;
            }
            base.Parent = parent;
            this.Autofit = Autofit.Both;

            CreateRadioGuids();
            DoLayout();
        }

        private void ApplyDefaultStyle()
        {
            this.buttonappearance.QuickStyle = RadioButtonShape.GetQuickStyleFromRadioStyle(this.Style);
        }

        public LikertStatement()
        {
        }

        /// <summary>
        /// Copies the radio table, margin, appearance and style from the source. InitAfterClone
        /// then points the copied appearance's callback at this new instance.
        /// </summary>
        public LikertStatement(LikertStatement other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            radioguids = ObjectCloner.CloneMember(other.radioguids, copyOptions, null);
            this.radiorightmargin = other.RadioRightMargin;
            this.buttonappearance = ObjectCloner.CloneMember(other.buttonappearance, copyOptions, null);
            _style = other._style;
            InitAfterClone();
        }

        public LikertStatement(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Reads and writes the fore color of the button appearance, which the radio renderer uses.
        /// </summary>
        public Zaldaren.Design.ThemeColor RadioColor
        {
            get
            {
                return ButtonAppearance.ForeColor;
            }
            set
            {
                ButtonAppearance.ForeColor = value;
            }
        }

        int IRadioButtonShape.RadioLeftMargin => 0;

        IAppearance IButtonAppearance.PrivateButtonAppearance => buttonappearance;

        public IAppearance ButtonAppearance
        {
            get { return buttonappearance; }
        }

        /// <summary>
        /// The same appearance is returned for every paint state, so radios look identical in each
        /// state.
        /// </summary>
        IAppearance IRadioButtonShape.GetButtonAppearanceFromPaintState(PaintState pstate)
        {
            return ButtonAppearance;
        }

        public void CopyButtonAppearance(IRadioButtonShape radio)
        {
        }

        /// <summary>
        /// An unchanged value does nothing. Otherwise a history entry is recorded before the value
        /// changes, and the shape is marked dirty afterwards.
        /// </summary>
        public RadioButtonStyle Style
        {
            get { return _style; }
            set
            {
                if (_style != value)
                {
                    AddHistory(CaptureResources.Resources.Style);
                    _style = value;
                    MakeDirty(true);
                }
            }
        }

        public void InvalidateStates()
        {
        }

        public void ResetStates()
        {
        }

        /// <summary>
        /// The statement is kept even when its text is empty.
        /// </summary>
        public override bool DeleteIfEmpty => false;

        /// <summary>
        /// Always fills keys 0 to 12, whatever the current scale size. RadioGuids exposes only the
        /// first ScaleItems.Count of them.
        /// </summary>
        private void CreateRadioGuids()
        {
            this.radioguids.Clear();
            for (int i = 0; i < 13; i++)
            {
                Guid guid = Guid.NewGuid();
                this.radioguids.Add(i, guid.ToString("D"));
            }
        }

        /// <summary>
        /// Returns the parent first, followed by every child of the parent. Without a parent, the
        /// base behavior applies.
        /// </summary>
        public override System.Collections.Generic.IList<IShape> GetInlineShapes()
        {
            if (Parent != null)
            {
                var list = new List<IShape>() { Parent };
                list.AddRange(Parent.Children.AsReadOnly());
                return list;
            }
            return base.GetInlineShapes();
        }

        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return null;
        }

        /// <summary>
        /// The radio GUIDs are regenerated whenever the shape's own GUID changes.
        /// </summary>
        protected override void OnGuidChanged(GuidChangedEventArgs e)
        {
            base.OnGuidChanged(e);
            CreateRadioGuids();
        }


        /// <summary>
        /// Clears the aspect-ratio lock so width and height can be resized independently.
        /// </summary>
        public override void GetSizeHandles(ref Handles handles)
        {
            base.GetSizeHandles(ref handles);
            handles &=~Handles.FixAspectRatio;
        }

        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.ResourceRadio;
            }
        }


        /// <summary>
        /// Text wraps while it is being edited inside a parent, or whenever the base text box would
        /// wrap it.
        /// </summary>
        protected override bool GetWrapTextCore()
        {
            return (IsEditing && HasParent) || base.GetWrapTextCore();
        }

        protected override void OnMoved(EventArgs e)
        {
            base.OnMoved(e);
            DoLayout();
        }

        public ILikertScaleShape Scale
        {
            get { return Likert?.LikertScale; }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(LikertStatementLayer);
            }
        }


        public override bool SupportsStates
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsEmphasisAnimation
        {
            get
            {
                return false;
            }
        }

        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            base.OnChildMoved(e);
            DoLayout();
        }


        /// <summary>
        /// Requires a parent scale. With 5 scale items, this returns the strings stored under keys
        /// 0 to 4, in order.
        /// </summary>
        public string[] RadioGuids
        {
            get
            {
                var lst = new List<String>();
                for (int i = 0; i < Scale.ScaleItems.Count; i++)
                {
                    lst.Add((string)radioguids[i]);
                }
                return lst.ToArray();
            }
        }

        public int StartingTabIndex
        {
            get
            {
                return this.startingTabIndex;
            }
            set
            {
                this.startingTabIndex = value;
            }
        }

        /// <summary>
        /// Reserves one tab stop per scale item, so each radio gets its own tab index.
        /// </summary>
        public int GetRequiredTabIndexCount()
        {
            return Scale.ScaleItems.Count;
        }

        /// <summary>
        /// Reserves room for the radios on the trailing side. With a scale width of 300 and a
        /// margin of 0, textMargin is 300 + 0 + 19 = 319; it goes on the right in left-to-right
        /// text and on the left in right-to-left text, and the other side gets its default. Text
        /// fitting runs only when the shape is not selected and Autofit is Both.
        /// </summary>
        public void DoLayout()
        {
            if (layingout)
                return;
            layingout = true;
            if (this.Scale != null)
            {
                int textMargin = (int)Scale.CalcLocation.Width + (int)radiorightmargin + 19;
                if (this.RightToLeft)
                {
                  this.TextMarginLeft = textMargin;
                  this.TextMarginRight = DefaultTextMarginRight;
                }
                else
                {
                  this.TextMarginRight = textMargin;
                  this.TextMarginLeft = DefaultTextMarginLeft;
                }
            }
            
            if (!this.Selected && this.Autofit == Autofit.Both)
            {
                ResizeToFitText();
            }
            layingout = false;
        }

        /// <summary>
        /// When the shape is always shown or shown until the end, it lasts the whole slide.
        /// </summary>
        public int ActualEndTime
        {
            get
            {
                if (AlwaysShow || ShowUntilEnd)
                    return Slide.Duration;
                return EndTime;
            }
        }

        /// <summary>
        /// An always-shown statement starts at time 0 regardless of StartTime.
        /// </summary>
        public int ActualStartTime
        {
            get
            {
                if (AlwaysShow)
                    return 0;
                return StartTime;
            }
        }

         public float RadioRightMargin
        {
            get { return radiorightmargin; }
            set
            {
                radiorightmargin = value;
            }
        }

       internal System.Drawing.Size RadioSize
        {
            get
            {
                var size = RadioButtonShapeRenderer.GetRadioSize(Style, (int)this.Height);
                return new System.Drawing.Size(size, size);
            }
        }

        /// <summary>
        /// This is the gap left per radio once the radios' widths are taken from the scale width.
        /// For example, a width of 300 with 5 items and 16-wide radios gives (300 - 80) / 5 = 44,
        /// so each radio plus its gap takes exactly 60.
        /// </summary>
        public float RadioSpacing
        {
            get
            {
                float scaleWidth = Scale.CalcLocation.Width;
                int itemsCount = Scale.ScaleItems.Count;
                var result = (scaleWidth - (RadioSize.Width * itemsCount)) / itemsCount;
                return result;
            }
        }

        /// <summary>
        /// Centers the radio vertically: a height of 50 with a 16-high radio gives (50 - 16) / 2 =
        /// 17.
        /// </summary>
        private int RadioTopMargin
        {
            get
            {
                return ((int)Height - RadioSize.Height) / 2;
            }
        }

        /// <summary>
        /// Rectangles are relative to the shape, and the list is empty without a scale. Tracing a
        /// 600-wide shape with scale width 300, margin 0, spacing 44 and 16-wide radios: left = 600
        /// - 319 + 22 = 303, so the radios sit at 303, 363, 423, 483 and 543. In right-to-left
        /// layout the first radio starts at 0 + 22.
        /// </summary>
        public System.Collections.Generic.IList<RectangleF> GetRadioRects()
        {
            var rects = new List<RectangleF>();
            if (Scale == null)
                return rects;
            float scaleWidth = Scale.CalcLocation.Width;
            int itemsCount = Scale.ScaleItems.Count;
            var spacing = RadioSpacing;
            var left = Width - (scaleWidth + RadioRightMargin + 19f) + (spacing / 2);
            if (RightToLeft)
            {
                left = RadioRightMargin +  (spacing / 2);
            }
            var top = RadioTopMargin;
            for (int i = 0; i < itemsCount; i++)
            {
                PointF location = new PointF(left, top);
                var rect = new RectangleF(location.X, location.Y, RadioSize.Width, RadioSize.Height);
                rects.Add(rect);
                left += RadioSize.Width + spacing;
            }
            return rects;
        }

        /// <summary>
        /// Splits the scale width into equal full-height cells, one per item, and ignores the
        /// margin. With a scale width of 300, 5 items and a shape width of 600, the cells are 60
        /// wide and start at 281; in right-to-left layout they start at 0.
        /// </summary>
        private System.Collections.Generic.IList<RectangleF> GetRadioRectsForPublish()
        {
            var rects = new List<RectangleF>();

            var scaleRect = Scale.CalcLocation;
            int itemsCount = Scale.ScaleItems.Count;
            var maxWidth = scaleRect.Width / itemsCount;
            var left = RightToLeft ? 0 : Width - scaleRect.Width - 19f;
            for (int i = 0; i < itemsCount; i++)
            {
                PointF location = new PointF(left, 0);
                var rect = new RectangleF(location.X, location.Y, maxWidth, Height);
                rects.Add(rect);
                left += maxWidth;
            }
            return rects;
        }

        /// <summary>
        /// The previous flag value is saved and then restored in finally, so nested calls keep the
        /// outer state and an exception cannot leave the flag set.
        /// </summary>
        protected override void SetTextCore(string value)
        {
            bool resetting = GetState(STATE_RESETTING);
            SetState(STATE_RESETTING, true);
            try
            {
                base.SetTextCore(value);
            }
            finally
            {
                SetState(STATE_RESETTING, resetting);
            }
            // The parent interaction lays itself out again at its current location after the text
            // changes.
            Parent?.PerformLayout(Parent.Location);
        }

        /// <summary>
        /// Writes the margin, the button appearance as "btnBg", the style, and a "radioLst" list
        /// with one "radio" element per table entry, each holding "idx" and "g". A null appearance
        /// adds nothing, because XElement.Add skips null content.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            XElement xelement = base.CreateXElement(writer);
            xelement.Add(new XAttribute("radioRMargin", radiorightmargin));
            xelement.Add(((IXElementCreator)buttonappearance)?.CreateXElement(writer, "btnBg"),
                EnumValue.ToXAttribute("style", this._style));
       
            XElement radios = new XElement("radioLst");
            foreach (DictionaryEntry entry in this.radioguids)
            {
                radios.Add(new XElement("radio",
                    new XAttribute("idx", entry.Key), new XAttribute("g", entry.Value)));
            }
            xelement.Add(radios);
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
           
            // The margin is read back as written by CreateXElement, including any fraction.
            this.radiorightmargin = (float) xelement.Attribute("radioRMargin");
            // Without a "btnBg" element, the appearance is left null.
            this.buttonappearance = xelement.HasElement("btnBg") ? AppearanceCreator.Create(xelement.Element("btnBg"), context) : null;
            this._style = xelement.Attribute<RadioButtonStyle>("style");
            // The table is rebuilt only from the saved list. The "radioLst" element must be
            // present, because reading the elements of a missing element throws.
            radioguids = new SerializedHashtable();
            foreach (var element in xelement.Element("radioLst").Elements())
            {
                radioguids[(int) element.Attribute("idx")] = (string) element.Attribute("g");
            }
        }

        #region Serialization Support

        private LikertStatement(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// These keys match the ones that SetObjectData recognizes.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("radioguids", radioguids);
            info.AddValue("radiorightmargin", radiorightmargin);
            info.AddValue("buttonappearance", buttonappearance);
            info.AddValue("_style", _style);
        }

        /// <summary>
        /// The appearance is rebuilt and rebound after binary deserialization, just as after a
        /// copy.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            InitAfterClone();
        }

        /// <summary>
        /// Creates an appearance if none was restored. It always resets the callback, so a cloned
        /// or deserialized appearance refers to this instance, and then registers it again as a
        /// child appearance.
        /// </summary>
        private void InitAfterClone()
        {
            if (buttonappearance == null)
            {
                buttonappearance = AppearanceCreator.Create(
                    new RadioButtonShape.ButtonAppearanceCallback(this));
            }
            buttonappearance.Callback = new RadioButtonShape.ButtonAppearanceCallback(this);
            InternalAppearance.AddChildAppearance("LikertStatement", buttonappearance);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;
            // A positive stored margin is replaced by 0, so only zero or negative margins survive
            // this path. For example, 12.5 becomes 0 and -3 stays -3.
            if (Serialization.GetSingle(entry, c, "radiorightmargin", ref radiorightmargin))
            {
                if (radiorightmargin > 0)
                {
                    radiorightmargin = 0;
                }
                return true;
            }
            object obj;
            if ((obj = Serialization.GetValue(entry, "radioguids")) != null)
            {
                radioguids = (SerializedHashtable)obj; return true;
            }
            else if ((obj = Serialization.GetValue(entry, "buttonappearance")) != null)
            {
                buttonappearance = (IAppearance)obj;
                return true;
            }
            else if ((obj = Serialization.GetValue(entry, "_style")) != null)
            {
                _style = (RadioButtonStyle)obj;
                return true;
            }
            // Returning false tells the caller that no entry here matched.
            return false;
        }


        /// <summary>
        /// Orders shapes by their top edge: if this statement's Top is 100 and the other's is 150,
        /// the result is -1, so the higher shape comes first. Equal tops, or an object that is not
        /// a shape, give 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            IShape sh = obj as IShape;
            if (sh != null)
            {
                if (sh.Top > this.Top)
                    return -1;
                if (sh.Top < this.Top)
                    return 1;
            }
            return 0;
        }

        #endregion

        #region IRadioButtonShape

        /// <summary>
        /// A statement is never checked, and the setter ignores any value.
        /// </summary>
        bool ICheckedButtonBase.Checked
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        bool ICheckedButtonBase.OldIndent
        {
            get { return false; }
        }

        /// <summary>
        /// The statement always reports the default draw state, whatever state is passed in.
        /// </summary>
        DrawItemState ICheckedButtonBase.GetDrawItemState(DrawItemState drawState)
        {
            return DrawItemState.Default;
        }

        DrawItemState ICheckedButtonBase.GetDrawItemStateFromAdornment(ShapeStateAdornment adornment)
        {
            return DrawItemState.Default;
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// The appearance is disposed and the field cleared after the base cleanup.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            if (this.buttonappearance != null)
            {
                buttonappearance.Dispose();
                buttonappearance = null;
            }
        }

        #endregion
    }
}
