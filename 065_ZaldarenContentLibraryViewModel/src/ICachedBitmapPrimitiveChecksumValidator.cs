/*
 * Keeps checksums for cached bitmaps. Compute records one under a cache key, and Validate checks a
 * bitmap against it, taking a function that yields the bitmap's identifier.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Drawing.Imaging;

public interface ICachedBitmapPrimitiveChecksumValidator: System.IDisposable
{
	void ComputeChecksumForCachedItem(string cacheKey, BitmapPrimitive bitmapPrimitive);
	void ValidateChecksumForCachedItem(string cacheKey, BitmapPrimitive bitmapPrimitive, Func<ICachingBitmapPrimitiveIdentifier> bitmapPrimitiveIdentifierFunc);
}
