/*
 * Mutable struct of four strings describing one slide; as a struct, it is copied on assignment.
 */
namespace ElbeLia.Import.Interfaces;

public struct SlideInfo
{
    public string Title;
    public string Scene;
    public string SlideId;
    public string ThumbnailPath;
}
