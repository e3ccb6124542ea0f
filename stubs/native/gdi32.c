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

/* The stand-in device contexts keep no selected objects: selecting answers no previous object, as
   Windows does for a device context it cannot use, and deleting succeeds. */
void *SelectObject(void *hdc, void *object)
{
    return 0;
}

int DeleteObject(void *object)
{
    return 1;
}

/* Background mode and text colour: the previous value answered is the device context's default
   (OPAQUE, black). */
int SetBkMode(void *hdc, int mode)
{
    return 2;
}

unsigned int SetTextColor(void *hdc, unsigned int color)
{
    return 0;
}

/* Regions are only handed on to SetWindowRgn here, which takes none: a rectangle's region is a
   handle that stands for it (one shared handle, as GetDC's device context), and deleting it
   succeeds. */
void *CreateRectRgn(int left, int top, int right, int bottom)
{
    return (void *)1;
}

/* A memory device context (compatible with the screen's): like the screen's, it keeps no objects and
   has no device behind it (text drawn into it draws nothing); a handle that stands for it, and
   deleting it succeeds. */
void *CreateCompatibleDC(void *hdc)
{
    return (void *)2;
}

int DeleteDC(void *hdc)
{
    return 1;
}
