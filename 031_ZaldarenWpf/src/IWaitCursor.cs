/*
 * Show returns an IDisposable, so a caller can scope the wait cursor with using.
 */
using System;

namespace Zaldaren.Wpf;

public interface IWaitCursor
{
    IDisposable Show();
}
