namespace Zaldaren.Design;

/// <summary>
/// Tells which kinds of media a browse dialog offers: raster, vector, or both.
/// </summary>
public enum MediaBrowseMode
{
    Raster,
    Vector,
    RasterAndVector,

    /// <summary>Pictures of both kinds and videos: the media a project can take from the team library.</summary>
    InsertStorylineResource
}
