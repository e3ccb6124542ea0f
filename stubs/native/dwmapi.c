/*
 * Stand-in for the Windows dwmapi.dll (Desktop Window Manager) under Mono on Linux: the entry points
 * the toolkit's forms call on the tested paths. The test project compiles it into libdwmapi.so beside
 * the tests, where Mono finds it for [DllImport("dwmapi.dll")].
 */
#include <stdint.h>

#define DWM_E_COMPOSITIONDISABLED ((int32_t)0x80263001)

/* No desktop composition here: window attributes cannot be set, and the call says so, as Windows does
   with composition off. */
int32_t DwmSetWindowAttribute(void *hwnd, uint32_t attribute, const void *value, uint32_t size)
{
    return DWM_E_COMPOSITIONDISABLED;
}
