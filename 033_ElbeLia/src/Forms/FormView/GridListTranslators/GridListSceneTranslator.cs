/*
 * Presents one scene as an expandable group of slide rows in a grid list. GridListItems builds the
 * rows by running each slide through ShouldIncludeSlide and CreateSlideItem, both of which
 * subclasses override. It keeps those rows until the scene's slides change. Every row ever created
 * is also remembered in a second list, so that disposing the group disposes all of them. Several
 * group members return fixed values because the group is filled only from the scene.
 */
using Zaldaren.Dialogs;
using Zaldaren.Properties;
using ElbeLia.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public class GridListSceneTranslator : DisposableBase, IGridListGroup
    {
        private readonly List<IGridListItem> items = new List<IGridListItem>();
        /// <summary>
        /// This list grows with each rebuild and is never trimmed. Rows replaced by a rebuild
        /// therefore stay alive until the group itself is disposed.
        /// </summary>
        private readonly List<GridListSlideTranslator> slidestodispose = new List<GridListSlideTranslator>();
        private bool expanded = true;
        /// <summary>
        /// Row returned in place of an empty list. Only the two-argument constructor sets it.
        /// </summary>
        private readonly IGridListItem emptyitem;
        /// <summary>
        /// Slide count of the scene at the last read of GridListItems, not the number of rows.
        /// </summary>
        private int cachedcount = 0;
        private readonly IScene scene;
        private bool showslidenumbers = true;

        public IScene Scene { get { return scene; } }

        public bool ShowSlideNumbers
        {
            get { return showslidenumbers; }
            set { showslidenumbers = value; }
        }

        public GridListSceneTranslator(IScene scene)
        {
            this.scene = scene;
        }

        public GridListSceneTranslator(IScene scene, IGridListItem emptyItem) : this(scene)
        {
            this.emptyitem = emptyItem;
        }

        public IGridListItem[] GridListItems
        {
            get
            {
                // A changed slide count forces a rebuild at once. With the same count, the
                // included slides are walked in order and compared with the cached rows. For
                // example, swapping two slides keeps the count but fails the Slide comparison.
                bool rebuild = cachedcount != scene.Slides.Count;
                if (!rebuild)
                {
                    int cnt = 0;
                    foreach (ISlide slide in scene.Slides)
                    {
                        if (ShouldIncludeSlide(slide))
                        {
                            if (cnt >= items.Count)
                            {
                                rebuild = true;
                                break;
                            }
                            // The cast relies on CreateSlideItem returning GridListSlideTranslator
                            // or a subclass. Existing rows receive ShowSlideNumbers only through
                            // this check.
                            GridListSlideTranslator t = (GridListSlideTranslator)items[cnt];
                            t.ShowSlideNumbers = ShowSlideNumbers;
                            if (t.Slide != slide)
                            {
                                rebuild = true;
                                break;
                            }
                            cnt++;
                        }
                    }
                    // Catches a cache that has more rows than included slides, for example after a
                    // slide stops passing the filter.
                    rebuild = rebuild || cnt != items.Count;
                }



                if (rebuild)
                {
                    // Old rows are dropped from the list but not disposed here. AddItemsToDispose
                    // keeps them for disposal with the group.
                    items.Clear();
                    foreach (ISlide slide in scene.Slides)
                    {
                        if (ShouldIncludeSlide(slide))
                        {
                            items.Add(CreateSlideItem(slide));
                        }
                    }

                    AddItemsToDispose();

                }

                cachedcount = scene.Slides.Count;

                // With no rows and an empty item set, a one-element array holding that item is
                // returned. The items list itself stays empty, so the next read still compares
                // against zero rows.
                if (items.Count == 0 && emptyitem != null)
                {
                    return new IGridListItem[] { emptyitem };
                }

                return items.ToArray();
            }
        }

        public string ID
        {
            get { return scene.UniqueKey; }
        }

        /// <summary>
        /// AddItem returns null and RemoveItem does nothing. Likewise, Randomize and IncludeCount
        /// ignore writes.
        /// </summary>
        public IGridListItem AddItem()
        {
            return null;
        }

        public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont
        {
            get { return null; }
        }

        public Color DefaultRTFColor
        {
            get { return Color.Black; }
        }

        public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont
        {
            get { return null; }
        }

        public Color AlternateRTFColor
        {
            get { return Color.Black; }
        }

        public void RemoveItem(IGridListItem item)
        { }

        public virtual bool Randomize
        {
            get
            {
                return true;
            }

            set
            {
            }
        }

        public int IncludeCount
        {
            get
            {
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
                return Scene.Name;
            }

            set
            {
                Scene.Name = value;
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        protected virtual IGridListItem CreateSlideItem(ISlide slide)
        {
            return new GridListSlideTranslator(slide);
        }

        /// <summary>
        /// Default filter: question bank slides and slides with a results interaction are excluded.
        /// Every other slide is included, with or without an interaction.
        /// </summary>
        protected virtual bool ShouldIncludeSlide(ISlide slide)
        {
            if (slide is IQuestionBankSlide)
            {
                return false;
            }

            if (slide is IStorylineSlideBase sb)
            {
                if (sb.GetInteraction() is IResultsInteraction)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Contains keeps a row that survives several rebuilds from being listed twice, and so from
        /// being disposed twice.
        /// </summary>
        private void AddItemsToDispose()
        {
            foreach (GridListSlideTranslator gst in items)
            {
                if (!slidestodispose.Contains(gst))
                {
                    slidestodispose.Add(gst);
                }
            }
        }

        /// <summary>
        /// Disposes every row this group has created, whether it is still current or was replaced
        /// by a rebuild.
        /// </summary>
        private void DisposeItems()
        {
            AddItemsToDispose();
            foreach (GridListSlideTranslator gst in slidestodispose)
            {
                gst.Dispose();
            }
        }

        protected override void DisposeManagedResources()
        {
            DisposeItems();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
