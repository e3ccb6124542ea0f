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
