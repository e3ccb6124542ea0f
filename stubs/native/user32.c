/*
 * Stand-in for the Windows user32.dll under Mono on Linux (no Windows here): the entry points the
 * toolkit's controls call on the tested paths. The test project compiles it into libuser32.so beside
 * the tests, where Mono finds it for [DllImport("user32.dll")].
 */
#include <stdint.h>

/* The screen's device context: one shared handle that stands for the display. */
void *GetDC(void *hwnd)
{
    return (void *)1;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    return 1;
}

/* Ghosting (the "not responding" stand-in window) does not exist here: nothing to turn off. */
void DisableProcessWindowsGhosting(void)
{
}

/* Window rectangles live in Mono's own window records, out of reach here: the call fails, as it does
   for a window Windows does not know, and the rectangle is left empty. */
int GetWindowRect(void *hwnd, int32_t *rect)
{
    rect[0] = rect[1] = rect[2] = rect[3] = 0;
    return 0;
}

/* The popups' window calls. The windows are Mono's own, not Win32 windows: owning and showing them
   natively does nothing here, and the answers are those for a window that had no owner and was
   hidden. */
intptr_t SetWindowLongPtrW(void *hwnd, int index, intptr_t value)
{
    return 0;
}

int ShowWindow(void *hwnd, int cmd)
{
    return 0;
}

/* Messages sent through user32 cannot reach Mono's own windows from here: nothing handles them and
   the answer is 0, as from a window that ignores the message (WM_SETREDRAW's answer is 0 anyway). */
intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    return 0;
}

/* GDI text output has no device behind the stand-in device contexts: nothing is drawn, and the
   drawn height is 0, what DrawText answers when it draws nothing. */
int DrawTextW(void *hdc, const uint16_t *text, int count, int32_t *rect, uint32_t format)
{
    return 0;
}

/* Window values (styles, extended styles) are kept by Mono, out of reach here: 0, as Windows answers
   for a window it does not know. */
intptr_t GetWindowLongPtrW(void *hwnd, int index)
{
    return 0;
}

/* No native window has the keyboard focus: Mono keeps the focus of its own windows. */
void *GetFocus(void)
{
    return 0;
}

/* No native window is in the foreground: Mono keeps its own windows, out of reach here. */
void *GetForegroundWindow(void)
{
    return 0;
}

/* Registered window messages: the same name gives the same id in every process (a hash of the
   name, in the range Windows gives such messages, 0xC000 to 0xFFFF), so a program and its host that
   register one string agree on it. The name comes as UTF-16. */
uint32_t RegisterWindowMessage(const uint16_t *name)
{
    uint32_t hash = 2166136261u;
    if (!name || !*name)
        return 0;
    for (; *name; name++)
        hash = (hash ^ *name) * 16777619u;
    return 0xC000 + hash % 0x4000;
}

/* A window's ancestors are Mono's to know: none is found (0), as for a window Windows does not know. */
void *GetAncestor(void *hwnd, uint32_t flags)
{
    return 0;
}

/* Hooks: there is no Windows input system here, so a hook is taken (a handle that stands for it)
   and never called; unhooking it succeeds, and passing a call on answers 0, as the end of the
   chain does. */
void *SetWindowsHookEx(int idHook, void *lpfn, void *hmod, uint32_t threadId)
{
    return (void *)(intptr_t)(idHook + 1);
}

int UnhookWindowsHookEx(void *hhk)
{
    return 1;
}

intptr_t CallNextHookEx(void *hhk, int code, intptr_t wparam, intptr_t lparam)
{
    return 0;
}

void *SetWinEventHook(uint32_t eventMin, uint32_t eventMax, void *hmod, void *proc, uint32_t idProcess, uint32_t idThread, uint32_t flags)
{
    return (void *)(intptr_t)eventMin;
}

int UnhookWinEvent(void *hook)
{
    return 1;
}

/* Display modes are the X server's, out of reach here: the call fails, as for a device Windows does
   not know, and callers keep the screen bounds that Mono reports. */
int EnumDisplaySettings(const uint16_t *deviceName, int modeNum, void *devMode)
{
    return 0;
}

/* A window's text is Mono's to keep (the control sets it through Text as well): the native call
   reaches no Mono window and fails, as for a window Windows does not know. */
int SetWindowTextW(void *hwnd, const uint16_t *text)
{
    return 0;
}

/* Which window is under a point is Mono's to know: none (0), as over no window Windows knows. The
   point comes by value (two 32-bit coordinates in one register). */
void *WindowFromPoint(int64_t point)
{
    return 0;
}

/* Visibility, regions, redrawing and the foreground of native windows: Mono keeps its own windows,
   out of reach here. No window is known to be visible, a region is not taken (0, so the caller
   keeps it), a redraw is not done, and no window is brought to the foreground (0, as for a window
   Windows does not know). */
int IsWindowVisible(void *hwnd)
{
    return 0;
}

int SetWindowRgn(void *hwnd, void *hrgn, int redraw)
{
    return 0;
}

int RedrawWindow(void *hwnd, const int32_t *update, void *hrgnUpdate, uint32_t flags)
{
    return 0;
}

int SetForegroundWindow(void *hwnd)
{
    return 0;
}

/* The desktop window is the X server's root window, which Mono keeps: a handle that stands for it
   (it is only handed back to GetDC, whose device context stands for the whole screen). */
void *GetDesktopWindow(void)
{
    return (void *)1;
}

#define SM_CXVSCROLL 2

/* System metrics of the screen the tests run on: the width of a vertical scroll bar is that of the
   scroll bars Mono draws on it (16 pixels); other metrics are not known here and answer 0, as Windows
   does for an index it does not know. */
int GetSystemMetrics(int index)
{
    return index == SM_CXVSCROLL ? 16 : 0;
}
