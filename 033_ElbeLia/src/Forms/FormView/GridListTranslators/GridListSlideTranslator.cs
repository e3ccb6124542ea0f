/*
 * Represents one slide as a grid row with type, text, attempts, points and include cells, and
 * pushes edits from those cells back onto the slide's interaction shape. Each row shows a slide
 * thumbnail that is fetched asynchronously. A grey placeholder is shown until the callback swaps
 * in the real image and refreshes the cells that show it. The slide's ThumbnailChanged event marks
 * the image stale, so the next display request starts a new fetch.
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
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public class GridListSlideTranslator : DisposableBase, IGridListItem, IGridListItemBigThumbnailProvider
    {
        public const string DataIdQuestionIncludeCheck = "questionInclude";
        public const string DataIdQuestionType = "questionType";
        public const string DataIdQuestionText = "questionText";
        public const string DataIdQuestionAttempts = "questionAttempts";
        public const string DataIdQuestionPoints = "questionPoints";
        protected GridListItemValue glivAttempts = new GridListItemValue(DataIdQuestionAttempts);
        protected GridListItemValue glivInclude = new GridListItemValue(DataIdQuestionIncludeCheck);

        /// <summary>
        /// Both are created with this row, so their cells can ask it for the display image through
        /// GetGridListDisplayImage.
        /// </summary>
        protected QuestionGridListItemValue glivText;
        protected QuestionGridListItemValue glivType;
        protected GridListItemValue glivPoints = new GridListItemValue(DataIdQuestionPoints);
        
        private ISlide slide;
        private Image displayimage = null;
        /// <summary>
        /// Non-null while a thumbnail request is outstanding. At most one request runs at a time.
        /// </summary>
        private IAsyncResult result;
        private bool showslidenumbers = true;
        /// <summary>
        /// Passed with every thumbnail request and constant for the row's lifetime.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();
        /// <summary>
        /// Starts true, so the first display request fetches a thumbnail.
        /// </summary>
        private bool thumbnaildirty = true;

        /// <summary>
        /// Subscribes when a new slide is set and removes the handler from the old slide.
        /// </summary>
        public ISlide Slide
        {
            get
            {
                return slide;
            }

            set
            {
                if (slide != value)
                {
                    if (slide != null)
                    {
                        slide.ThumbnailChanged -= SlideThumbnailChanged;
                    }
                    slide = value;
                    if (slide != null)
                    {
                        slide.ThumbnailChanged += SlideThumbnailChanged;
                    }
                }
            }
        }

        /// <summary>
        /// First interaction shape on the slide, or null for a slide with none. Members below treat
        /// null as a slide without question settings.
        /// </summary>
        public IInteractionBaseShape Interaction
        {
            get
            {
                return slide.Shapes.OfType<IInteractionBaseShape>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Reads the core include cell. The constructor sets it to false, and nothing in this class
        /// changes it.
        /// </summary>
        public bool Checked
        {
            get { return (bool)glivInclude.Value; }
        }

        public bool ShowSlideNumbers
        {
            get { return showslidenumbers; }
            set { showslidenumbers = value; }
        }

        public GridListSlideTranslator(ISlide slide)
        {
            this.slide = slide;
            // Subscribes directly rather than through the Slide setter, because the field is
            // assigned first. DisposeManagedResources removes the handler.
            slide.ThumbnailChanged += SlideThumbnailChanged;
            glivType = new QuestionGridListItemValue(DataIdQuestionType, this);
            glivText = new QuestionGridListItemValue(DataIdQuestionText, this);
            glivInclude.Value = false;
        }

        /// <summary>
        /// Refreshes the shared cell objects from the slide on every read and returns a new
        /// collection of them, in the order type, text, attempts, points, include. Subclasses
        /// append their own cells after these.
        /// </summary>
        public virtual GridListItemValues Values
        {
            get
            {
                ElbeLia.Shapes.IInteractionBaseShape ibs = Interaction;
                string typename = string.Empty;
                if (ibs != null)
                {
                    // The heading is the interaction type's tab name after StripMnemonic. Without
                    // an interaction it is an empty string.
                    typename = InteractionTypeDataValues.TabName(ibs.InteractionType).StripMnemonic();
                }

                // DisplayName is used when slide numbers are shown, otherwise the plain Name.
                string txt = ShowSlideNumbers ? slide.DisplayName : slide.Name;

                glivText.Value = txt;
                glivText.Heading = typename;
                glivText.Image = GridListDisplayImage;

                glivAttempts.ComboValues = AttemptValues;
                // Attempts and points are editable only on a non-survey interaction. Without an
                // interaction, both show a dash and are locked.
                if (ibs != null)
                {
                    glivAttempts.Value = ibs.Attempts;
                    glivAttempts.Editable = !ibs.IsSurvey;
                }
                else
                {
                    glivAttempts.Value = "-";
                    glivAttempts.Editable = false;
                }

                if (ibs != null)
                {
                    glivPoints.Value = ibs.CorrectPoints;
                    glivPoints.Editable = !ibs.IsSurvey;
                }
                else
                {
                    glivPoints.Value = "-";
                    glivPoints.Editable = false;
                }

                GridListItemValues livs = new GridListItemValues(new GridListItemValue[] { glivType, glivText, glivAttempts, glivPoints, glivInclude } );
                return livs;
            }
        }

        /// <summary>
        /// Assumes the slide is a storyline slide. Reads and writes go straight to its LinkType.
        /// </summary>
        public virtual Zaldaren.Enums.GridListItemLinkType Link
        {
            get
            {
                return ((IStorylineSlideBase)Slide).LinkType;
            }

            set
            {
                ((IStorylineSlideBase)Slide).LinkType = value;
            }
        }


        #region IGridListItem Members

        string IGridListItem.ID
        {
            get {
                return Slide.UniqueKey; }
        }

        public virtual bool Visible
        {
            get
            {
                return true;
            }

            set
            {
            }
        }

        /// <summary>
        /// Handles only ValueChanged, and only for the points and attempts cells. Other cells and
        /// events are ignored, and both handled cells do nothing when the slide has no interaction.
        /// </summary>
        public virtual void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            if (eventType == GridListItemEvent.ValueChanged)
            {
                if (val.DataID == DataIdQuestionPoints)
                {
                    IInteractionBaseShape ibs = Interaction;
                    if (ibs != null)
                    {
                        int p;
                        // The points cell may deliver a float or an int. A float is truncated, so
                        // 7.9f becomes 7.
                        if (val.Value is float)
                        {
                            p = (int)(float)val.Value;
                        }
                        else
                        {
                            p = (int)val.Value;
                        }
                        ibs.CorrectPoints = p;
                    }
                }

                if (val.DataID == DataIdQuestionAttempts)
                {
                    IInteractionBaseShape ibs = Interaction;
                    if (ibs != null)
                    {
                        InteractionAttempts ia = (InteractionAttempts)val.Value;
                        // An unchanged value skips everything below, so re-selecting the current
                        // attempts option adds no undo step.
                        if (ibs.Attempts != ia)
                        {
                            InteractionAttempts oldVal = ibs.Attempts;
                            // Captured before the change: true when the interaction had no
                            // try-again feedback sub-slide yet.
                            bool firstCreation = ibs.TryAgainFeedbackSubslide == null;
                            // Every change below forms a single undo step.
                            using (ibs.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.ChangeAttempts))
                            {
                                ibs.Attempts = ia;
                                // Leaving One turns the try-again feedback on, and moving to One
                                // turns it off. A change between two values other than One leaves
                                // it unchanged.
                                if (oldVal == InteractionAttempts.One)
                                {
                                    ibs.ShowInteractionTryAgainFeedback = true;
                                }
                                else if (ia == InteractionAttempts.One)
                                {
                                    ibs.ShowInteractionTryAgainFeedback = false;
                                }

                                ISubSlide tryagainSubSlide = ibs.TryAgainFeedbackSubslide;
                                // The text box is filled with defaults only when the try-again
                                // sub-slide appeared during this change. Feedback text that
                                // already existed is never overwritten.
                                if (firstCreation && tryagainSubSlide != null)
                                {
                                    string defrtf = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.TryAgain, ibs.Slide);
                                    string deffeed = InteractionBase.GetFeedbackText(FeedbackSlideType.TryAgain);

                                    Zaldaren.Design.Shapes.ITextBox iet = InteractionBase.GetSubSlideFeedbackTextBox(tryagainSubSlide);
                                    if (iet != null)
                                    {
                                        using (TextEditor te = new TextEditor(iet as ITextBaseFormat))
                                        {
                                            // The default formatted content is loaded, all of its
                                            // text is replaced with the default try-again text,
                                            // and the editor's resulting state is stored as the
                                            // shape's text.
                                            te.LoadRtfOrState(defrtf);
                                            te.Control.SelectAll();
                                            te.Control.Document.Selection.Text = deffeed;
                                            ((IShapeItem)iet).Text = te.Control.Document.State;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily created placeholder, sized to the slide's thumbnail and filled with flat grey.
        /// The callback later replaces it with the fetched thumbnail.
        /// </summary>
        private Image DisplayImage
        {
            get
            {
                if (displayimage == null && slide != null)
                {
                    Size sz = slide.ThumbnailSize;
                    displayimage = new Bitmap(sz.Width, sz.Height);
                    using (Graphics g = Graphics.FromImage(displayimage))
                    {
                        g.Clear(Color.FromArgb(197, 200, 209));
                    }
                }

                return displayimage;
            }
        }

        public virtual Image GridListDisplayImage
        {
            get
            {
                // Question bank slides show a shared stock icon and never fetch a thumbnail.
                if (slide is IQuestionBankSlide)
                {
                    return Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.QuizType32x32);
                }

                Image im;
                // Returns whatever image is current and, when it is missing or stale, asks for a
                // new thumbnail. The caller sees the new image only after the callback refreshes
                // the cells.
                if (displayimage == null || thumbnaildirty)
                {
                    im = DisplayImage;
                    bool pending = result != null;
                    GetThumbnail();
                    // Cleared when the request is issued, not when it completes, and kept while an
                    // earlier request is outstanding. A change that arrives during the fetch marks
                    // the image dirty again.
                    thumbnaildirty = thumbnaildirty && pending;
                }
                else
                {
                    im = DisplayImage;
                }

                return im;
            }
        }

        /// <summary>
        /// Called by the row's cells. While the owning grid list is updating, or when the cell is
        /// not attached to one, it returns the current image and starts no fetch.
        /// </summary>
        public Image GetGridListDisplayImage(QuestionGridListItemValue itemValue)
        {
			if (itemValue != null && itemValue.Item != null && itemValue.Item.Row != null && itemValue.Item.Row.GridList != null && !itemValue.Item.Row.GridList.Updating)
			{
                return GridListDisplayImage;
            }
			return DisplayImage;
        }

        private void GetThumbnail()
        {
            // Skipped while a request is outstanding. The callback clears result to allow the next
            // request.
            if (slide != null && result == null)
            {
                IThumbnailFactory factory = (IThumbnailFactory)this.Slide;
                if (factory != null)
                    result = factory.BeginGetThumbnail(GetThumbnailCallback, 80, this.thumbnailid);
            }
        }

        /// <summary>
        /// Runs when the request completes, which may be on another thread. That is why the image
        /// swap happens under a lock on the slide's sync root.
        /// </summary>
        private void GetThumbnailCallback(IAsyncResult asyncResult)
        {
            IThumbnailFactory factory = (IThumbnailFactory)this.Slide;
            if (factory != null)
            {
                if (slide != null)
                {
                    lock (slide.SyncRoot)
                    {
                        Image i = displayimage;
                        using (IThumbnail thumb = factory.EndGetThumbnail(asyncResult))
                        {
                            // The thumbnail is copied into a new Bitmap because the thumbnail
                            // object is disposed at the end of the using block. The previous image
                            // is disposed only after the swap.
                            displayimage = new Bitmap(thumb.Image);
                        }

                        if (i != null)
                        {
                            i.Dispose();
                        }

                        result = null;
                    }

                    // Refreshes the type and text cells, which were created with this row as their
                    // image source.
                    if (glivType != null)
                    {
                        glivType.Refresh();
                    }

                    if (glivText != null)
                    {
                        glivText.Refresh();
                    }
                }
            }

            result = null;
        }

        public Image GetTempThumbnail()
        {
            return null;
        }

        #endregion IGridListItem Members

        /// <summary>
        /// Every InteractionAttempts value, boxed, as the options for the attempts combo box.
        /// </summary>
        public static object[] AttemptValues
        {
            get
            {
                return Enum.GetValues<InteractionAttempts>().Cast<object>().ToArray();
            }
        }

        /// <summary>
        /// Only sets the flag. The new fetch starts on the next read of GridListDisplayImage, once
        /// any running request has finished.
        /// </summary>
        private void SlideThumbnailChanged(object sender, EventArgs e)
        {
            thumbnaildirty = true;
        }

        /// <summary>
        /// Disposes the thumbnail and detaches the slide event handler.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (slide != null)
            {
                slide.ThumbnailChanged -= SlideThumbnailChanged;
            }
            if (displayimage != null)
            {
                displayimage.Dispose();
            }
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
