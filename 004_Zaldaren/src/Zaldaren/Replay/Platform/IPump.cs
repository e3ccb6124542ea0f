/*
 * Loadable, seekable and disposable pump that can be asked whether another pump may be set inline,
 * and can then be set inline with it.
 */
using System;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    unsafe interface IPump : ILoadableSeekable, IDisposable {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool CanSetInline(IPump other);
        void SetInline(IPump other);
    }
}
