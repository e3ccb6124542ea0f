using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// Holds the hover, active and visited looks of the hyperlink style, and takes part in XML saving,
/// binary serialization and undo history.
/// </summary>
[Serializable]
public sealed class TextStyleHyperlinkStyles : ITextStyleHyperlinkStyles, IXElementCreator, IXSerializable, IHistoryData, ISerializable {
   /// <summary>
   /// Gets the hover style.
   /// </summary>
   /// <value>
   /// The hover.
   /// </value>
   TextStyleHyperlinkStyle Hover { get; set; }

   /// <summary>
   /// Gets the active style.
   /// </summary>
   /// <value>
   /// The active.
   /// </value>
   TextStyleHyperlinkStyle Active { get; set; }

   /// <summary>
   /// Gets the visited style.
   /// </summary>
   /// <value>
   /// The visited.
   /// </value>
   TextStyleHyperlinkStyle Visited { get; set; }

   /// <summary>
   /// Gets the hover style.
   /// </summary>
   /// <value>
   /// The hover.
   /// </value>
   ITextStyleHyperlinkStyle ITextStyleHyperlinkStyles.Hover { get => Hover; }

   /// <summary>
   /// Gets the active style.
   /// </summary>
   /// <value>
   /// The active.
   /// </value>
   ITextStyleHyperlinkStyle ITextStyleHyperlinkStyles.Active { get => Active; }

   /// <summary>
   /// Gets the visited style.
   /// </summary>
   /// <value>
   /// The visited.
   /// </value>
   ITextStyleHyperlinkStyle ITextStyleHyperlinkStyles.Visited { get => Visited; }

   /// <summary>
   /// Gets a value indicating whether this instance has been modified.
   /// </summary>
   /// <value>
   ///   <c>true</c> if this instance is modified; otherwise, <c>false</c>.
   /// </value>
   internal bool IsModified => Hover.IsModified || Active.IsModified || Visited.IsModified;

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyleHyperlinkStyles"/> class.
   /// </summary>
   public TextStyleHyperlinkStyles() {
      // A new set always holds all three looks, so IsModified can read each without a null check.
      Hover = new TextStyleHyperlinkStyle(TextStyleHyperlinkStyleType.Hover);
      Active = new TextStyleHyperlinkStyle(TextStyleHyperlinkStyleType.Active);
      Visited = new TextStyleHyperlinkStyle(TextStyleHyperlinkStyleType.Visited);
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyleHyperlinkStyles"/> class.
   /// </summary>
   /// <param name="other">The other.</param>
   /// <param name="copyOptions">The copy options.</param>
   public TextStyleHyperlinkStyles(TextStyleHyperlinkStyles other, CopyOptions copyOptions) {
      // Each look is cloned on its own, so changing the copy leaves the source unchanged.
      Hover = ObjectCloner.CloneMember<TextStyleHyperlinkStyle>(other.Hover, copyOptions, null);
      Active = ObjectCloner.CloneMember<TextStyleHyperlinkStyle>(other.Active, copyOptions, null);
      Visited = ObjectCloner.CloneMember<TextStyleHyperlinkStyle>(other.Visited, copyOptions, null);
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyleHyperlinkStyles"/> class.
   /// </summary>
   /// <param name="element">The element.</param>
   /// <param name="context">The context.</param>
   public TextStyleHyperlinkStyles(XElement element, IXContext context) => ReadXElement(element, context);

   /// <summary>
   /// Initializes a new instance of the <see cref="TextStyleHyperlinkStyles"/> class.
   /// </summary>
   /// <param name="info">The info.</param>
   /// <param name="context">The context.</param>
   public TextStyleHyperlinkStyles(SerializationInfo info, StreamingContext context) => SetObjectData(info, context);

   /// <summary>
   /// Creates the XML element.
   /// </summary>
   /// <param name="name">The name of the element to create.</param>
   /// <param name="writer">The writer.</param>
   public XElement CreateXElement(IXWriter writer, XName name) {

      // Create the model element.
      XElement element = new XElement(name);
      // The child names "hov", "act" and "vis" must match those ReadXElement looks up, or a saved
      // document loads with the wrong looks.
      element.Add(Hover.CreateXElement(writer, "hov"));
      element.Add(Active.CreateXElement(writer, "act"));
      element.Add(Visited.CreateXElement(writer, "vis"));
      return element;
   }

   /// <summary>
   /// Reads from the XML element.
   /// </summary>
   /// <param name="element">The XML element.</param>
   /// <param name="context">The context.</param>
   public void ReadXElement(XElement element, IXContext context) {
      // A missing child element passes null to the style constructor; what that yields depends on
      // TextStyleHyperlinkStyle.
      Hover = new TextStyleHyperlinkStyle(element.Element("hov"), context);
      Active = new TextStyleHyperlinkStyle(element.Element("act"), context);
      Visited = new TextStyleHyperlinkStyle(element.Element("vis"), context);
   }

   /// <summary>
   /// The keys here must match those SetObjectData reads, because undo and redo restore through the
   /// same info.
   /// </summary>
   public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("hov", Hover);
      info.AddValue("act", Active);
      info.AddValue("vis", Visited);
   }

   /// <summary>
   /// Saves this instance.
   /// </summary>
   public IHistoryState Save() => HistoryState.FromISerializable(this, true, false);

   /// <summary>
   /// Restores the specified state.
   /// </summary>
   /// <param name="state">The state to restore the object from.</param>
   public void Restore(IHistoryState state) => SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));

   /// <summary>
   /// Sets the state of the object.
   /// </summary>
   /// <param name="info">The info.</param>
   /// <param name="context">The streaming context.</param>
   private void SetObjectData(SerializationInfo info, StreamingContext context) {
      // A missing key leaves the property null, and IsModified would then throw on it.
      Hover = info.TryGetValue("hov", (TextStyleHyperlinkStyle)null);
      Active = info.TryGetValue("act", (TextStyleHyperlinkStyle)null);
      Visited = info.TryGetValue("vis", (TextStyleHyperlinkStyle)null);
   }
}
