using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.TextStyles.Model;

[Serializable]
public sealed partial class TextStyles : HistoryCollectionBase<ITextStyle>, ITextStyles {
   /// <summary>
   /// Gets the default style.
   /// </summary>
   /// <value>
   /// The default style, or <c>null</c> if is not found.
   /// </value>
   public ITextStyle DefaultStyle => this.FirstOrDefault(style => style.IsDefaultStyle);

   /// <summary>
   /// Gets the hyperlink styles.
   /// </summary>
   /// <value>
   /// The hyperlink styles.
   /// </value>
   public ITextStyleHyperlinkStyles HyperlinkStyles => HyperlinkStyle?.HyperlinkStyles;

   /// <summary>
   /// Gets the hyperlink style.
   /// </summary>
   /// <value>
   /// The hyperlink style.
   /// </value>
   public ITextStyle HyperlinkStyle => this.FirstOrDefault(style => style.IsHyperlinkStyle);

   /// <summary>
   /// Gets the hyperlink style.
   /// </summary>
   /// <value>
   /// The hyperlink style.
   /// </value>
   ITextStyle ITextStyles.HyperlinkStyle => HyperlinkStyle;

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyles"/> class.
   /// </summary>
   public TextStyles(bool notesStyles = false) => AddRange(DefaultTextStylesFactory.CreateDefaultStyles(notesStyles));

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyles"/> class.
   /// </summary>
   /// <param name="other">The other.</param>
   /// <param name="copyOptions">The copy options.</param>
   public TextStyles(TextStyles other, CopyOptions copyOptions) : base(other, copyOptions) => ValidateStyles();

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyles"/> class.
   /// </summary>
   /// <param name="element">The element.</param>
   /// <param name="context">The context.</param>
   public TextStyles(XElement element, IXContext context) : base(element, context) { }

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyles"/> class.
   /// </summary>
   /// <param name="info">The info.</param>
   /// <param name="context">The context.</param>
   [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
   TextStyles(SerializationInfo info, StreamingContext context) : base(info, context) { }

   /// <summary>
   /// Each saved child element is read back as a concrete TextStyle.
   /// </summary>
   protected override ITextStyle CreateChildItem(XElement xelement, IXContext context) => new TextStyle(xelement, context);

   /// <summary>
   /// Loaded styles get the same check as copies, so an unmodified hyperlink style never keeps a
   /// font size.
   /// </summary>
   public override void OnDeserialization(object sender) {
      base.OnDeserialization(sender);
      ValidateStyles();
   }

   /// <summary>
   /// An unmodified hyperlink style with a base font size is reset, so that it follows the default
   /// style's size.
   /// </summary>
   private void ValidateStyles() {
      var hyperlinkStyle = HyperlinkStyle;
      if (hyperlinkStyle != null &&
          !hyperlinkStyle.IsModified &&
          hyperlinkStyle.BlockStyle.BaseSpanStyle.FontSize.HasValue) {
         ResetTextStyle(hyperlinkStyle, false);
      }
   }

   /// <summary>
   /// Puts the style back to its level's defaults in its place, keeping its name; a modified type
   /// goes back to its unmodified one.
   /// </summary>
   public void ResetTextStyle(ITextStyle textStyle, bool notesStyle = false) {
      var type = textStyle.IsModified ? textStyle.Type - 1 : textStyle.Type;
      this[IndexOf(textStyle)] = DefaultTextStylesFactory.CreateDefaultStyle(textStyle.Level, notesStyle, textStyle.DisplayName, type);
   }

   /// <summary>
   /// Gets the name of the unique.
   /// </summary>
   /// <param name="styleName">Name of the template.</param>
   public string GetUniqueName(string styleName) {
      // Names are compared ignoring case, so "Heading" and "heading" count as clashing.
      bool IsUniqueName(string name) => AsReadOnly().All(textStyle => !textStyle.DisplayName.Equals(name, System.StringComparison.OrdinalIgnoreCase));

      // Numbering starts at 2, so "Title" is followed by "Title (2)" and then "Title (3)"; the
      // suffix always goes on the original name, never on an earlier try.
      var count = 2;
      var templateName = styleName;
      while (!IsUniqueName(templateName)) {
         templateName = $"{styleName} ({count++})";
      }

      return templateName;
   }

   /// <summary>
   /// Resizes the specified old size.
   /// </summary>
   /// <param name="oldSize">The old size.</param>
   /// <param name="newSize">The new size.</param>
   public void Resize(Size oldSize, Size newSize, bool useNewFontScaling) {
      // The ratio of the two document scales; a scale of 1.5 going to 3.0 doubles every style. An
      // old scale of zero gives an infinite or undefined factor.
      float factor = FontScaler.DocumentScale(newSize, useNewFontScaling) / FontScaler.DocumentScale(oldSize, useNewFontScaling);

      ForEach(style => {
         style.Scale(factor);
      });
   }

   /// <summary>
   /// Gets the text style.
   /// </summary>
   /// <param name="styleRef">The text style ref.</param>
   public ITextStyle GetTextStyle(ITextStyleRef styleRef) =>
      this.FirstOrDefault(style => style.UniqueKey.Equals(styleRef?.UniqueKey, System.StringComparison.InvariantCultureIgnoreCase));

   /// <summary>
   /// Determines whether this instance is modified.
   /// </summary>
   public bool IsModified() => this.Any(style => (style.IsDefaultStyle && !style.BlockStyle.IsEmpty) || style.IsModified) || HasCustomStyles();

   /// <summary>
   /// Determines whether this instance has custom styles.
   /// </summary>
   public bool HasCustomStyles() {
      // The two built-in custom slots are left out: more than two custom styles, or one with a
      // different level or name, means the user added their own.
      var customStyles = this.Where(style => style.Type.IsCustom()).ToList();

      return customStyles.Count() > 2 || customStyles.Any(style => style.Level != TextStyleLevel.Blockquote || (style.DisplayName != Properties.Resources.Custom1 && style.DisplayName != Properties.Resources.Custom2));
   }

   /// <summary>
   /// Creates the XML element.
   /// </summary>
   /// <param name="name">The name of the element to create.</param>
   /// <param name="writer">The writer.</param>
   public override XElement CreateXElement(IXWriter writer, XName name) {
      var element = base.CreateXElement(writer, name);
      // Stored so a reader can learn whether the styles differ from the defaults without comparing
      // each one.
      element.Add(new XAttribute("modified", IsModified()));

      return element;
   }
}
