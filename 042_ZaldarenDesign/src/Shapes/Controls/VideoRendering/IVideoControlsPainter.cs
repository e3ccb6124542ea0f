/*
 * Paints a video's playback controls and hit-tests them. The play button and play bar checks take
 * the current draw rectangle, and AdjustRenderRectangle can reshape that rectangle. External play
 * bar dimensions are exposed as well.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Video.Design.UserControls;

namespace Zaldaren.Design.Shapes.Controls.VideoRendering
{
    public interface IVideoControlsPainter
    {
        int ExternalPlayBarHeight { get; }
        int ExternalPlayBarWidth { get; }

        VideoControlsData GetBrowserControlData(Stage stage);
        bool IsOnPlayButton(int x, int y, RectangleF drawLocation);
        bool IsOnPlayBar(int x, int y, RectangleF drawLocation);
        void PaintControls(PaintLayerEventArgs e);

        RectangleF AdjustRenderRectangle(RectangleF location);
    }
}
