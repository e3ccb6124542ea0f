/*
 * Bundles the player service, content folder, image context, mode flags and drawing theme that are
 * passed with a background export event.
 */
using System;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Player;

namespace Zaldaren.Design
{
    public sealed class ExportBackgroundEventArgs : EventArgs
    {
        public IPlayerService Service { get; }

        public string Folder { get; }

        public IImageContext ImageContext { get; }

        public bool Scrubbing { get; }

        public bool Previewing { get; }

        public bool HideBackgroundGraphics { get; }

        public bool LosslessBackground { get; }

        /// <summary>
        /// The only settable member. The constructor rejects a null theme, but this setter does not
        /// check.
        /// </summary>
        public DrawingTheme DrawingTheme { get; set; }

        public ExportBackgroundEventArgs(IPlayerService service, string contentFolder, IImageContext imageContext, bool scrubbing, bool previewing, bool hideBackgroundGraphics, bool losslessBackground, DrawingTheme drawingTheme)
        {
            this.Service = service;
            // The constructor's contentFolder argument is exposed as Folder.
            this.Folder = contentFolder;
            this.ImageContext = imageContext;
            this.Scrubbing = scrubbing;
            this.Previewing = previewing;
            this.HideBackgroundGraphics = hideBackgroundGraphics;
            this.LosslessBackground = losslessBackground;
            this.DrawingTheme = drawingTheme ?? throw new ArgumentNullException(nameof(drawingTheme));
        }
    }
}
