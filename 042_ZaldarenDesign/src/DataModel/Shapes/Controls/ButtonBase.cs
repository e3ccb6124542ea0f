/*
 * A checkable option shape whose check state lives in its model, is mirrored into scoring data and
 * can be undone. The Checked property gates every read and write on CanCheck, records an undo
 * entry before changing the model, pushes the new value into scoring data and marks the shape
 * dirty. OnScoringDataChanged feeds scoring changes back through that same setter. Correct and
 * SetCorrect write the model flag directly, with no undo entry and no dirty marking. Legacy
 * deserialization reads the checked, points, shuffle and can-check keys only after the base
 * classes have declined an entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Triggers;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public abstract class ButtonBase<TModel> : Control<TModel>, IButtonBaseShape where TModel : ButtonBaseShapeModel,new()
    {
        protected ButtonBase(TModel model)
            : base(model)
        {
            
        }

        protected ButtonBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        public virtual bool Checked
        {
            // A checked flag left in the model reads as false whenever checking is turned off.
            get => this.CanCheck && this.Model.IsChecked;
            set
            {
                // Nothing happens when checking is disabled or the value is unchanged, so no empty
                // undo entry or dirty mark is produced.
                if (this.CanCheck && this.Model.IsChecked != value)
                {
                    // The undo entry is registered before the model is changed, so it captures the
                    // previous value.
                    this.RegisterUndo(Properties.Resources.CheckTransactionName, "Checked");
                    this.Model.IsChecked = value;
                    if (this.HasScoringData)
                    {
                        var scoringData = this.GetScoringDataInstance();
                        if (scoringData != null)
                        {
                            // Scoring data follows the visual state: checking the option marks it
                            // as the correct answer.
                            scoringData.Correct = value;
                        }
                    }
                    this.MakeDirty(true);
                }
            }
        }

        public override IList<IShape> GetInlineShapes()
        {
            // When the button sits inside a parent, the result is the parent followed by every
            // child of that parent, this button included; a parent with three options yields four
            // entries.
            if (this.Parent != null)
            {
                // include the options
                var inlineShapes = new List<IShape> {Parent};
                inlineShapes.AddRange(Parent.Children.AsReadOnly());
                return inlineShapes;
            }
            return base.GetInlineShapes();
        }
        public bool CanCheck
        {
            get => this.Model.CanCheck;
            set => this.Model.CanCheck = value;
        }

        protected override void OnScoringDataChanged(EventArgs e)
        {
            base.OnScoringDataChanged(e);

            // sync the display with the scoring data
            var scoringData = this.GetScoringDataInstance();
            // The value goes through the Checked setter, so it is ignored when CanCheck is false
            // and is skipped when nothing changed.
            this.Checked = scoringData.Correct;
        }

        /// <summary>
        /// Writes the model directly, without the undo entry, scoring update or dirty mark that
        /// Checked performs.
        /// </summary>
        internal void SetCorrect(bool correct)
        {
            this.Model.IsChecked = correct;
        }


        public virtual void SetChecked(bool check)
        {
            this.Checked = check;
        }

        public override Size DefaultSize => new Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);

        public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Center;

        public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Center;


        #region Overrides

        protected override Type LayerType => typeof(ButtonBaseLayer);
        /// <summary>
        /// Places a pasted copy directly below the source: a location of (10, 20, 100, 30) becomes
        /// (10, 50, 100, 30).
        /// </summary>
        protected override RectangleF PasteLocation(ISlideBase slide, RectangleF location)
        {
            var pasteLoc = location;
            pasteLoc.Offset(0, pasteLoc.Height);
            return pasteLoc;
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // This runs after the base initializers, so its name replaces the ones they set.
            this.Model.Name = Properties.Resources.Button;
            // Only the first option added to a parent starts checked, because at that point the
            // parent has exactly one child.
            this.Model.IsChecked = this.HasParent && this.Parent.Children.Count == 1;
        }

        protected override bool PublishFrameSounds => true;
        #endregion

        private static class SerializationConstants
        {
            public const string IsChecked = "checked";
            public const string Points = "points";
            public const string IncludeInShuffle = "includeinshuffle";
            public const string CanCheck = "cancheck";
        }

        /// <summary>
        /// Each key is tried only after the base classes decline the entry; the first key that
        /// matches ends the search.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            var handled = base.LegacySetObjectData(entry, c, context);
            if (handled)
            {
                return true;
            }

            if (entry.GetBoolean(c, SerializationConstants.IsChecked, this.Model.IsChecked))
            {
                return true;
            }

            if (entry.GetInt32(c, SerializationConstants.Points, this.Model.Points))
            {
                return true;
            }
            if (entry.GetBoolean(c, SerializationConstants.IncludeInShuffle, this.Model.IncludeInShuffle))
            {
                return true;
            }
            if (entry.GetBoolean(c, SerializationConstants.CanCheck, this.Model.CanCheck))
            {
                return true;
            }

            return false;
        }

        public bool IncludeInShuffle
        {
            get => this.Model.IncludeInShuffle;
            set
            {
                if (this.Model.IncludeInShuffle != value)
                {
                    this.RegisterUndo(Properties.Resources.ShuffleTransactionName, "IncludeInShuffle");
                    this.Model.IncludeInShuffle = value;
                    this.MakeDirty();
                }
            }
        }

        public bool Correct
        {
            // Unlike Checked, this ignores CanCheck and skips undo and dirty marking.
            get => this.Model.IsChecked;
            set => this.Model.IsChecked = value;
        }

        public virtual AnswerCollection Answers => null;

        public Guid BlockGuid => this.Guid;

        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

    }
}
