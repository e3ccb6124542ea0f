namespace ElbeLia.Commands
{
    using System;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands.Ribbon;
    using ElbeLia.Design.UI.Ribbon;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Inserts a picture as slider track fill.
    /// </summary>
    public sealed class PictureTrackFillCommand : PictureFillCommand
    {
        #region Overrides

        /// <summary>
        /// Fires when <see cref="Command.Execute()"/> is called.
        /// </summary>
        /// <param name="values">Empty list of objects. Not used.</param>
        protected override void OnExecute(params Object[] values)
        {
            string fileName;

            MediaBrowser mediaBrowser = new MediaBrowser();

            // browse the media
            if(mediaBrowser.Browse(out fileName))
            {
                using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.PictureFillCommandTransactionName))
                {
                    // set the picture
                    exFormatterContext.SetSliderTrackPictureFill(fileName, false);
                }
            }
        }

        #endregion
    }
}
