using System;

namespace Zaldaren.Win32;

/// <summary>
///		The HookProc delegate.
///		Should basically just call CallNextHookEx.
/// </summary>
public delegate nint HookProc(int code, nint wParam, nint lParam);
