/*
 * Holds a text box's hyperlinks as a collection keyed by Guid over a HyperlinksModel, and works
 * out where each link sits in the box. Validate lays the box's text out in a detached TextEditor,
 * copies each matching link's Start and Length from the laid-out document and gives it fresh
 * rectangles. It then records Version so later calls skip the work until the collection changes.
 * Add, Replace and the indexer setter all go through Add, which first drops any entry with the
 * same Id, so they leave at most one link per Id. The static UpdateHyperlinks overloads fill in
 * defaults and pass to the overload taking a hyperlink list, an editor, a flag and a text box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Detached = Zaldaren.Text.TextEditor;
using Zaldaren.Design.Document;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;

namespace Zaldaren.Design.DataModel.Shapes
{
    [Serializable]
    public sealed partial class HyperlinkTable : ModelCollectionBase<HyperlinksModel, HyperlinkItemModel, ITextHyperlink>, IHyperlinkList
    {
        /// <summary>
        /// Value of Version when rectangles were last computed; Validate compares against it to
        /// skip relayout. It starts at -1, before any computation.
        /// </summary>
        int rectversion=-1;

        public IHyperlinkSource Source { get; set; }

        public HyperlinkTable(IHyperlinkSource source, HyperlinksModel model)
            : base(model)
        {
            this.Source = source;
        }

        private HyperlinkTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Linear scan of the read-only view, so the cost grows with the number of links.
        /// </summary>
        bool IHyperlinkList.ContainsKey(Guid id)
        {
            return this
                .AsReadOnly()
                .Any(link => link.Id == id);
        }

        /// <summary>
        /// Recomputes each link's Start, Length and rectangles from a fresh text layout. It returns
        /// without work when the source is not an ITextBox, when Version is unchanged since the
        /// last run, or when the table is empty. Only a completed pass stores Version, so an empty
        /// table is checked again on every call.
        /// </summary>
        public void Validate()
        {
            var textBox = this.Source as ITextBox;

            if (textBox == null)
            {
                return;
            }

            if (this.rectversion == this.Version)
            {
                return;
            }

            if (this.Count < 1)
            {
                return;
            }

            // The layout box starts from the box size rounded to whole units, with any negative
            // width or height made positive by Math.Abs, and is then reduced by the shape and text
            // margins.
            var size = Size.Round(textBox.Size);
            var rect = TextBoxBase.CalculateLayoutBounds(
                new RectangleF(0f, 0f, Math.Abs(size.Width), Math.Abs(size.Height))
                , textBox.GetMargins(new RectangleF(0f, 0f, Math.Abs(textBox.Width), Math.Abs(textBox.Height)))
                , textBox.GetTextMargins());

            var direction = textBox.TextDirection;

            // For vertical text the layout rectangle is turned by 90 or 270 degrees; every other
            // direction leaves it unrotated.
            switch (direction)
            {
                case TextDirection.Rotate90:
                    rect = Rectangle.Round(((RectangleF)rect).RotateRectangle(90f));
                    break;
                case TextDirection.Rotate270:
                    rect = Rectangle.Round(((RectangleF)rect).RotateRectangle(270f));
                    break;
            }

            // The editor gets the box's scale, vertical alignment, wrap and autofit before
            // UpdateLayout, so the bounds come from the same settings the box uses. Only
            // ShrinkText maps to shrinking.
            using (var textEditor = new Detached(textBox as ITextBaseFormat))
            {
                textEditor.LoadRtfOrState(textBox.Text, new TextStyleFactory(textBox.Slide), null);
                textEditor.Control.Document.Scale = textBox.DocumentScaleFactor;
                textEditor.Control.VerticalAlignment = textBox.VerticalAlign;
                textEditor.Control.Wrap = textBox.WrapText;
                textEditor.Control.Autofit = textBox.Autofit == Autofit.ShrinkText ? TextAutofit.Shrink : TextAutofit.None;
                textEditor.Control.LayoutBounds = rect;
                textEditor.Control.UpdateLayout();

                // Every link is reset before matching, so a link the editor's document does not
                // contain is left with only what Reset leaves.
                foreach (ITextHyperlink link in this.AsReadOnly())
                {
                    link.Reset();
                }

                //! Hyperlinks should get the bounds in sync with the textEditors offset
                foreach (IHyperlink link in textEditor.Control.Document.Hyperlinks.Hyperlinks)
                {
                    // Links are matched by Id. Editor links with no entry in this table are
                    // skipped.
                    ITextHyperlink textHyperlinklink = this[link.Id];

                    if (textHyperlinklink != null)
                    {
                        textHyperlinklink.Start = link.Start;
                        textHyperlinklink.Length = link.Length;

                        foreach (Rectangle bound in link.Bounds)
                        {
                            var r = (RectangleF)bound;
                            // Each bound is converted to client coordinates and, for rotated text,
                            // turned about the centre of the rotated layout rectangle and rounded.
                            // A link therefore gets one rectangle per bound the editor reports.
                            var bounds = (RectangleF)textEditor.Control.BoundsToClient(Rectangle.Round(r));
                            direction = textBox.TextDirection;

                            switch (direction)
                            {
                                case TextDirection.Rotate90:
                                    {
                                        bounds = (RectangleF)Rectangle.Round(bounds.RotateRectangle(90f, rect.Center()));
                                        break;
                                    }
                                case TextDirection.Rotate270:
                                    {
                                        bounds = (RectangleF)Rectangle.Round(bounds.RotateRectangle(270f, rect.Center()));
                                        break;
                                    }
                            }

                            textHyperlinklink.AddRectangle(bounds);
                        }
                    }
                }
            }

            // Stored only after a full pass, so the next call with an unchanged Version returns at
            // once.
            this.rectversion = this.Version;
        }

        /// <summary>
        /// Removes old links by default.
        /// </summary>
        public static void UpdateHyperlinks(ITextBox textBox)
        {
            HyperlinkTable.UpdateHyperlinks(textBox, true);
        }

        /// <summary>
        /// Loads the box's EditText into a temporary editor with no style factories, then updates
        /// the box's hyperlink list from it. The editor is disposed on return, and a null box does
        /// nothing.
        /// </summary>
        public static void UpdateHyperlinks(ITextBox textBox, bool removeOldLinks)
        {
            if (textBox == null)
            {
                return;
            }

            using (var textEditor = new Detached())
            {
                textEditor.LoadRtfOrState(textBox.EditText, null, null);
                HyperlinkTable.UpdateHyperlinks(textBox.Hyperlinks, textEditor, removeOldLinks, textBox);
            }
        }

        /// <summary>
        /// Uses an editor the caller has already loaded and keeps the default of removing old
        /// links.
        /// </summary>
        public static void UpdateHyperlinks(ITextBox textBox, ITextEditor textEditor)
        {
            if (textBox == null)
            {
                return;
            }
            HyperlinkTable.UpdateHyperlinks(textBox.Hyperlinks, textEditor, textBox);
        }

        public static void UpdateHyperlinks(IHyperlinkList hyperLinks, ITextEditor textEditor, ITextBox textBox = null)
        {
            HyperlinkTable.UpdateHyperlinks(hyperLinks, textEditor, true, textBox);
        }

         /// <summary>
         /// Returns a new random Guid on every call; it is not checked against the ids already in
         /// the table.
         /// </summary>
         public Guid NextId()
        {
            return Guid.NewGuid();
        }
        
        /// <summary>
        /// Null is ignored. Under the write lock, any link with the same Id is removed before the
        /// new one is added, so adding a link twice replaces it instead of duplicating it.
        /// </summary>
        public override void Add(ITextHyperlink hyperlink)
        {
            if (hyperlink == null)
            {
                return;
            }

            using (this.WriteLock())
            {
                this.Remove(hyperlink.Id);
                base.Add(hyperlink);
            }
        }

        public void Remove(Guid id)
        {
            this.RemoveAll(link => link.Id == id);
        }

        /// <summary>
        /// Removes by the old Id, and Add then also removes any entry with the new link's Id. If
        /// newLink is null, the old link is still removed and nothing is added.
        /// </summary>
        public void Replace(Guid oldLinkId, ITextHyperlink newLink)
        {
            this.Remove(oldLinkId);
            this.Add(newLink);
        }

        /// <summary>
        /// The getter returns null when no link has the id. The setter ignores the id argument and
        /// keys the value by its own Id through Add.
        /// </summary>
        public ITextHyperlink this[Guid id]
        {
            get 
            {
                return this.AsReadOnly().FirstOrDefault(link => link.Id == id);
            }
            set
            {
                this.Add(value);
            }
        }

        /// <summary>
        /// Returns null when the item model holds no TextHyperlinkModel, so such an item gets no
        /// hyperlink object.
        /// </summary>
        protected override ITextHyperlink CreateChildItem(HyperlinkItemModel childModel)
        {
            var model = childModel.FindElementOfType<TextHyperlinkModel>();

            if (model == null)
            {
                return null;
            }

            return new TextHyperlink(model);
        }

        /// <summary>
        /// Reuses the item model whose Id equals the child's. Otherwise it wraps the child in a new
        /// item. A child that exposes its own model element has that element detached from any
        /// current parent before it is appended, so the element is not held in two places. Any
        /// other child is serialized into a TextHyperlinkModel as a TextHyperlink element.
        /// </summary>
        protected override HyperlinkItemModel ChildModelFromChildClass(ITextHyperlink child)
        {
            var item = this.Model
                .ChildElements
                .OfType<HyperlinkItemModel>()
                .FirstOrDefault(childItemModel=> (Guid)childItemModel.Id  == child.Id);

            if (item == null)
            {
                item = new HyperlinkItemModel { Id = child.Id };

                var itemWithModel = child as IModelElementProvider;
                if (itemWithModel != null)
                {
                    if (itemWithModel.Model?.Parent != null)
                    {
                        itemWithModel.Model?.Remove();
                    }
                    
                    item.AppendChild(itemWithModel.Model);
                }
                else
                {
                    item.AppendChild(new TextHyperlinkModel { InnerElement = child.CreateXElement(EmptyWriter.Empty, "TextHyperlink") });
                }
            }
            return item;
        }
    }
}
