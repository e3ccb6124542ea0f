using System;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// What a layer needs to draw itself into a metafile: the context it is drawn in, its text, the
    /// drawing theme, the paint state and a tag that the drawing layer reads (such as the shape
    /// state being drawn). OffsetX and OffsetY move the metafile's origin.
    /// </summary>
    public class MetafileEventArgs : EventArgs
    {
        public MetafileEventArgs(IImageContextProvider imageContextProvider, string text, DrawingTheme drawingTheme)
        {
            ImageContextProvider = imageContextProvider;
            Text = text;
            DrawingTheme = drawingTheme;
            State = PaintState.Default;
        }

        public MetafileEventArgs(IImageContextProvider imageContextProvider, string text, DrawingTheme drawingTheme, object tag)
            : this(imageContextProvider, text, drawingTheme)
        {
            Tag = tag;
        }

        public IImageContextProvider ImageContextProvider { get; }

        public string Text { get; }

        public DrawingTheme DrawingTheme { get; }

        public PaintState State { get; set; }

        public object Tag { get; set; }

        public float OffsetX { get; set; }

        public float OffsetY { get; set; }
    }
}
