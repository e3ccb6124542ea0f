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

/* No native window has the keyboard focus: Mono keeps the focus of its own windows. */
void *GetFocus(void)
{
    return 0;
}

/* Messages to native windows: Mono's windows are not native, so no window procedure answers; the
   result is that of a message nobody handled. */
intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    return 0;
}
