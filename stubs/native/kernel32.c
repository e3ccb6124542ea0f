/*
 * Stand-in for the Windows kernel32.dll under Mono on Linux: the entry points that installing a
 * hook calls (024's WindowsHook) on the tested paths. The test project compiles it into
 * libkernel32.so beside the tests.
 */
#include <stdint.h>
#include <sys/syscall.h>
#include <unistd.h>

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
