/*
 * Names the cached image variants; each carries a MaxDimension attribute, such as 1024 for
 * FullBitmap1024, and two variants share 372.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using Internal;

public enum CacheItemType
{
	[MaxDimension(1_024)]
	FullBitmap1024,
	[MaxDimension(512)]
	FullBitmap512,
	[MaxDimension(400)]
	FullBitmap400,
	[MaxDimension(256)]
	FullBitmap256,
	[MaxDimension(372)]
	HeadBitmap372,
	[MaxDimension(372)]
	Slide372
}
