using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Document;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Represents the view of a collection of <see cref="IParagraphShape"/> objects.
    /// </summary>
    /// <remarks>
    /// The paragraphs are written as the children of the collection's element.
    /// </remarks>
    /// <threadsafety overriden="true"></threadsafety>
    [Serializable]
    public sealed class ParagraphCollection :
        HistoryCollectionBase<IParagraphShape>, IParagraphs, IList<ITime>
    {
        int rectversion = -1;

        ITextBoxBase textbox;

        public IProject Project
        {
            get { return this.TextBox.Project; }
        }

        /// <summary>
        /// Each inserted paragraph registers its time layers on the slide before listeners hear of
        /// it, so handlers can see the layers.
        /// </summary>
        protected override void OnInsertComplete(int index, IParagraphShape value)
        {
            base.OnInsertComplete(index, value);

            AddTimeLayer(value);
            OnParagraphAdded(value);
        }

        protected override void OnRemove(int index, IParagraphShape value)
        {
            base.OnRemove(index, value);

            OnParagraphRemoving(value);
        }

        /// <summary>
        /// The paragraph's back-reference is cleared only while it still points at this collection,
        /// so a paragraph already moved elsewhere keeps its new owner.
        /// </summary>
        protected override void OnRemoveComplete(int index, IParagraphShape value)
        {
            var paragraphShape = value;

            if (paragraphShape.Paragraphs == this)
            {
                paragraphShape.Paragraphs = null;
            }

            // Layers are taken off the slide before the base removal and the Removed event.
            RemoveTimeLayer(value);
            base.OnRemoveComplete(index, value);
            OnParagraphRemoved(paragraphShape);
        }

        /// <summary>
        /// Every link up to the slide's layer list may be null; if any is, nothing is added. Layers
        /// already present are skipped, so calling this again adds no duplicates.
        /// </summary>
        static void AddTimeLayer(IParagraphShape value)
        {
            var timeLayers = value.TimeLayerContexts.Layers;

            if (timeLayers != null)
            {
                if (value.TextBox.Slide != null)
                {
                    if (value.TextBox.Slide.Shapes != null)
                    {
                        if (value.TextBox.Slide.Shapes.TimeLayers != null)
                        {
                            var layers = value.TextBox.Slide.Shapes.TimeLayers;

                            foreach (var timeLayer in timeLayers)
                            {
                                if (!layers.Contains(timeLayer))
                                {
                                    layers.Add(timeLayer);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Layers are removed while the paragraphs are still in the list; the removal callbacks
        /// after Clear then find the layers already gone, and the Contains check stops a second
        /// removal.
        /// </summary>
        public void ClearParagraphs()
        {
            this.ForEach(RemoveTimeLayer);
            this.Clear();
        }

        static void RemoveTimeLayer(IParagraphShape value)
        {
            var timeLayers = value.TimeLayerContexts.Layers;

            if (timeLayers != null)
            {
                // Only TimeParent is checked here; Slide and Shapes are then dereferenced as
                // though set.
                if (value.TextBox.TimeParent != null)
                {
                    var layers = value.TextBox.Slide.Shapes.TimeLayers;

                    foreach (var timeLayer in timeLayers)
                    {
                        if (layers.Contains(timeLayer))
                        {
                            layers.Remove(timeLayer);
                        }
                    }
                }
            }
        }

        public ITextBoxBase TextBox
        {
            get
            {
                return textbox;
            }
            set
            {
                textbox = value;
            }
        }

        public void AddTimeLayers()
        {
            foreach (var paragraph in this.AsReadOnly())
            {
                AddTimeLayer(paragraph);
            }
        }

        /// <summary>
        /// Paragraph areas are cached per collection version, like the link table; an empty
        /// collection leaves the cache unset.
        /// </summary>
        public void Validate(IImageContext imageContext, ILanguage language) => Validate(imageContext);

        public void Validate(IImageContext imageContext)
        {
            if (this.rectversion == this.Version)
            {
                return;
            }

            if (this.Count < 1)
            {
                return;
            }


            var textbox = this.TextBox;

            var size = new RectangleF(0f, 0f, Math.Abs(textbox.Width), Math.Abs(textbox.Height));
            // Both the size and the layout bounds are taken with absolute width and height, and
            // the bounds are then rotated for vertical text.
            var layoutBounds = textbox.CalcLayoutBounds(size);

            layoutBounds = TextBoxBaseLayer.RotateBoundsForTextDirection(textbox.TextDirection, layoutBounds);

            string text = textbox.Text;

            using (var textEditor = new Zaldaren.Design.TextEditor(textbox as ITextBaseFormat))
            {
                // Unlike the link pass, this also passes the theme style factory and uses
                // DrawAutofit, so paragraph areas follow the drawn rendering.
                textEditor.LoadRtfOrState(text, new TextStyles.Model.TextStyleFactory(textbox.Slide), textbox.ThemeTextStyleFactory);
                textEditor.Control.Document.Scale = textbox.DocumentScaleFactor;
                textEditor.Control.VerticalAlignment = textbox.VerticalAlign;
                textEditor.Control.Wrap = textbox.WrapText;
                textEditor.Control.Autofit = textbox.DrawAutofit == Autofit.Shrink ? Zaldaren.Model.Text.TextAutofit.Shrink : Zaldaren.Model.Text.TextAutofit.None;
                textEditor.Control.LayoutBounds = layoutBounds;
                textEditor.Control.UpdateLayout();

                foreach (IParagraphShape paragraphShape in this.AsReadOnly())
                {
                    paragraphShape.Reset();

                    foreach (var layoutBound in textEditor.Control.Document.GetRange(paragraphShape.Start, paragraphShape.End).Bounds)
                    {
                        var clientBounds = textEditor.Control.BoundsToClient(layoutBound);
                        // Each line rectangle is widened to the full layout width, so a paragraph
                        // is hit-testable across the whole box and not just over its glyphs.
                        clientBounds.X = layoutBounds.Left;
                        clientBounds.Width = layoutBounds.Width;
                        paragraphShape.AddRectangle(clientBounds);
                    }
                }
            }

            this.rectversion = this.Version;
            return;
        }

        protected override IParagraphShape CreateChildItem(XElement xelement, IXContext context)
        {
            return new ParagraphShape(xelement, context);
        }

        #region Events

        #region Add

        public event ParagraphEventHandler ParagraphAdded;

        private void OnParagraphAdded(IParagraphShape paragraph)
        {
            if (this.ParagraphAdded != null)
            {
                ParagraphEventArgs e = new ParagraphEventArgs(paragraph);
                this.ParagraphAdded(this, e);
            }
        }

        #endregion

        #region Remove

        public event ParagraphEventHandler ParagraphRemoved;

        private void OnParagraphRemoved(IParagraphShape paragraph)
        {
            if (this.ParagraphRemoved != null)
            {
                ParagraphEventArgs e = new ParagraphEventArgs(paragraph);
                this.ParagraphRemoved(this, e);
            }
        }

        public event ParagraphEventHandler ParagraphRemoving;

        private void OnParagraphRemoving(IParagraphShape paragraph)
        {
            if (this.ParagraphRemoving != null)
            {
                ParagraphEventArgs e = new ParagraphEventArgs(paragraph);
                this.ParagraphRemoving(this, e);
            }
        }

        #endregion

        #region ZOrder

        public void SendBackward()
        {
        }

        public void SendToBack()
        {
        }

        public void BringForward()
        {
        }

        public void BringToFront()
        {
        }

        public event ParagraphEventHandler ParagraphZOrderChanging;

        private void OnParagraphZOrderChanging(IParagraphShape paragraph)
        {
            if (this.ParagraphZOrderChanging != null)
            {
                ParagraphEventArgs e = new ParagraphEventArgs(paragraph);
                this.ParagraphZOrderChanging(this, e);
            }
        }

        public event ParagraphEventHandler ParagraphZOrderChanged;

        private void OnParagraphZOrderChanged(IParagraphShape paragraph)
        {
            if (this.ParagraphZOrderChanged != null)
            {
                ParagraphEventArgs e = new ParagraphEventArgs(paragraph);
                this.ParagraphZOrderChanged(this, e);
            }
        }
        #endregion

        #endregion
        #region .ctors

        public ParagraphCollection()
        {
        }

        public ParagraphCollection(ITextBoxBase textBox)
        {
            this.textbox = textBox;
        }

        public ParagraphCollection(XElement xelement, IXContext context)
        {
            if (xelement != null)
            {
                ReadXElement(xelement, context);
            }
        }

        /// <summary>
        /// A copy holds copies of the paragraphs; the text box it belongs to is set by its owner.
        /// </summary>
        public ParagraphCollection(ParagraphCollection other, CopyOptions copyOptions)
        {
            foreach (var paragraph in other.AsReadOnly())
            {
                Add(paragraph is ParagraphShape shape ? new ParagraphShape(shape, copyOptions) : paragraph);
            }
        }

        private ParagraphCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// After an import, paragraphs that were loaded without insert callbacks get their layers
        /// registered on the slide.
        /// </summary>
        public void OnImportComplete(object sender)
        {
            this.AddTimeLayers();
        }

        #region INC

        int IList<ITime>.IndexOf(ITime item)
        {
            return this.IndexOf(item as IParagraphShape);
        }

        /// <summary>
        /// The ITime view is read-only: edits go through the paragraph API so time layers and
        /// events stay in step.
        /// </summary>
        void IList<ITime>.Insert(int index, ITime item)
        {
            throw new NotSupportedException();
        }

        void IList<ITime>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        ITime IList<ITime>.this[int index]
        {
            get
            {
                return this[index] as ITime;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        void ICollection<ITime>.Add(ITime item)
        {
            throw new NotSupportedException();
        }

        void ICollection<ITime>.Clear()
        {
            throw new NotSupportedException();
        }

        bool ICollection<ITime>.Contains(ITime item)
        {
            return this.Contains(item as IParagraphShape);
        }

        /// <summary>
        /// Paragraphs that are not ITime are stored as null; the destination needs room for Count
        /// items from arrayIndex.
        /// </summary>
        void ICollection<ITime>.CopyTo(ITime[] array, int arrayIndex)
        {
            var all = this.ToArray();
            Array.Copy(all, 0, array, arrayIndex, all.Length);
        }

        int ICollection<ITime>.Count
        {
            get 
            {
                return this.Count;
            }
        }

        bool ICollection<ITime>.IsReadOnly
        {
            get 
            {
                return true;
            }
        }

        bool ICollection<ITime>.Remove(ITime item)
        {
            throw new NotSupportedException();
        }

        System.Collections.Generic.IEnumerator<ITime> System.Collections.Generic.IEnumerable<ITime>.GetEnumerator()
        {
            // The enumerator works on a snapshot list of only the paragraphs that implement ITime,
            // so its count can be less than Count.
            return new ITimeEnumerator(this.AsReadOnly().OfType<ITime>().ToList());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ITimeEnumerator(this.AsReadOnly().OfType<ITime>().ToList());
        }

        #endregion
    }
}
