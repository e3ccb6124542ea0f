/*
 * Holds one counted reference to a ThumbnailCache. Reset(value) takes a reference on the new cache
 * and drops one on the old, while Reset(), Release and Dispose drop the current reference and
 * empty the handle.
 */
using System;

namespace Zaldaren.Replay.Platform
{
	internal class ThumbnailCacheHandle : IDisposable
	{
		private ThumbnailCache _cache;

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				Release();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Release()
		{
			if (!ReferenceEquals(_cache, null))
			{
				_cache.AdjustReferenceCount(-1);
				_cache = null;
			}
		}

		public void Reset()
		{
			if (!ReferenceEquals(_cache, null))
			{
				_cache.AdjustReferenceCount(-1);
				_cache = null;
			}
		}

		public void Reset(ThumbnailCache newValue)
		{
			// Assigning the same cache again is skipped, so its count is not dropped and raised
			// again. Passing null is allowed and only releases the old cache.
			if (!ReferenceEquals(_cache, newValue))
			{
				if (newValue != null)
					newValue.AdjustReferenceCount(1);

				if (_cache != null)
					_cache.AdjustReferenceCount(-1);

				_cache = newValue;
			}
		}

		public ThumbnailCacheHandle()
		{
		}

		public ThumbnailCache Get()
		{
			return _cache;
		}

		public ThumbnailCacheHandle(ThumbnailCache value)
		{
			Reset(value);
		}

		public static ThumbnailCache op_MemberSelection(ThumbnailCacheHandle reference)
		{
			return reference._cache;
		}
	}
}
