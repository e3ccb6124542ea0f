/*
 * Stand-in for the Windows msacm32.dll (the Audio Compression Manager) under Mono on Linux: a driver
 * manager with no drivers installed. Compiled into libmsacm32.so beside the tests.
 */
#define MMSYSERR_NOTSUPPORTED 8

/* No driver answers for any metric: the value is left as the caller set it. */
unsigned int acmMetrics(void *hao, unsigned int uMetric, void *pMetric)
{
    return MMSYSERR_NOTSUPPORTED;
}
