/*
 * Turns one slide into a grid-list row that shows a thumbnail, type heading, name, attempts,
 * points and include checkbox, and writes attempts and points edits back to the slide's
 * interaction. The thumbnail begins as a placeholder bitmap of the slide's thumbnail size. It is
 * replaced with a copy of an asynchronously produced thumbnail, after which the type and text
 * cells are refreshed. The ThumbnailChanged event marks the image dirty so the next read starts a
 * new request, and at most one request is pending at a time through _result. The row owns its
 * bitmap and event subscription and releases both on dispose.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Linq;
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Design;
using System.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Enums;
using ElbeLia.Shared;
using ElbeLia.Shapes;
using Zaldaren.Design.Publish;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Quiz;
using ElbeLia.Properties;
using System.Runtime.InteropServices;

namespace ElbeLia.UI.Interaction.FormView
{
    public class GridListSlideTranslator : DisposableBase, IGridListItem, IGridListItemBigThumbnailProvider
    {
        private ISlide slide;
        private Image displayimage;

        public ISlide Slide
        {
            get
            {
                return slide;
            }
            set
            {
                if (slide != null)
                    slide.ThumbnailChanged -= new EventHandler(slide_ThumbnailChanged);
                slide = value;
                // The old slide is unsubscribed before the new slide is subscribed, so only one
                // handler is attached at a time.
                slide.ThumbnailChanged += new EventHandler(slide_ThumbnailChanged);
            }
        }

        /// <summary>
        /// Starts true so the first read of GridListDisplayImage requests a real thumbnail.
        /// </summary>
        private bool thumbnaildirty = true;
        /// <summary>
        /// A per-row identifier passed with every thumbnail request.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();

        //data ids
        public const string dataIDQuestionIncludeCheck = "questionInclude";
        public const string dataIDQuestionType = "questionType";
        public const string dataIDQuestionText = "questionText";
        public const string dataIDQuestionAttempts = "questionAttempts";
        public const string dataIDQuestionPoints = "questionPoints";

        protected GridListItemValue glivAttempts = new GridListItemValue(dataIDQuestionAttempts);
        protected GridListItemValue glivPoints = new GridListItemValue(dataIDQuestionPoints);
        protected GridListItemValue glivInclude = new GridListItemValue(dataIDQuestionIncludeCheck);

        protected QuestionGridListItemValue glivType;
        protected QuestionGridListItemValue glivText;

        public GridListSlideTranslator(ISlide slide)
        {
            this.slide = slide;
            slide.ThumbnailChanged += new EventHandler(slide_ThumbnailChanged);
            glivType = new QuestionGridListItemValue(dataIDQuestionType, this);
            glivText = new QuestionGridListItemValue(dataIDQuestionText, this);
            glivInclude.Value = false;
        }

        public IInteractionBaseShape Interaction
        {
            get
            {
                // The first interaction shape on the slide, or null; it is looked up again on
                // every access, not cached.
                return this.slide.Shapes.OfType<IInteractionBaseShape>().FirstOrDefault();
            }
        }

        private void slide_ThumbnailChanged(object sender, EventArgs e)
        {
            thumbnaildirty = true;
        }

        public bool Checked
        {
            get
            {
                return (bool)glivInclude.Value;
            }
        }

        /// <summary>
        /// Lazily creates a placeholder filled with a fixed blue-grey, sized to the slide's
        /// ThumbnailSize, so a cell always has an image before the real thumbnail arrives.
        /// </summary>
        private Image DisplayImage
        {
            get
            {
                if (this.displayimage == null && this.slide != null)
                {
                    Size slidesize = this.slide.ThumbnailSize;
                    this.displayimage = new Bitmap(slidesize.Width, slidesize.Height);
                    using (Graphics graphics = Graphics.FromImage(this.displayimage))
                    {
                        graphics.Clear(Color.FromArgb(197, 200, 209));
                    }
                }

                return this.displayimage;
            }
        }

        /// <summary>
        /// A thumbnail request is started only when the value is attached to an item, row and grid
        /// and the grid is not updating; otherwise the current or placeholder image is returned
        /// with no request.
        /// </summary>
        public Image GetGridListDisplayImage(QuestionGridListItemValue itemValue)
        {
            if (itemValue != null)
            {
                if (itemValue.Item != null)
                {
                    if (itemValue.Item.Row != null)
                    {
                        if (itemValue.Item.Row.GridList != null && !itemValue.Item.Row.GridList.Updating)
                        {
                            return GridListDisplayImage;
                        }
                    }
                }
            }

            return DisplayImage;
        }

        public virtual Image GridListDisplayImage
        {
            get
            {
                Image image = null;
                // Question bank slides always show a fixed shared image and never request a
                // thumbnail.
                if (this.Slide is IQuestionBankSlide)
                    return ElbeLia.Shared.SR.GetSharedImage(@"Quiz.InteractionThumbs.drawfrombank.png");


                if (displayimage == null || thumbnaildirty)
                {
                    image = this.DisplayImage;
                    // The dirty flag is cleared before the request starts, so a ThumbnailChanged
                    // raised while it runs marks the image dirty again and the next read requests
                    // once more. If a request is already pending, nothing new is started and the
                    // flag stays set.
                    if (_result == null)
                    {
                        thumbnaildirty = false;
                        GetThumbnail();
                    }
                }
                else
                {
                    image = this.DisplayImage;
                }

                return image;
            }
        }

        private IAsyncResult _result = null;

        private void GetThumbnail()
        {
            if (this.slide != null)
            {
                if (_result == null)
                {
                    IThumbnailFactory factory = this.Slide;
                    if (factory != null)
                        _result = factory.BeginGetThumbnail(this.GetThumbnailCallback, 80, thumbnailid);
                }
            }
        }

        private void GetThumbnailCallback(IAsyncResult asyncResult)
        {
            IThumbnailFactory factory = this.Slide;
            if (factory != null)
            {
                if (this.slide != null)
                {
                    // The image swap is done under the slide's SyncRoot so readers never see a
                    // disposed bitmap in displayimage.
                    lock (this.slide.SyncRoot)
                    {
                        Image lastdisplay = this.displayimage;
                        using (IThumbnail thumbnail = factory.EndGetThumbnail(asyncResult))
                        {
                            // A copy is taken because the thumbnail, and its image, is disposed
                            // when the using block ends.
                            this.displayimage = new Bitmap(thumbnail.Image);
                        }

                        if (lastdisplay != null)
                        {
                            lastdisplay.Dispose();
                            lastdisplay = null;
                        }

                        this._result = null;
                    }

                    // Refreshing these two cells makes the grid show the new image.
                    if (this.glivType != null)
                    {
                        this.glivType.Refresh();
                    }

                    if (this.glivText != null)
                    {
                        this.glivText.Refresh();
                    }
                }
            }

            // Cleared here as well, so a new request can be made even when the branches above were
            // skipped.
            this._result = null;
        }

        private void UpdateThumbGuids()
        {
            if (this.Interaction != null)
            {
                // Points both cells at the current interaction and marks the thumbnail dirty so it
                // is fetched again.
                this.glivType.Interaction = this.Interaction;
                this.glivText.Interaction = this.Interaction;
                thumbnaildirty = true;
            }
        }

        private bool showslidenumbers = true;

        public bool ShowSlideNumbers
        {
            get
            {
                return showslidenumbers;
            }
            set
            {
                showslidenumbers = value;
            }
        }

        /// <summary>
        /// Rebuilds every cell from the slide's current state on each read and returns a new
        /// collection. The heading is the interaction type's tab name without its mnemonic, and the
        /// text is DisplayName or Name depending on ShowSlideNumbers. Without an interaction,
        /// attempts and points show "-" and cannot be edited; for surveys they show the stored
        /// values but stay read-only.
        /// </summary>
        public virtual GridListItemValues Values
        {
            get
            {
                IInteractionBaseShape inter = this.Interaction;

                string oldtext = string.Empty;
                string newtext = string.Empty;

                if (inter != null)
                {
                    oldtext = InteractionTypeDataValues.TabName(inter.InteractionType).StripMnemonic();
                }

                if (showslidenumbers)
                {
                    newtext = slide.DisplayName;
                }
                else
                {
                    newtext = slide.Name;
                }

                glivText.Value = newtext;
                glivText.Heading = oldtext;
                // Reading GridListDisplayImage here may start an asynchronous thumbnail request.
                glivText.Image = GridListDisplayImage;

                glivAttempts.ComboValues = GridListSlideTranslator.AttemptValues;

                if (inter != null)
                {
                    glivAttempts.Value = inter.Attempts;
                    glivAttempts.Editable = !inter.IsSurvey;
                }
                else
                {
                    glivAttempts.Value = "-";
                    glivAttempts.Editable = false;
                }

                if (inter != null)
                {
                    glivPoints.Value = inter.CorrectPoints;
                    glivPoints.Editable = !inter.IsSurvey;
                }
                else
                {
                    glivPoints.Value = "-";
                    glivPoints.Editable = false;
                }

                return new GridListItemValues(new GridListItemValue[] { glivType, glivText, glivAttempts, glivPoints, glivInclude });
            }
        }

        public static object[] AttemptValues
        {
            get
            {
                // Every InteractionAttempts value, boxed, in the enum's declared order, used as
                // the attempts combo list.
                return Enum.GetValues(typeof(InteractionAttempts)).Cast<object>().ToArray();
            }
        }

        public virtual GridListItemLinkType Link
        {
            get
            {
                return (this.Slide as IStorylineSlideBase).LinkType;
            }
            set
            {
                (this.Slide as IStorylineSlideBase).LinkType = value;
            }
        }

        string IGridListItem.ID
        {
            get
            {
                return this.Slide.UniqueKey;
            }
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
        /// Only CheckedChanged events are handled; edits are applied straight to the interaction,
        /// and nothing happens when the slide has none.
        /// </summary>
        public virtual void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            if (eventType == GridListItemEvent.CheckedChanged)
            {
                if (val.DataID == dataIDQuestionPoints)
                {
                    IInteractionBaseShape inter = this.Interaction;
                    if (inter != null)
                    {
                        int points = 0;
                        // The editor may return a boxed float or a boxed int; a float is truncated
                        // toward zero, so 7.9 becomes 7 points.
                        if (val.Value is float)
                        {
                            points = (int)(float)val.Value;
                        }
                        else
                        {
                            points = (int)val.Value;
                        }

                        inter.CorrectPoints = points;
                    }
                }

                if (val.DataID == dataIDQuestionAttempts)
                {
                    IInteractionBaseShape inter = this.Interaction;
                    if (inter != null)
                    {
                        InteractionAttempts attempts = (InteractionAttempts)val.Value;
                        if (inter.Attempts != attempts)
                        {
                            InteractionAttempts oldAttempts = inter.Attempts;
                            // Records, before the change, whether the try-again subslide was
                            // missing, so a subslide that exists after the change can be
                            // recognised as new.
                            bool newtryagain = (inter.TryAgainFeedbackSubslide == null);
                            // All the changes below form one undo step.
                            using (inter.UndoManager.BeginUndoGrouping(CaptureResources.Resources.ChangeAttempts, null))
                            {
                                inter.Attempts = attempts;
                                // Leaving One turns try-again feedback on, and moving to One turns
                                // it off; for example, One to Three sets it to true. A change
                                // between two values other than One leaves the setting alone.
                                if (oldAttempts == InteractionAttempts.One)
                                {
                                    inter.ShowInteractionTryAgainFeedback = true;
                                }
                                else if (attempts == InteractionAttempts.One)
                                {
                                    inter.ShowInteractionTryAgainFeedback = false;
                                }
                                ISubSlide tryagainslide = inter.TryAgainFeedbackSubslide;
                                if (newtryagain)
                                {
                                    if (tryagainslide != null)
                                    {
                                        string newfeedback = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.TryAgain, tryagainslide);
                                        string newfeedbacktext = InteractionBase.GetFeedbackText(FeedbackSlideType.TryAgain);
                                        using (TextEditor te = new TextEditor())
                                        {
                                            // The default RTF supplies the formatting; replacing
                                            // the selected text with the default try-again text
                                            // keeps that formatting with the new wording.
                                            te.LoadRtfOrState(newfeedback, null, null);
                                            te.Control.SelectAll();
                                            te.Control.Document.Selection.Text = newfeedbacktext;
                                            InteractionBase.GetSubSlideFeedbackTextBox(tryagainslide).Text = te.Control.Document.State;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public Image GetTempThumbnail()
        {
            return null;
        }

        /// <summary>
        /// Undoes the constructor's event subscription and releases the owned display bitmap.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (this.slide != null)
                this.slide.ThumbnailChanged -= new EventHandler(slide_ThumbnailChanged);
            if (this.displayimage != null)
                this.displayimage.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
