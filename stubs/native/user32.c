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
