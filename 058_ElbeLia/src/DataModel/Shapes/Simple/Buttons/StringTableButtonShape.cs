/*
 * Provides the base for buttons whose default label comes from a string table and can be
 * overridden by the user. IsTextSet records whether the current text differs from the string-table
 * text. The Text getter uses this flag to refresh a state shape's label from the string table
 * while keeping the formatting. The setter recomputes the flag on every real change and copies it
 * to each state's default shape. The flag also gates translation, and initialization removes the
 * "Visited" state. The non-generic sealed class is the plain variant built on
 * StringTableButtonShapeModel.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.DataModel.Storyline.Shapes.Simple.Buttons;
using Zaldaren.Design.DataModel.Shapes.Animation;
using Zaldaren.Design.Globalization;
using Zaldaren.Design.Globalization.TextProcessing;
using Zaldaren.Design.IO;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Runtime.Serialization.Xml;
using ElbeLia.Shapes.Simple.Buttons;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ElbeLia.DataModel.Shapes.Simple.Buttons
{
    [Serializable]
    public sealed class StringTableButtonShape : StringTableButtonShape<StringTableButtonShapeModel>
    {
        public StringTableButtonShape(StringTableButtonShapeModel model) : base(model)
        {
        }

        private StringTableButtonShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistButtons;
        /// <summary>
        /// Builds the XML-backed counterpart of this shape, which the experiment compares against
        /// this one.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new ElbeLia.Shapes.Simple.Buttons.StringTableButtonShape(xelement, context);
        }
    }

    [Serializable]
    public abstract class StringTableButtonShape<TModel> : ButtonShape<TModel>, IStringTableButtonShape where TModel : StringTableButtonShapeModel, new()
    {
        private static class SerializationConstants
        {
            public const string IsTextSet = "textset";
        }

        protected StringTableButtonShape(TModel model) : base(model)
        {
        }

        protected StringTableButtonShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The removal runs after base initialization, once the shape's states have been set up.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            RemoveVisitedState();
        }

        protected override bool AddPlaceholderOnDelete => false;

        /// <summary>
        /// Returns an empty default here, so a subclass without an override treats any non-empty
        /// text as custom.
        /// </summary>
        protected virtual string GetStringTablePlainText()
        {
            return String.Empty;
        }

        /// <summary>
        /// Formats the text with the drawing theme and compares only its plain text, so style-only
        /// edits do not count as a change.
        /// </summary>
        private bool HasTextChanged(string newText)
        {
            return FormatText(newText, DrawingTheme).GetPlainText() != GetStringTablePlainText();
        }

        public bool IsTextSet
        {
            get { return (bool)Model.IsTextSet; }
            set { Model.IsTextSet = value; }
        }

        public override string Text
        {
            get
            {
                // All three conditions must hold: the text is not user-set, it no longer matches
                // the string-table text, and the shape is a state shape.
                if (!IsTextSet && HasTextChanged(base.Text) && IsStateShape)
                {
                    // we need to make text dynamic based on the players selected lang.
                    // however we want to do that at this late stage so we can update
                    // the state text, if this is a normal shape, text will be set later with the 
                    // translate to the current lang.
                    var plainText = GetStringTablePlainText();
                    StatePlainText = plainText;
                    // ReplacePlainText swaps the words but keeps the existing formatting runs.
                    // StatePlainText is kept in step with the new words.
                    InternalText = base.Text.ReplacePlainText(plainText);
                }
                return base.Text;
            }
            set
            {
                // Reading Text here can itself rewrite InternalText for a state shape before the
                // comparison is made.
                if (Text != value)
                {
                    // Setting the label back to the default clears the flag. For example, with a
                    // default of "Submit", setting "Send" gives true and setting "Submit" again
                    // gives false.
                    IsTextSet = HasTextChanged(value);
                    base.Text = value;
                    // The copy to each state's default shape keeps every state of the button
                    // agreeing on whether its text is custom.
                    foreach (var state in States)
                    {
                        if (state.DefaultShape is IStringTableButtonShape button)
                        {
                            button.IsTextSet = IsTextSet;
                        }
                    }
                }
            }
        }

        public override void SetDefaultShapeAppearance()
        {
            base.SetDefaultShapeAppearance();
            Appearance.DefaultFontStyle = System.Drawing.FontStyle.Regular;
        }

        private void RemoveVisitedState()
        {
            //Remove the confusing visited state
            var visited = States["Visited"];
            // The indexer yields null when the button has no "Visited" state, and that case is
            // skipped.
            if (visited != null)
            {
                States.Remove(visited);
            }
        }

        protected override bool LegacySetObjectData(System.Runtime.Serialization.SerializationEntry entry, IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetBoolean(c, SerializationConstants.IsTextSet, Model.IsTextSet))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Untouched labels come from the string table, so only user-set text is offered for
        /// translation.
        /// </summary>
        public override bool ShouldBeTranslated => base.ShouldBeTranslated && IsTextSet;
    }
}
