/*
 * Shows a question bank as one group of question rows in a grid list. It is built one of two ways.
 * From a scene, every slide of the scene becomes a row. From a question bank slide, it finds the
 * bank whose Guid matches the slide's QuestionBankID and adds a row for each listed question whose
 * slide exists in that bank, copying its draw setting and link. The row list is built once by the
 * constructor, and most of the other members return fixed values and ignore writes.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Drawing.Text;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Quiz
{
    public sealed class QuestionBankSlideTranslator : IGridListGroup
    {
        private readonly IQuestionBankScene scene;
        private readonly IQuestionBankSlide slide;
        /// <summary>
        /// Filled once by whichever constructor ran; Items hands out this same list, while
        /// GridListItems hands out a copy.
        /// </summary>
        private List<IGridListItem> items;
        /// <summary>
        /// Starts true and is only stored and returned here.
        /// </summary>
        private bool randomize = true;

        /// <summary>
        /// Sets only slide, so scene stays null for this instance.
        /// </summary>
        public QuestionBankSlideTranslator(IQuestionBankSlide slide)
        {
            this.slide = slide;
            LoadSlide();
        }

        /// <summary>
        /// Sets only scene, so slide stays null for this instance.
        /// </summary>
        public QuestionBankSlideTranslator(IQuestionBankScene scene)
        {
            this.scene = scene;
            LoadScene();
        }

        private void LoadScene()
        {
            items = new List<IGridListItem>();
            // One row per slide, in scene order, with no filtering and no include settings
            // applied.
            foreach (ISlide slide in scene.Slides)
            {
                QuestionBankSlideQuestionTranslator translator = new QuestionBankSlideQuestionTranslator(slide);
                items.Add(translator);
            }
        }

        private void LoadSlide()
        {
            items = new List<IGridListItem>();

            // find the slide in the question banks
            foreach (IQuestionBankScene questionBankSceneBase in slide.Story.QuizManager.QuestionBanks)
            {
                // Every bank whose Guid matches is scanned; if none matches, the group stays
                // empty.
                if (questionBankSceneBase.Guid == slide.QuestionBankID)
                {
                    // find the underlying slide
                    foreach (IQuestionBankSlideQuestion questionBankSlideQuestion in slide.GetQuestions())
                    {
                        // A question whose slide is not found in the bank is skipped, so there can
                        // be fewer rows than questions.
                        ISlide currentSlide = questionBankSceneBase.GetSlide(questionBankSlideQuestion.SlideGuid);
                        if (currentSlide is not null)
                        {
                            // add the question
                            QuestionBankSlideQuestionTranslator translator = new QuestionBankSlideQuestionTranslator(currentSlide);
                            items.Add(translator);

                            // setup include setting
                            if (questionBankSlideQuestion.ExcludeFromDraw)
                            {
                                translator.IncludeQuestionMode = IncludeQuestionMode.no;
                            }
                            else
                            {
                                translator.IncludeQuestionMode = questionBankSlideQuestion.IncludeInShuffle
                                    ? IncludeQuestionMode.yes
                                    : IncludeQuestionMode.no;
                            }

                            // setup the link
                            translator.Link = questionBankSlideQuestion.Link;
                        }
                    }
                }
            }
        }

        public List<IGridListItem> Items => items;

        /// <summary>
        /// Builds a new array on each call, so changes to the array do not reach the list.
        /// </summary>
        public IGridListItem[] GridListItems => items.ToArray();

        public string ID => ((ICollectionItem)slide).UniqueKey;

        public IGridListItem AddItem()
        {
            return null;
        }

        /// <summary>
        /// Creates a new GdiFont from the default control font on every read.
        /// </summary>
        public GdiFont DefaultRTFFont => GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);

        public System.Drawing.Color DefaultRTFColor => System.Drawing.Color.Black;

        public GdiFont AlternateRTFFont => GdiFont.FromFont(System.Windows.Forms.Control.DefaultFont);

        public System.Drawing.Color AlternateRTFColor => System.Drawing.Color.Black;

        public void RemoveItem(IGridListItem item)
        {
        }

        public bool Randomize
        {
            get => randomize;
            set => randomize = value;
        }

        /// <summary>
        /// Always reports 0 and ignores assignments.
        /// </summary>
        public int IncludeCount
        {
            get => 0;
            set
            {
                // no op
            }
        }

        public string Title
        {
            get => CaptureResources.Resources.Group;
            set
            {
                // no op
            }
        }

        public bool Expanded
        {
            get => true;
            set
            {
                // no op
            }
        }
    }
}
