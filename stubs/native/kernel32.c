/*
 * Stand-in for the Windows kernel32.dll under Mono on Linux: the entry points that Mono itself lacks
 * and the tested paths call. The test project compiles it into libkernel32.so beside the tests; the
 * library's app.config maps these entry points of kernel32.dll to it.
 */
#include <stdint.h>
#include <string.h>

/* Linux has no 8.3 short names: a path is answered as itself. As on Windows, the result is the length
   copied (without the terminator), or the size needed (with it) when the buffer is too small. The
   ANSI form takes UTF-8 (CharSet.Auto and Ansi under Mono), the wide form UTF-16. */
int GetShortPathName(const char *longPath, char *shortPath, int bufferLength)
{
    int length;
    if (longPath == 0)
        return 0;
    length = (int)strlen(longPath);
    if (shortPath == 0 || bufferLength <= length)
        return length + 1;
    memcpy(shortPath, longPath, length + 1);
    return length;
}

unsigned int GetShortPathNameW(const uint16_t *longPath, uint16_t *shortPath, unsigned int bufferLength)
{
    unsigned int length = 0;
    if (longPath == 0)
        return 0;
    while (longPath[length] != 0)
        length++;
    if (shortPath == 0 || bufferLength <= length)
        return length + 1;
    memcpy(shortPath, longPath, (length + 1) * sizeof(uint16_t));
    return length;
}
