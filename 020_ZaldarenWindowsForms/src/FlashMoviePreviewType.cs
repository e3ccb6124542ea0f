/*
 * Lists the kinds of movie preview, with none for no preview.
 */
namespace Zaldaren.Windows.Forms
{
	public enum FlashMoviePreviewType
	{
		none,
		swf,
		flv,
		mp4
	}
}
