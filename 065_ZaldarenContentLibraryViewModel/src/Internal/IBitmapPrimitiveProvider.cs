/*
 * Supplies a bitmap or a load failure flag, raises Updated, and is disposable.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System;
using Zaldaren.Drawing.Imaging;

internal interface IBitmapPrimitiveProvider : IDisposable, IUpdateable
{
    BitmapPrimitive BitmapPrimitive { get; }
    bool FailedToLoadImage { get; }
}
