namespace ElbeLia.Commands
{
    using Zaldaren.Design;
    using Zaldaren.Design.Commands.Ribbon;
    using ElbeLia.Design.UI.Ribbon;
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Inserts a picture as dial face fill.
    /// </summary>
    public sealed class PictureFaceFillCommand : PictureFillCommand
    {
        #region Overrides

        /// <summary>
        /// Fires when <see cref="Command.Execute()"/> is called.
        /// </summary>
        /// <param name="values">Empty list of objects. Not used.</param>
        protected override void OnExecute(params object[] values)
        {
            string fileName;

            MediaBrowser mediaBrowser = new MediaBrowser();

            // browse the media
            if (mediaBrowser.Browse(out fileName))
            {
                using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.PictureFillCommandTransactionName))
                {
                    // set the picture
                    exFormatterContext.SetDialFacePictureFill(fileName, false);
                }
            }
        }

        #endregion
    }
}
