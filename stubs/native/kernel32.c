/*
 * Stand-in for the Windows kernel32.dll under Mono on Linux: the entry points the tested paths call
 * that Mono does not serve. Compiled into libkernel32.so beside the tests.
 */
#include <stdint.h>
#include <stdlib.h>
#include <unistd.h>

/* Short (8.3) names: a file system without them, where Windows gives the long path back as it is.
   Paths come as UTF-16; a file that is not there gives 0, as on Windows. */
uint32_t GetShortPathNameW(const uint16_t *longpath, uint16_t *shortpath, uint32_t size)
{
    if (!longpath)
        return 0;
    uint32_t length = 0;
    while (longpath[length])
        length++;
    char *path = malloc(length * 3 + 1), *p = path;
    for (uint32_t i = 0; i < length; i++) {
        uint16_t c = longpath[i];
        if (c == '\\')
            c = '/';
        if (c < 0x80)
            *p++ = (char)c;
        else if (c < 0x800) {
            *p++ = (char)(0xC0 | c >> 6);
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xE0 | c >> 12);
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    int exists = access(path, F_OK) == 0;
    free(path);
    if (!exists)
        return 0;
    if (!shortpath || size <= length)
        return length + 1;
    for (uint32_t i = 0; i <= length; i++)
        shortpath[i] = longpath[i];
    return length;
}
