/*
 * Presents one scene as an expanded, read-only group in the grid list, with one SlideGridListItem
 * per slide created when the group is built. Only Scene, ID, Title and the slide items carry real
 * data. The randomize, include-count and rich-text members return fixed values or ignore writes,
 * AddItem returns null, and RemoveItem throws NotSupportedException.
 */
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed class SceneGridListGroup : IGridListGroup
    {
        /// <summary>
        /// ID and Title read through Scene, so they need a non-null Scene even though CreateItems
        /// accepts null.
        /// </summary>
        public string ID { get { return this.Scene.UniqueKey; } }

        private List<SlideGridListItem> items = new List<SlideGridListItem>();

        public SceneGridListGroup(IScene scene)
        {
            this.Scene = scene;
            // The slides are captured once here. Assigning Scene later does not rebuild the items,
            // so ID and Title would then describe a different scene than GridListItems.
            this.CreateItems();
            // Groups start expanded, so each scene's slides show without a click.
            this.Expanded = true;
        }

        private void CreateItems()
        {
            if (null != Scene)
            {
                items.AddRange(Scene.Slides.Select(slide => new SlideGridListItem(slide)));
            }
        }

        #region IGridListGroup

        public IScene Scene { get; set; }

        public IGridListItem[] GridListItems
        {
            get
            {
                var list = this.items.ToArray();
                return list;
            }
        }

        public IGridListItem AddItem()
        {
            // No item is ever created, so the grid cannot add rows to this group.
            return null;
        }

        public GdiFont DefaultRTFFont
        {
            get
            {
                return null;
            }
        }

        public Color DefaultRTFColor
        {
            get
            {
                return Color.Black;
            }
        }

        public GdiFont AlternateRTFFont
        {
            get
            {
                return null;
            }
        }

        public Color AlternateRTFColor
        {
            get
            {
                return Color.Black;
            }
        }

        public void RemoveItem(IGridListItem item)
        {
            throw new System.NotSupportedException();
        }

        public bool Randomize
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public int IncludeCount
        {
            get
            {
                // IncludeCount is fixed at 0, and writes are ignored.
                return 0;
            }
            set
            {
            }
        }

        public string Title
        {
            get
            {
                return this.Scene.Name;
            }
            set
            {
            }
        }

        public bool Expanded { get; set; }

        #endregion

    }
}
