/*
 * Acts as a grid list group that holds the Likert scale labels. The AddItem overloads create items
 * and keep them in insertion order, and GridListItems hands them out as an array. The title, ID,
 * expansion, include count and randomize values are fixed, and their setters ignore input. The
 * group owns its default rich text font and disposes it when the font is replaced or the group is
 * disposed.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using Zaldaren;


namespace ElbeLia.Forms.FormView.QuestionControls
{
    internal sealed class LikertScaleTranslator : DisposableBase, IGridListGroup
    {
        readonly ArrayList items = new ArrayList();

        GdiFont defaultrtffont = new GdiFont("Open Sans", 11, FontStyle.Regular, 1, FontQuality.ClearType, MapMode.Pixels);

        public IGridListItem[] GridListItems
        {
            // Copies the list into a new array on each read, so callers can't reorder the group
            // through it.
            get { return (IGridListItem[])items.ToArray(typeof(IGridListItem)); }
        }

        public string Title
        {
            get { return string.Empty; }
            set { }
        }

        public string ID
        {
            get { return string.Empty; }
        }

        public int IncludeCount
        {
            get { return -1; }
            set { }
        }

        public bool Expanded
        {
            get { return true; }
            set { }
        }

        public void RemoveItem(IGridListItem item)
        {
            // Removes only the first matching entry and does nothing if the item is absent; the
            // removed item is not disposed here.
            items.Remove(item);
        }

        public GdiFont DefaultRTFFont => defaultrtffont;

        public Color DefaultRTFColor => Color.Black;

        public GdiFont AlternateRTFFont => null;

        public Color AlternateRTFColor => Color.Black;

        public IGridListItem AddItem()
        {
            return AddItem(string.Empty);
        }

        public bool Randomize
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Takes ownership of the given font: the current one is disposed first unless it is the
        /// same instance, and passing null leaves no default font.
        /// </summary>
        public void SetDefaultRtfFont(GdiFont font) {
            if (this.defaultrtffont != font) {
                if (this.defaultrtffont != null) {
                    this.defaultrtffont.Dispose();
                    this.defaultrtffont = null;
                }
                this.defaultrtffont = font;
            }
        }

        public IGridListItem AddItem(string text)
        {
            LikertScaleItemTranslator item = new LikertScaleItemTranslator(text);
            items.Add(item);
            return item;
        }   

        public IGridListItem AddItem(Zaldaren.Design.Shapes.IAnswerItem answer) {
            LikertScaleItemTranslator item = new LikertScaleItemTranslator(answer);
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Only the font is released; items in the list are not disposed by this group.
        /// </summary>
        protected override void DisposeManagedResources() {

            if (this.defaultrtffont != null) {
                this.defaultrtffont.Dispose();
                this.defaultrtffont = null;
            }

        }
        protected override void DisposeUnmanagedResources() {
           
        }
    }

}
