/*
 * Internal command that inserts a video either into the current slide, returning an IVideoShape,
 * or into a placeholder; both take a file path, a display name and an import source defaulting to
 * None, and only the slide variant also takes a download Uri.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design;

using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

internal interface IInsertVideoCommand : ICommand
{
    #region methods
    IVideoShape InsertIntoCurrentSlide(string videoFilePath, Uri downloadUri, 
                                        string displayName, VideoImportSource importSource = VideoImportSource.None);

    void InsertIntoPlaceholder(IPlaceholder placeholder, string videoFilePath, 
                                string displayName, VideoImportSource importSource = VideoImportSource.None);
    #endregion
}
