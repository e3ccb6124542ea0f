/*
 * Holds a project's text styles as a model-backed collection and fills in the factory defaults
 * when created empty. It finds the default style, the hyperlink style and styles referenced by
 * key. It can also produce unique names, reset a style to its factory form in place, and rescale
 * every style when the document size changes. After deserialization, a hyperlink style that is not
 * flagged modified but carries an explicit font size is reset. Before the model is written, a
 * persistence participant stores the result of IsModified on it, combining per-style changes with
 * the presence of custom styles.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.TextStyles;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Drawing;

namespace Zaldaren.Design.DataModel.TextStyles
{
    [Serializable]
    public sealed class TextStyles : ModelCollectionBase<TextStylesModel, TextStyleModel, ITextStyle>, ITextStyles
    {
        #region Instances

        /// <summary>
        /// Built over an empty model, so the constructor seeds it with the factory defaults.
        /// </summary>
        public static readonly ITextStyles Default = new TextStyles(new TextStylesModel());

        #endregion

        #region Properties

        /// <summary>
        /// The first match wins, and the result is null when no style carries the flag.
        /// </summary>
        public ITextStyle DefaultStyle => this.FirstOrDefault(style => style.IsDefaultStyle);

        /// <summary>
        /// Null when the collection holds no hyperlink style.
        /// </summary>
        public ITextStyleHyperlinkStyles HyperlinkStyles => HyperlinkStyle?.HyperlinkStyles;

        public ITextStyle HyperlinkStyle => this.FirstOrDefault(style => style.IsHyperlinkStyle);

        ITextStyle ITextStyles.HyperlinkStyle => HyperlinkStyle;

        #endregion

        #region Constructors

        public TextStyles() : base(new TextStylesModel()) => AddRange(DefaultTextStylesFactory.CreateDefaultStyles(false));

        public TextStyles(TextStylesModel model) : base(model)
        {
            // Only a model with no children is seeded, so loaded styles are never mixed with
            // defaults.
            if (!Model.HasChildren)
            {
                AddRange(DefaultTextStylesFactory.CreateDefaultStyles(false));
            }
        }

        private TextStyles(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Overrides of ModelCollectionBase

        protected override ITextStyle CreateChildItem(TextStyleModel childModel) => new TextStyle(childModel);

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // Runs after the base deserialization has finished.
            ValidateStyles();
        }

        private void ValidateStyles()
        {
            var style = HyperlinkStyle;
            if (!style.IsModified && style.BlockStyle.BaseSpanStyle.FontSize.HasValue)
            {
                ResetTextStyle(style);
            }
        }

        #endregion

        #region Implementation

        public string GetUniqueName(string styleName)
        {
            // Display names are compared ordinally, ignoring case.
            bool IsUniqueName(string name) => this.AsReadOnly().All(textStyle => !textStyle.DisplayName.Equals(name, StringComparison.OrdinalIgnoreCase));

            // Suffixes start at 2 and rise until a name is free. With "Title" and "Title (2)"
            // taken, "Title" returns "Title (3)"; an unused name comes back unchanged.
            int i = 2;
            var name = styleName;
            while (!IsUniqueName(name))
            {
                name = $"{styleName} ({i++})";
            }

            return name;
        }

        public void ResetTextStyle(ITextStyle textStyle, bool notesStyle = false)
        {
            // Notes variants map to their base type before the factory call; the notesStyle
            // argument carries that distinction instead.
            TextStyleType GetTextStyleType()
            {
                return textStyle.Type switch
                {
                    TextStyleType.DefaultNotes => TextStyleType.Default,
                    TextStyleType.EmphasisNotes => TextStyleType.Emphasis,
                    _ => textStyle.Type
                };
            }
            var index = IndexOf(textStyle);
            // Replaces the item at the same index, keeping its level, display name and position.
            this[index] = DefaultTextStylesFactory.CreateDefaultStyle(textStyle.Level, notesStyle, textStyle.DisplayName, GetTextStyleType());
        }

        public void Resize(Size oldSize, Size newSize, bool useNewFontScaling)
        {
            // The factor is the ratio of new to old document scale. For example, scales of 1.2 for
            // the new size and 0.8 for the old give 1.5, which is applied to every style.
            float scaleFactor = FontScaler.DocumentScale(newSize, useNewFontScaling) / FontScaler.DocumentScale(oldSize, useNewFontScaling);
            ForEach(style => style.Scale(scaleFactor));
        }

        public ITextStyle GetTextStyle(ITextStyleRef styleRef)
        {
            // Keys are compared ignoring case. A null reference compares against null, matches
            // nothing and yields null.
            return this.FirstOrDefault(style => style.UniqueKey.Equals(styleRef?.UniqueKey, StringComparison.InvariantCultureIgnoreCase));
        }

        public bool IsModified()
        {
            // A default style counts as changed once its block style holds any value, even when
            // its own IsModified flag is false.
            var result = this.Any(style => (style.IsDefaultStyle
                                            && !style.BlockStyle.IsEmpty) ||
                                           style.IsModified) ||
                   HasCustomStyles();

            return result;
        }

        public bool HasCustomStyles()
        {
            var members = this.Where(style => style.Type.IsCustom()).ToList();

            if (members.Count() > 2)
            {
                return true;
            }

            // With two or fewer custom styles, they count as stock only when all are notes-level
            // and named Resources.Custom1 or Custom2. No custom styles at all gives false.
            return members.Any(style => style.Level != TextStyleLevel.Notes ||
                                        (style.DisplayName != Resources.Custom1 && style.DisplayName != Resources.Custom2));
        }
        #endregion

        #region Overrides of ModelCollectionBase

        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant() => new TextStylesModelPersistenceParticipant(this);

        #endregion

        #region Nested Types

        private sealed class TextStylesModelPersistenceParticipant : IModelElementPersistenceParticipant
        {
            private TextStyles TextStyles { get; }
            /// <summary>
            /// Accepts every model, attribute and child model and adds no extra content, so Prepare
            /// is its only effect on writing.
            /// </summary>
            public bool CanPersist(ModelElement model) => true;

            public bool CanPersistAttribute(ModelElement model, ModelAttribute attribute) => true;

            public bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant) => true;

            public void Prepare(ModelElement model, IModelWriter writer)
            {
                if (model is TextStylesModel textStylesModel)
                {
                    // Recomputed at write time so the saved flag reflects the current state of all
                    // styles.
                    textStylesModel.IsModified = TextStyles.IsModified();
                }
            }

            public void AddContent(ModelElement model, System.Xml.Linq.XElement element, IModelWriter writer)
            {
            }

            public void AddManifestFeatureNames(IModelWriterParticipant writerParticipant) {}

            public TextStylesModelPersistenceParticipant(TextStyles textStyles)
            {
                TextStyles = textStyles;
            }
        }
        #endregion
    }
}
