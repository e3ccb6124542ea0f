/*
 * Stand-in for the Windows kernel32.dll under Mono on Linux (no Windows here): the entry points that
 * Mono lacks and a tested path calls. Compiled into libkernel32.so beside the tests (and beside the
 * programs that call it), where Mono finds it for [DllImport("kernel32")]; the library's app.config maps
 * its entry points of kernel32.dll to it.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/syscall.h>
#include <unistd.h>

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

/* The process's command line, read once from /proc/self/cmdline into a writable UTF-16 buffer that
   stays for the life of the process, as Windows keeps it: the arguments joined by spaces, those with
   white space (or none at all) in quotes and their quotes escaped. It names the runtime before the
   program, so it is never shorter than the command line that Mono reports to managed code. */
static uint16_t *command_line;

static size_t append_utf16(uint16_t *out, size_t n, uint32_t c)
{
    if (c >= 0x10000)
    {
        c -= 0x10000;
        out[n++] = (uint16_t)(0xD800 + (c >> 10));
        out[n++] = (uint16_t)(0xDC00 + (c & 0x3FF));
    }
    else
    {
        out[n++] = (uint16_t)c;
    }
    return n;
}

uint16_t *GetCommandLineW(void)
{
    if (command_line != NULL)
        return command_line;
    unsigned char *raw = NULL;
    size_t length = 0, capacity = 0, got;
    FILE *file = fopen("/proc/self/cmdline", "rb");
    if (file != NULL)
    {
        do
        {
            capacity += 4096;
            raw = realloc(raw, capacity);
            got = fread(raw + length, 1, capacity - length, file);
            length += got;
        } while (got > 0);
        fclose(file);
    }
    /* Each byte gives at most two UTF-16 units (a quote and its backslash), each argument with its
       closing zero byte at most three more (two quotes and a space). */
    uint16_t *out = malloc(sizeof(uint16_t) * (length * 3 + 1));
    size_t n = 0, i = 0;
    while (i < length)
    {
        size_t end = i;
        int quote = 0;
        while (end < length && raw[end] != 0)
        {
            if (raw[end] == ' ' || raw[end] == '\t')
                quote = 1;
            end++;
        }
        if (end == i)
            quote = 1;
        if (n > 0)
            out[n++] = ' ';
        if (quote)
            out[n++] = '"';
        while (i < end)
        {
            uint32_t c = raw[i++];
            int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
            if (more > 0)
                c &= 0x3F >> more;
            for (; more > 0 && i < end; more--)
                c = (c << 6) | (raw[i++] & 0x3F);
            if (c == '"')
                out[n++] = '\\';
            n = append_utf16(out, n, c);
        }
        if (quote)
            out[n++] = '"';
        i = end + 1;
    }
    out[n] = 0;
    free(raw);
    command_line = out;
    return command_line;
}

/* The calling thread's id, as the system numbers it. */
uint32_t GetCurrentThreadId(void)
{
    return (uint32_t)syscall(SYS_gettid);
}

/* The program's own module: one handle that stands for it; other modules are not loaded as such. */
void *GetModuleHandleW(const uint16_t *name)
{
    return name == 0 ? (void *)1 : 0;
}
