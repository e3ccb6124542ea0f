using System;

namespace Zaldaren.Model;

/// <summary>
/// Makes thumbnails, at once or in the background (Begin/End); contextId tells apart the callers
/// that wait for one source.
/// </summary>
public interface IThumbnailFactory
{
    IThumbnail GetThumbnail(int maxSize, Guid contextId);

    IAsyncResult BeginGetThumbnail(AsyncCallback callBack, int maxSize, Guid contextId);

    IAsyncResult BeginGetThumbnail(AsyncCallback callBack, int maxSize, object asyncState, Guid contextId);

    IThumbnail EndGetThumbnail(IAsyncResult asyncResult);

    void Cancel(IAsyncResult asyncResult);
}
