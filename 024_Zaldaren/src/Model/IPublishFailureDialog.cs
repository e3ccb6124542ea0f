/*
 * A disposable dialog centred on a native parent window handle. Its nullable bool result allows a
 * third, null outcome.
 */
using System;

namespace Zaldaren.Model;

public interface IPublishFailureDialog : IDisposable
{
    bool? ShowCenteredDialog(IntPtr parentWindow);
}
