/*
 * Downloads a URI and returns its content as a stream.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System;
using System.IO;

internal interface IDownloader : IDisposable
{
	Stream Download(Uri uri);
}
