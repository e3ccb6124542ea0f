/*
 * Handles a video file dropped onto the design surface by adding it as a video shape. It reuses
 * the file import path of RibbonMovieFromFileCommand and reports the drop as a browse-file import.
 */
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Video.Design;
using Zaldaren.Windows;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.IO;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

namespace Zaldaren.Design.Commands
{
    public class DragDropVideoFromFileCommand
        : RibbonMovieFromFileCommand
    {
        protected override void OnExecute(params object[] values)
        {
            // Anything other than exactly one string argument is ignored silently.
            if (values.Length != 1
                || !(values[0] is string file))
                return;

            AddVideoShape(file);
        }

        public IVideoShape? AddVideoShape(string file)
        {
            var shape = AddVideo(null, file, null, null, Zaldaren.Design.Video.VideoImportSource.BrowseFile);
            // The editing context is refreshed only when a shape was actually added.
            if (shape != null)
            {
                RibbonMovieFromFileCommand.UpdateEditingContext();
            }

            return shape;
        }
    }
}
