/*
 * Lists preview source kinds, with None as the zero default.
 */
namespace Zaldaren.Video.Design
{
    public enum FlashMoviePreviewType
    {
        None,
        Swf,
        Flv,
        Mp4,
        Online,
        YouTube,
        Screenr,
    }
}
