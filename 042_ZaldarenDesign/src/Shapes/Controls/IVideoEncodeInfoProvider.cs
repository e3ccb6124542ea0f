/*
 * Chooses the encode size for a video, given a preferred size.
 */
namespace Zaldaren.Design.Shapes.Controls
{
public interface IVideoEncodeInfoProvider
{
    System.Drawing.Size GetEncodeSize(IVideoShape video, System.Drawing.Size preferredSize);
}
}
