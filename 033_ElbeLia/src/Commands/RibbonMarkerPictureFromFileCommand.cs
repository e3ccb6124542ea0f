/*
 * Lets the user browse for a picture file. The file becomes the marker media asset on the current
 * slide, inside an undo group named for inserting a marker picture.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerPictureFromFileCommand : BaseCommand
    {
        private RibbonMarkerPictureFromFileCommand()
        {
            Events = ProjectEvent.None;
        }

        public override string Text
        {
            get { return Properties.Resources.PictureFromAndFileDotDotDot; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertMarkerPictureToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            string filename;

            var mediaBrowser = new MediaBrowser();
            // Nothing changes if browsing returns false or no slide is current. The slide check
            // runs after Browse, so the browser still opens when no slide exists.
            if (mediaBrowser.Browse(out filename) && ProjectProvider.CurrentSlide != null)
            {
                using (UndoManager.BeginUndoGrouping(Properties.Resources.InsertMarkerPicture))
                {
                    exFormatterContext.MarkerMediaAsset = ProjectProvider.CurrentSlide.Assets.CreateAsset(filename);
                }
            }
        }

        protected override void OnUpdate()
        {
            // Always enabled and visible; the slide check happens only when the command is
            // executed.
            Enabled = true;
            Visible = true;
        }
    }
}
