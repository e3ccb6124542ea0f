/*
 * Stand-in for the Windows gdi32.dll under Mono on Linux: the entry points the toolkit calls on the
 * tested paths. Compiled into libgdi32.so beside the tests; the library's app.config maps gdi32.dll to it
 * (Mono's own configuration maps gdi32.dll to libgdiplus, which lacks these).
 */
#define LOGPIXELSX 88
#define LOGPIXELSY 90

/* The display of the X server the tests run on (Xvfb) has 96 dots per inch. */
int GetDeviceCaps(void *hdc, int index)
{
    return index == LOGPIXELSX || index == LOGPIXELSY ? 96 : 0;
}
