/*
 * Picks the controls painter for a given video within a project.
 */
namespace Zaldaren.Design.Shapes.Controls.VideoRendering;

// ReSharper disable once InconsistentNaming
internal interface IVideoControlsPainterFactory
{
    IVideoControlsPainter GetPainter(IVideoShape video, IProject project);
    
}
