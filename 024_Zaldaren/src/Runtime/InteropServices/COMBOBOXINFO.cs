/*
 * Mirrors the Win32 COMBOBOXINFO; cbSize must hold the struct size before the native call fills
 * the rest.
 */
using System;

namespace Zaldaren.Runtime.InteropServices;

public struct COMBOBOXINFO
{
    public int cbSize;
    public RECT rcItem;
    public RECT rcButton;
    public int stateButton;
    public IntPtr hwndCombo;
    public IntPtr hwndItem;
    public IntPtr hwndList;
}
