/*
 * Inserts online videos from embed codes onto the current slide. OnExecute collects one embed code
 * through a dialog, and AddOnlineVideo(string[]) builds a video for each code it is given; both
 * routes end in AddOnlineVideo(IOnlineVideo, string). That method creates the video shape inside
 * an undo grouping, applies fixed playback defaults, records an import analytics event and brings
 * the shape to the front. Videos whose width or height is not positive are rejected with a warning
 * rather than inserted.
 */
using Zaldaren;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieFromSiteCommand
    ///</summary>
    public sealed class RibbonMovieFromSiteCommand : BaseCommand
    {
        #region Class Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonMovieFromSiteCommand"/> class.
        /// </summary>
        public RibbonMovieFromSiteCommand()
        {
            Image = Zaldaren.Resources.Properties.Resources.OnlineMovie;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Read from ProjectProvider.Current on every access, so the embed-code dialog always gets
        /// the size of whichever project is current when it opens.
        /// </summary>
        private Size MaxSize
        {
            get 
            {
                return ProjectProvider.Current.Size;
            } 
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.VideoFromAndWebsiteDotDotDot; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value></value>
        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertVideoFromSiteToolTip; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {
            // The dialog fills embedCode through the ref parameter; a null video means the user
            // supplied nothing usable, and nothing is inserted.
            string embedCode = string.Empty;
            var video = VideoEmbedCodeForm.Show(MainForm, ref embedCode, MaxSize);
            if (video != null)
            {
                // Both dimensions must be positive: for example, a 640x0 video is reported as
                // invalid and never reaches AddOnlineVideo.
                if (video.Dimensions.Width > 0 && video.Dimensions.Height > 0)
                {
                    AddOnlineVideo(video, embedCode);

                    // The editing context is refreshed only when the slide view exists, is visible
                    // and sits on a MainFormBase.
                    if (SlideView != null && SlideView.Visible && (SlideView.ParentForm as MainFormBase) is { } f)
                        f.UpdateEditingContext(true);
                }
                else
                    MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.WebVideoInvalid);
            }
        }

        /// <summary>
        /// Adds the online video.
        /// </summary>
        /// <param name="onlineVideo">The online video.</param>
        /// <param name="embedCode">The embed code.</param>
        public void AddOnlineVideo(IOnlineVideo onlineVideo, string embedCode)
        {
            // Returns before any undo grouping is opened. Note that this checks CurrentSlide,
            // while the shape is created on CurrentSlideBase.
            if (ProjectProvider.CurrentSlide == null || onlineVideo == null) return;


            // Disposing the grouping at the end of the using block ends it, so the shape creation
            // and every property set below form one undoable step.
            using (var undoManager = UndoManager.BeginUndoGrouping(Properties.Resources.MovieFromSite))
            {
                // The shape is built from the slide, the online video and the embed code together.
                var movieClip = ShapeFactory.CreateShape<IVideoShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, onlineVideo, embedCode));

                movieClip!.ShowControls = false;
                movieClip.Mute = false;
                movieClip.BrowserControls = BrowserControls.NoControls;
                movieClip.VideoDisplayMode = VideoDisplayMode.InSlide;

                // Default to 3 seconds for thumbnails
                if (movieClip.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow)
                {
                    movieClip.Duration = 3000;
                    movieClip.ShowUntilEnd = true;
                }

                movieClip.Play = PlayMovie.Automatically;

                // Analytics are recorded only after the shape exists and its properties are set.
                VideoImportAnalytics.TrackImport(onlineVideo);

                movieClip.BringToFront();
            }
        }

        /// <summary>
        /// Adds the online video.
        /// </summary>
        /// <param name="embedCodes">The array of embed codes.</param>
        public void AddOnlineVideo(string[] embedCodes)
        {
            // A null or empty array returns without opening an undo grouping.
            if (embedCodes == null || embedCodes.Length == 0)
            {
                return;
            }

            // A single grouping wraps the whole loop, so every insert made for this array happens
            // inside it.
            using (var undoManager = UndoManager.BeginUndoGrouping(Properties.Resources.MovieFromSite))
            {
                foreach (var embedCode in embedCodes)
                {
                    // Codes for which the factory returns null are skipped without a warning.
                    var video = OnlineVideoFactory.Create(embedCode);

                    if (video != null)
                    {
                        // A restricted video shows its reason and then moves on to the next code;
                        // the remaining codes are still processed.
                        if (video.Restricted)
                        {
                            VideoEmbedCodeForm.ShowRestrictedVideoWarning(video.RestrictedReason);
                            continue;
                        }

                        // This is the same positive-dimension rule that OnExecute applies to a
                        // video from the dialog.
                        if (video.Dimensions.Width > 0 && video.Dimensions.Height > 0)
                        {
                            AddOnlineVideo(video, embedCode);
                        }
                        else
                        {
                            MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.WebVideoInvalid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            // Enabled whenever a current slide base exists; nothing else is checked.
            Enabled = ProjectProvider.CurrentSlideBase != null;
            Visible = true;
        }
        #endregion


    }
}
