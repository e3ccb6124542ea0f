using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System.Runtime.Serialization;
using Ar = Zaldaren;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    /// <summary>
    /// Represents a combobox with a label attached to it.
    /// </summary>
    [Serializable]
    public sealed class LabeledDropDown : LabeledDropDown<LabeledDropDownShapeModel>
    {
        /// <summary>
        /// Creates a new LabeledDropDown object with a new model.
        /// </summary>
        public LabeledDropDown()
            : base(new LabeledDropDownShapeModel())
        { }

        /// <summary>
        /// Creates a new LabeledDropDown object.
        /// </summary>
        /// <param name="model">The model associated with this shape.</param>
        public LabeledDropDown(LabeledDropDownShapeModel model)
            : base(model)
        { }

        /// <summary>
        /// Constructor needed to deserialize a serialized shape.
        /// </summary>
        /// <param name="info">The serialized data about this shape.</param>
        /// <param name="context">The streaming context of the serialization.</param>
        private LabeledDropDown(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Represents a combobox with a label attached to it.
    /// </summary>
    /// <typeparam name="TModel">An object that implements the ILabeledDropDownShapeModel interface.</typeparam>
    [Serializable]
    public abstract class LabeledDropDown<TModel> : TextBox<TModel>, ILabeledDropDownShape
        where TModel : LabeledDropDownShapeModel, new()
    {
        /// <summary>
        /// Gap kept above and below the combo when DropDownHeight grows the label's height.
        /// </summary>
        private readonly float topbottomdropdownmargins = 5; //was 3, changed  to 5 for bug 6497
        /// <summary>
        /// Smallest height returned by GetNaturalHeight when there is a drop-down.
        /// </summary>
        private readonly float defaultcomboheight = 22; //default height of the combo box in the runtime player

        /// <summary>
        /// Creates a new LabeledDropDown object.
        /// </summary>
        /// <param name="model">The model associated with this shape.</param>
        protected LabeledDropDown(TModel model)
            : base(model)
        { }

        /// <summary>
        /// Constructor needed to deserialize a serialized shape.
        /// </summary>
        /// <param name="info">The serialized data about this shape.</param>
        /// <param name="context">The streaming context of the serialization.</param>
        protected LabeledDropDown(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Performs initialization of the shape.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            
            //Hack for bug 14445: AnswerItems are screen reading as "Match combobox"
            //speaking "Match" should repeat "0-9" times in the Assistive app, the combobox itself is labeled as "Match " + index and reads out properly already
            this.Model.Name = "Match";
        }

        /// <summary>
        /// Initializes the drop down menu
        /// </summary>
        /// <param name="parent"></param>
        public void Initialize(IShape parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // The label is placed on the parent's slide, and its combo is created on the same
            // slide.
            base.Initialize(parent.Slide);
            this.VerticalAlign = Ar.DataModel.Enums.VerticalAlign.Middle;
            this.HorizontalAlign = Ar.DataModel.Enums.HorizontalAlign.Left;
            this.Autofit = Ar.DataModel.Enums.Autofit.Both;

            ComboBoxMatching dropDown = ShapeFactory.Create<ComboBoxMatching>(parent.Slide);
            // The combo is a child shape that moves and resizes with the label, so it is hidden
            // from the timeline and resized only horizontally.
            dropDown.ShowInTimeline = false;
            dropDown.Layer.SizeHandles = Handles.SideLR;
            this.Children.Add(dropDown);
            dropDown.BringToFront();

            // Lays the combo out at once so it sits centred at the right of the new label.
            PerformLayout(this.Location);
        }

        /// <summary>
        /// Gets whether to delete the shape if it's empty.
        /// </summary>
        public override bool DeleteIfEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called when the shape is resized.
        /// </summary>
        /// <param name="oldSize">The old size of the shape.</param>
        /// <param name="newSize">The new size of the shape</param>
        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);
            this.CenterCombo();
            NotifyComboTextChanged();
        }

        /// <summary>
        /// Gets or sets the default vertical alignment for the shape.
        /// </summary>
        public override Ar.DataModel.Enums.VerticalAlign DefaultVerticalAlign
        {
            get
            {
                return Ar.DataModel.Enums.VerticalAlign.Middle;
            }
            set
            {
                base.DefaultVerticalAlign = value;
            }
        }

        /// <summary>
        /// Determines whether shape supports state animations.
        /// </summary>
        public override bool SupportsStates
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether shape supports emphasis animations.
        /// </summary>
        public override bool SupportsEmphasisAnimation
        {
            get { return false; }
        }

        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return null;
        }

        public override void GetSizeHandles(ref Zaldaren.Drawing.Imaging.Handles handles)
        {
            base.GetSizeHandles(ref handles);
            // The top and bottom handles are removed because height follows the text and the
            // combo, not the user.
            handles = handles & (~Zaldaren.Drawing.Imaging.Handles.SideTB);
        }

        public override void PerformLayout(RectangleF layoutRectangle)
        {
            base.PerformLayout(layoutRectangle);
            this.CenterCombo();
        }

        /// <summary>
        /// Gets the minimum size of the shape.
        /// </summary>
        public override System.Drawing.Size MinimumSize
        {
            get
            {
                // Width is free but height is never under 50; CenterCombo and DropDownHeight use
                // this height as a floor.
                return new System.Drawing.Size(0, 50);
            }
        }

        /// <summary>
        /// Called when the shape moves.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLocationChanged(LocationEventArgs e)
        {
            base.OnLocationChanged(e);
            this.CenterCombo();
        }

        /// <summary>
        /// The minimum combo width in the drop down
        /// </summary>
        public static readonly float MinComboWidth = 230;

        /// <summary>
        /// Centers the drop down combo box vertically and reposition textbox margins once the combo box is resized.
        /// </summary>
        /// <param name="forceRightMargin">Force the text margind to be resized.</param>
        public void CenterCombo(bool forceRightMargin = false)
        {
            IComboBoxShape dropDown = this.DropDown;
            if (dropDown == null)
            {
                // CenterCombo also runs from resize and layout events, which can happen before
                // Initialize adds the combo or after it is removed.
                return;
            }

            float controlheightactual = this.Height;
            int minimumheight = this.MinimumSize.Height;

            // The layout uses at least the minimum height, so a label 30 high centres the combo as
            // though it were 50 high.
            if (controlheightactual < minimumheight)
            {
                controlheightactual = minimumheight;
            }

            // Example: Top 100, height 50, combo height 22 gives a combo top of 100 + 14 = 114.
            float topdropdown = this.Top + (controlheightactual - dropDown.Height) / 2;

            float rightmargin = this.ComboRightMargin;
            if (dropDown.Width > LabeledDropDown<TModel>.MinComboWidth)
            {
                // Each unit of combo width past 230 takes one unit from the right margin, which
                // never goes below Margins.Right; with margin 20, width 240 and Margins.Right 5
                // the result is 10.
                rightmargin = Math.Max(this.ComboRightMargin + LabeledDropDown<TModel>.MinComboWidth - dropDown.Width, this.Margins.Right);
            }
            dropDown.Location = new RectangleF(this.Right - dropDown.Width - rightmargin, topdropdown, dropDown.Width, dropDown.Height);

            /*During loading of slides, the slide's state is restored and the shapes resized under the new state. To workaround the issue,
             * we disable the ComboRightMargin update under a loading process via the SlidePasting flag. There are also other paths where the
             * ComboRightMargin should not be updated, they can be included in the condition below when related issues arise.*/
            if (forceRightMargin ||
                (this.Slide?.Slides?.Scene != null && !this.Slide.Slides.Scene.SlidePasting))
            {
                // Text margin is set so the label text stops before the combo: combo width 230,
                // ComboRightMargin 20 and Margins.Right 5 give 245.
                TextMarginRight = (int)dropDown.Width + (int)this.ComboRightMargin - this.Margins.Right;
            }
        }

        protected override System.Type LayerType
        {
            get { return typeof(LabeledDropDownLayer); }
        }

        /// <summary>
        /// Gets or sets whether the combo is editable.
        /// </summary>
        /// <remarks>
        /// This method doesn't perform an undoable action.
        /// </remarks>
        public bool EditableCombo
        {
            get
            {
                if (this.DropDown != null)
                {
                    return this.DropDown.Editable;
                }
                return false;
            }
            set
            {
                if (this.DropDown != null)
                {
                    this.DropDown.Editable = value;
                }
            }
        }

        protected override bool GetWrapTextCore()
        {
            return true;
        }

        public override float GetDefaultFontSize()
        {
            return 12;
        }

        /// <summary>
        /// Gets the dropdown object
        /// </summary>
        public IComboBoxMatchingShape DropDown
        {
            get
            {
                // The first child that is a matching combo is taken as the drop-down; null when
                // there is none.
                foreach (IShape shape in this.Children.AsReadOnly())
                {
                    IComboBoxMatchingShape dropDown = shape as IComboBoxMatchingShape;
                    if (dropDown != null)
                    {
                        return dropDown;
                    }
                }
                return null;
            }
        }

        protected override Resources.StockImages TimeLayerIconType
        {
            get
            {
                return Resources.StockImages.ComboBoxIcon;
            }
        }

        /// <summary>
        /// Called when the shape is removed from the slide.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            IComboBoxMatchingShape dropDown = this.DropDown;

            if (dropDown != null)
            {
                // The combo is removed from the slide's shapes together with its label so it is
                // not left behind.
                this.Shapes.Remove(dropDown);
            }
        }

        /// <summary>
        /// Called when the shape moves.
        /// </summary>
        /// <param name="moveReason">The reason why the shape was moved.</param>
        public override void OnMoved(MoveReason moveReason)
        {
            base.OnMoved(moveReason);
            PerformLayout(this.Location);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            CenterCombo();
        }

        /// <summary>
        /// Gets the margin between the right side of the label and the right edge of the shape.
        /// </summary>
        public float ComboRightMargin
        {
            get { return this.Model.ComboRightMargin; }
            set { this.Model.ComboRightMargin = value; }
        }

        /// <summary>
        /// Gets the height of the shape assuming the specifed width were applied.
        /// </summary>
        /// <param name="width">The width to get the natural height for.</param>
        /// <returns>The natural height of the shape.</returns>
        public float GetNaturalHeight(float width)
        {
            using (TextEditor editor = new TextEditor(this))
            {
                IComboBoxMatchingShape dropdown = this.DropDown;
                float height = this.Height;

                if (dropdown != null)
                {
                    editor.LoadRtfOrState(dropdown.CorrectAnswerText, null, null);
                    editor.Control.Document.Scale = DocumentScaleFactor;
                    // Takes 30 off the width before measuring, so the natural height is measured
                    // at width minus 30.
                    width -= 30;
                    // Height is measured from the combo's correct answer text, not the label's own
                    // text.
                    height = editor.Control.GetNaturalHeight((int)width);

                    if (height < this.defaultcomboheight)
                    {
                        height = this.defaultcomboheight;
                    }
                }
                return height;
            }
        }

        protected override bool ShouldExport(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObject, IShapeStateInfo shapeState)
        {
            return true;
        }

        /// <summary>
        /// Gets/Sets the width of the comboBox Drop Down object
        /// </summary>
        public float DropDownWidth
        {
            get
            {
                float height = 0;
                if (this.DropDown != null)
                {
                    height = this.DropDown.Width;
                }
                return height;
            }
            set
            {
                if (this.DropDown != null)
                {
                    if (FloatingPointHelper.NotEqual(this.DropDown.Width, value))
                    {
                        this.DropDown.Width = value;
                        //Update the combo box locations
                        float rightmargin = this.ComboRightMargin;
                        // Same right-margin rule as CenterCombo, so the combo's left edge matches
                        // what CenterCombo would set.
                        if (value > LabeledDropDown<TModel>.MinComboWidth)
                        {
                            rightmargin = Math.Max(this.ComboRightMargin + LabeledDropDown<TModel>.MinComboWidth - value, this.Margins.Right);
                        }
                        this.DropDown.Left = this.Right - value - rightmargin;

                        //Resize the control appropriately
                        if (!this.Selected)
                        {
                            // UserDefinedSize is set only while ResizeToFitText runs and then
                            // restored to its earlier value.
                            bool prev = this.UserDefinedSize;
                            this.UserDefinedSize = true;
                            ResizeToFitText();
                            this.UserDefinedSize = prev;
                            int minheight = this.MinimumSize.Height;
                            // Height is raised back to the minimum when fitting the text makes it
                            // smaller.
                            if (this.Height < minheight)
                            {
                                this.Location = new RectangleF(this.Left, this.Top, this.Width, minheight);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets the height of the comboBox Drop Down shape
        /// </summary>
        public float DropDownHeight
        {
            get
            {
                float height = 0;
                if (this.DropDown != null)
                {
                    height = this.DropDown.Height;
                }
                return height;
            }
            set
            {
                if (this.DropDown != null)
                {
                    this.DropDown.Height = value;
                    // handles issue where margintop is set for a control in a panel
                    if (value > this.Height)
                    {
                        this.Location = new RectangleF(this.Location.Location, new SizeF(this.Width, Math.Max(value + (2 * topbottomdropdownmargins), this.MinimumSize.Height)));
                    }
                    else
                    {
                        float controlheightactual = this.Height;
                        int minimumheight = this.MinimumSize.Height;

                        if (controlheightactual < minimumheight)
                        {
                            controlheightactual = minimumheight;
                        }

                        // Otherwise the height is at least the minimum and at least the combo plus
                        // 5 above and 5 below: a 50 high combo gives 60.
                        if (this.DropDown != null && (controlheightactual < this.DropDown.Height + (2 * topbottomdropdownmargins)))
                        {
                            controlheightactual = this.DropDown.Height + (2 * topbottomdropdownmargins);
                        }
                        this.Location = new RectangleF(this.Location.Location, new SizeF(this.Width, controlheightactual));
                    }
                }
            }
        }

        public string DropDownItemText
        {
            get { return (string)this.Model.ItemText; }
            set
            {
                if ((string)this.Model.ItemText != value)
                {
                    this.RegisterUndo(Ar.Design.Properties.Resources.TextChangeTransactionName, "DropDownItemText");
                    this.Model.ItemText = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Updates the combo box container in slideshapecontainer
        /// </summary>
        public void NotifyComboTextChanged()
        {
            IShape parent = this.Parent;
            if (parent != null)
            {
                // The parent is told the label moved so its container updates the combo box after
                // a size change.
                parent.NotifyChildMoved(this, MoveReason.ShapeMoved);
            }
        }

        /// <summary>
        /// Returns the end time of the text as it will be displayed based on the object's properties.
        /// </summary>
        /// <remarks>
        /// If the AlwaysShow or ShowUntilEnd property is True, then the EndTime returned will be the slide's duration. 
        /// If False, then the TimeManager's EndTime will be returned.
        /// </remarks>
        public int ActualEndTime
        {
            get
            {
                int last = this.EndTime;
                if (this.AlwaysShow || this.ShowUntilEnd)
                {
                    // When shown always or until the end, the end time is the slide's duration.
                    last = this.Slide.Duration;
                }
                return last;
            }
        }

        /// <summary>
        /// Returns the start time of the text as it will be displayed based on the object's properties.
        /// </summary>
        /// <remarks>
        /// If the AlwaysShow property is True, then the StartTime returned will be 0. 
        /// If False, then the TimeManager's StartTime will be returned.
        /// </remarks>
        public int ActualStartTime
        {
            get
            {
                int first = this.StartTime;
                if (this.AlwaysShow)
                {
                    first = 0;
                }
                return first;
            }
        }

        private static class SerializationConstants
        {
            /// <summary>
            /// Used to serialize whether this item should be shuffled.
            /// </summary>
            public const string IncludeInShuffle = "includeInShuffle";

            /// <summary>
            /// Used to serialize the right margin of the combo box.
            /// </summary>
            public const string ComboRightMargin = "comborightmargin";

            /// <summary>
            /// Used to serialize the item text of the combo box.
            /// </summary>
            public const string ItemText = "dropdownitemtext";
        }
        protected override bool LegacySetObjectData(SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            //Bool
            if (Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.IncludeInShuffle, this.Model.IncludeInShuffle))
            {
                return true;
            }
            //Float
            if (Runtime.Serialization.Serialization.GetSingle(entry, c, SerializationConstants.ComboRightMargin, this.Model.ComboRightMargin))
            {
                return true;
            }
            //String
            if (Runtime.Serialization.Serialization.GetString(entry, c, SerializationConstants.ItemText, this.Model.ItemText))
            {
                return true;
            }
            return false;
        }

        #region IChoice Members

        string IChoice.Text
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        string IChoice.PlainText
        {
            get
            {
                return this.PlainText;
            }
        }

        #endregion

        /// <summary>
        /// Gets the answer choice.
        /// </summary>
        public IAnswer Match
        {
            get
            {
                return this.DropDown as IAnswer;
            }
        }

        /// <summary>
        /// Gets or sets whether the shape should be included in the shuffle.
        /// </summary>
        public bool IncludeInShuffle
        {
            get
            {
                return this.Model.IncludeInShuffle;
            }
            set
            {
                if (this.Model.IncludeInShuffle != value)
                {
                    this.RegisterUndo(Zaldaren.Design.Properties.Resources.AnchorTransactionName, "IncludeInShuffle");
                    this.Model.IncludeInShuffle = value;
                }
            }
        }
        #region IShape Members

        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

        #endregion
    }
}
