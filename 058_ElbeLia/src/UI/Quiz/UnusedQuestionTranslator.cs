/*
 * Collects the story's slides as a grid-list group titled with the unused-questions resource text.
 * At construction, Load walks every scene and slide once. It adds a GridListSlideTranslator for
 * each question bank slide, and for each other slide that holds at least one interaction shape
 * that is not a results interaction. Each read of GridListItems puts the held translators into
 * story order, disposes any that were not placed, and replaces the list. The other group settings
 * are fixed or ignored, and disposal disposes every translator still held.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System.Collections.Generic;
using System.Windows.Forms;
using ElbeLia.Properties;

namespace ElbeLia.UI.Quiz
{
    public sealed class UnusedQuestionTranslator: DisposableBase, Zaldaren.Windows.Forms.IGridListGroup
    {
        private readonly Story story;
        /// <summary>
        /// Not readonly because GridListItems swaps in a re-sorted list on each read. The
        /// translators held here are disposed by this group.
        /// </summary>
        private List<Zaldaren.Windows.Forms.IGridListItem> items = new List<Zaldaren.Windows.Forms.IGridListItem>();

        public UnusedQuestionTranslator(Story story)
        {
            this.story = story;

            Load();
        }

        private void Load()
        {
            foreach (var scene in story.Scenes)
            {
                foreach (var slide in scene.Slides)
                {
                    if (!SlideIsInQuiz(slide))
                    {
                        if (slide is global::ElbeLia.Quiz.IQuestionBankSlide)
                        {
                            // if the slide is a question bank slide then we can include it
                            items.Add(new Interaction.FormView.GridListSlideTranslator(slide));
                        }
                        else
                        {
                            // First figure out if this could be added to a quiz first...
                            foreach (var shape in slide.Shapes)
                            {
                                if (shape is global::ElbeLia.Shapes.IInteractionBaseShape
                                    // and results interaction cannot be added
                                    && !(shape is global::ElbeLia.Shapes.Interactions.IResultsInteraction)

                                )
                                {

                                    items.Add(new Interaction.FormView.GridListSlideTranslator(slide));
                                    // The break stops at the first matching shape, so a slide is
                                    // added once however many interaction shapes it holds.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool SlideIsInQuiz(Zaldaren.Design.ISlide slide)
        {
            return false;
        }

        /// <summary>
        /// Adds without checking for duplicates. A translator whose slide is not in the story is
        /// dropped and disposed on the next GridListItems read.
        /// </summary>
        public void AddItem(Interaction.FormView.GridListSlideTranslator t)
        {
            items.Add(t);
        }

        public Zaldaren.Windows.Forms.IGridListItem[] GridListItems
        {
            get
            {

                List<Zaldaren.Windows.Forms.IGridListItem> sorted = new List<Zaldaren.Windows.Forms.IGridListItem>();

                // Walking scenes, then slides, gives story order. For each slide only the first
                // matching translator is taken, so a second translator for the same slide is not
                // placed.
                foreach (var scene in story.Scenes)
                {
                    foreach (var slide in scene.Slides)
                    {
                        foreach (Interaction.FormView.GridListSlideTranslator tran in items)
                        {
                            if (tran.Slide == slide)
                            {
                                sorted.Add(tran);
                                break;
                            }
                        }
                    }
                }

                // Any translator not placed is disposed here, such as a duplicate or one whose
                // slide left the story. For example, held [B, A, X] with story order A, B gives
                // [A, B] and disposes X.
                foreach (Interaction.FormView.GridListSlideTranslator tran in items)
                {
                    if (!sorted.Contains(tran))
                        tran.Dispose();
                }

                items = sorted;

                return items.ToArray();
            }
        }

        public string ID => story.UniqueKey;

        /// <summary>
        /// Returns null, so translators enter only through Load or
        /// AddItem(GridListSlideTranslator).
        /// </summary>
        public Zaldaren.Windows.Forms.IGridListItem AddItem()
        {
            return null;
        }

        #region IGridListGroup Members

        /// <summary>
        /// Not Supported.
        /// </summary>
        public System.Drawing.Color DefaultRTFColor => System.Drawing.Color.Black;

        /// <summary>
        /// Not Supported.
        /// </summary>
        public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont => Zaldaren.Drawing.Text.GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);
        /// <summary>
        /// Not Supported.
        /// </summary>
        public System.Drawing.Color AlternateRTFColor => System.Drawing.Color.Black;

        #endregion

        /// <summary>
        /// The removed translator is not disposed here, and the disposal loop no longer reaches it.
        /// </summary>
        public void RemoveItem(Zaldaren.Windows.Forms.IGridListItem item)
        {
            items.Remove(item);
        }

        public bool Randomize
        {
            get => false;
            set
            {
            }
        }

        public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont => Zaldaren.Drawing.Text.GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);

        /// <summary>
        /// Counts the held list, which can exceed the next GridListItems result until stale or
        /// duplicate entries are dropped. The setter is ignored.
        /// </summary>
        public int IncludeCount
        {
            get => items.Count;
            set
            {
            }
        }

        public string Title
        {
            get => CaptureResources.Resources.UnusedQuestions;
            set
            {
            }
        }

        public bool Expanded
        {
            get => true;
            set
            {
            }
        }

        /// <summary>
        /// Disposes each translator still held; those dropped earlier were already disposed by
        /// GridListItems.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            foreach (Interaction.FormView.GridListSlideTranslator item in items)
                item.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
