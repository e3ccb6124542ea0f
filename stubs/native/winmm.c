/*
 * Stand-in for the Windows winmm.dll (waveform audio and MCI) under Mono on Linux: a plain device,
 * with one input and one output device and no sound behind them. Compiled into libwinmm.so beside
 * the tests and mapped by the library's config.
 *
 * Recording fills the buffers handed in with silence, in real time: a buffer is done once the
 * device has run long enough to have recorded it. Playback takes the buffers and reports each one
 * done once its length has played. Positions count what the device has recorded or played. The
 * MCI player opens a file under an alias and plays it against the clock (a WAV file's length is
 * read from its header).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <pthread.h>
#include <time.h>
#include <wchar.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define WAVERR_STILLPLAYING 33
#define MCIERR_INVALID_DEVICE_NAME 263

#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10

#define TIME_MS 0x01
#define TIME_SAMPLES 0x02
#define TIME_BYTES 0x04

#define MAX_QUEUE 256

typedef struct {
    char *lpData;
    uint32_t dwBufferLength;
    uint32_t dwBytesRecorded;
    uintptr_t dwUser;
    uint32_t dwFlags;
    uint32_t dwLoops;
    void *lpNext;
    uintptr_t reserved;
} WAVEHDR;

typedef struct {
    uint16_t wFormatTag;
    uint16_t nChannels;
    uint32_t nSamplesPerSec;
    uint32_t nAvgBytesPerSec;
    uint16_t nBlockAlign;
    uint16_t wBitsPerSample;
} WAVEFORMAT;

typedef struct {
    uint32_t wType;
    uint32_t value;
    uint32_t pad;
} MMTIME;

typedef struct {
    int input;
    uint32_t bytes_per_sec;
    uint32_t block_align;
    int silence;            /* the byte of silence: 0x80 for 8-bit samples, else 0 */
    int running;            /* the clock runs (started input, or output with buffers) */
    double since;           /* when the clock last started */
    double ran;             /* seconds run before that */
    uint64_t done;          /* bytes recorded or played into finished buffers */
    WAVEHDR *queue[MAX_QUEUE];
    int count;
} DEVICE;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static int valid_device(intptr_t id)
{
    /* Device 0, or the wave mapper (-1); callers pass the id as a 32-bit or a pointer-sized value. */
    uint32_t low = (uint32_t)id;
    return low == 0 || low == 0xFFFFFFFF;
}

static uint64_t clock_bytes(DEVICE *d)
{
    double seconds = d->ran + (d->running ? now() - d->since : 0);
    uint64_t bytes = (uint64_t)(seconds * d->bytes_per_sec);
    return bytes - bytes % (d->block_align ? d->block_align : 1);
}

static void stop_clock(DEVICE *d)
{
    if (d->running) {
        d->ran += now() - d->since;
        d->running = 0;
    }
}

static void start_clock(DEVICE *d)
{
    if (!d->running) {
        d->since = now();
        d->running = 1;
    }
}

static void pop(DEVICE *d)
{
    memmove(d->queue, d->queue + 1, (size_t)(d->count - 1) * sizeof(WAVEHDR *));
    d->count--;
}

/* Finishes the queued buffers that the clock has reached. */
static void advance(DEVICE *d)
{
    uint64_t due = clock_bytes(d);
    while (d->count > 0 && d->done + d->queue[0]->dwBufferLength <= due) {
        WAVEHDR *h = d->queue[0];
        if (d->input) {
            memset(h->lpData, d->silence, h->dwBufferLength);
            h->dwBytesRecorded = h->dwBufferLength;
        }
        d->done += h->dwBufferLength;
        h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
        pop(d);
    }
    if (!d->input && d->count == 0 && d->running) {
        /* Output stops when it runs out of buffers: the clock waits for the next write. */
        stop_clock(d);
        d->ran = (double)d->done / (d->bytes_per_sec ? d->bytes_per_sec : 1);
    }
}

/* Returns the queued buffers at once, as reset does: recorded ones hold what the device got so far. */
static void flush(DEVICE *d)
{
    uint64_t due = clock_bytes(d);
    while (d->count > 0) {
        WAVEHDR *h = d->queue[0];
        if (d->input) {
            uint64_t part = due > d->done ? due - d->done : 0;
            if (part > h->dwBufferLength)
                part = h->dwBufferLength;
            memset(h->lpData, d->silence, (size_t)part);
            h->dwBytesRecorded = (uint32_t)part;
            d->done += part;
        }
        h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
        pop(d);
    }
}

static int open_device(DEVICE **phandle, intptr_t id, const WAVEFORMAT *format, int input)
{
    if (!phandle || !format)
        return MMSYSERR_INVALPARAM;
    if (!valid_device(id))
        return MMSYSERR_BADDEVICEID;
    DEVICE *d = calloc(1, sizeof(DEVICE));
    d->input = input;
    d->block_align = format->nBlockAlign ? format->nBlockAlign : 1;
    d->bytes_per_sec = format->nAvgBytesPerSec ? format->nAvgBytesPerSec : format->nSamplesPerSec * d->block_align;
    d->silence = format->wBitsPerSample == 8 ? 0x80 : 0;
    *phandle = d;
    return MMSYSERR_NOERROR;
}

static int position(DEVICE *d, MMTIME *t)
{
    if (!d || !t)
        return MMSYSERR_INVALPARAM;
    advance(d);
    uint64_t bytes = clock_bytes(d);
    if (!d->input && bytes > d->done)
        bytes = d->done;
    if (t->wType == TIME_SAMPLES)
        t->value = (uint32_t)(bytes / d->block_align);
    else if (t->wType == TIME_MS)
        t->value = (uint32_t)(bytes * 1000 / (d->bytes_per_sec ? d->bytes_per_sec : 1));
    else {
        t->wType = TIME_BYTES;
        t->value = (uint32_t)bytes;
    }
    return MMSYSERR_NOERROR;
}

static int enqueue(DEVICE *d, WAVEHDR *h)
{
    if (!d || !h)
        return MMSYSERR_INVALPARAM;
    if (d->count == MAX_QUEUE)
        return MMSYSERR_INVALPARAM;
    h->dwFlags = (h->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
    h->dwBytesRecorded = 0;
    d->queue[d->count++] = h;
    return MMSYSERR_NOERROR;
}

/* The device caps: the size the caller passes tells whether the name is 8-bit (Mono's Auto on Unix) or UTF-16. */
static int caps(void *pcaps, int size, const char *name, int ansi_size)
{
    if (!pcaps)
        return MMSYSERR_INVALPARAM;
    unsigned char *p = pcaps;
    memset(p, 0, (size_t)size);
    int wide = size > ansi_size;
    int name_bytes = wide ? 64 : 32;
    size_t i;
    for (i = 0; name[i] && i < 31; i++) {
        if (wide)
            ((uint16_t *)(p + 8))[i] = (unsigned char)name[i];
        else
            p[8 + i] = (unsigned char)name[i];
    }
    *(uint32_t *)(p + 8 + name_bytes) = 0x00000FFF;       /* dwFormats: the common PCM formats */
    *(uint16_t *)(p + 12 + name_bytes) = 2;               /* wChannels */
    return MMSYSERR_NOERROR;
}

/* Output */

int waveOutGetNumDevs(void) { return 1; }

int waveOutGetDevCaps(intptr_t id, void *pwoc, int cbwoc)
{
    if (!valid_device(id))
        return MMSYSERR_BADDEVICEID;
    return caps(pwoc, cbwoc, "Stand-in output", 52);
}

int waveOutOpen(DEVICE **phwo, intptr_t id, const WAVEFORMAT *format, void *callback, void *instance, int flags)
{
    pthread_mutex_lock(&lock);
    int r = open_device(phwo, id, format, 0);
    pthread_mutex_unlock(&lock);
    return r;
}

int waveOutClose(DEVICE *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    advance(d);
    int playing = d->count > 0;
    pthread_mutex_unlock(&lock);
    if (playing)
        return WAVERR_STILLPLAYING;
    free(d);
    return MMSYSERR_NOERROR;
}

int waveOutPrepareHeader(DEVICE *d, WAVEHDR *h, int size)
{
    if (!d || !h)
        return MMSYSERR_INVALPARAM;
    h->dwFlags |= WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

int waveOutUnprepareHeader(DEVICE *d, WAVEHDR *h, int size)
{
    if (!d || !h)
        return MMSYSERR_INVALPARAM;
    if (h->dwFlags & WHDR_INQUEUE)
        return WAVERR_STILLPLAYING;
    h->dwFlags &= ~WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

int waveOutWrite(DEVICE *d, WAVEHDR *h, int size)
{
    pthread_mutex_lock(&lock);
    int r = enqueue(d, h);
    if (r == MMSYSERR_NOERROR)
        start_clock(d);
    pthread_mutex_unlock(&lock);
    return r;
}

int waveOutReset(DEVICE *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    flush(d);
    d->running = 0;
    d->ran = 0;
    d->done = 0;
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

int waveOutBreakLoop(DEVICE *d)
{
    return d ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

int waveOutGetPosition(DEVICE *d, MMTIME *t, int size)
{
    pthread_mutex_lock(&lock);
    int r = position(d, t);
    pthread_mutex_unlock(&lock);
    return r;
}

/* Input */

int waveInGetNumDevs(void) { return 1; }

int waveInGetDevCaps(intptr_t id, void *pwic, int cbwic)
{
    if (!valid_device(id))
        return MMSYSERR_BADDEVICEID;
    return caps(pwic, cbwic, "Stand-in input", 48);
}

int waveInOpen(DEVICE **phwi, intptr_t id, const WAVEFORMAT *format, void *callback, void *instance, int flags)
{
    pthread_mutex_lock(&lock);
    int r = open_device(phwi, id, format, 1);
    pthread_mutex_unlock(&lock);
    return r;
}

int waveInClose(DEVICE *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    int pending = d->count > 0;
    pthread_mutex_unlock(&lock);
    if (pending)
        return WAVERR_STILLPLAYING;
    free(d);
    return MMSYSERR_NOERROR;
}

int waveInPrepareHeader(DEVICE *d, WAVEHDR *h, int size)
{
    return waveOutPrepareHeader(d, h, size);
}

int waveInUnprepareHeader(DEVICE *d, WAVEHDR *h, int size)
{
    return waveOutUnprepareHeader(d, h, size);
}

int waveInAddBuffer(DEVICE *d, WAVEHDR *h, int size)
{
    pthread_mutex_lock(&lock);
    int r = enqueue(d, h);
    if (r == MMSYSERR_NOERROR)
        advance(d);
    pthread_mutex_unlock(&lock);
    return r;
}

int waveInStart(DEVICE *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    start_clock(d);
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

int waveInStop(DEVICE *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    advance(d);
    stop_clock(d);
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

int waveInReset(DEVICE *d)
{
    if (!d)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&lock);
    flush(d);
    d->running = 0;
    d->ran = 0;
    d->done = 0;
    pthread_mutex_unlock(&lock);
    return MMSYSERR_NOERROR;
}

int waveInGetPosition(DEVICE *d, MMTIME *t, int size)
{
    pthread_mutex_lock(&lock);
    int r = position(d, t);
    pthread_mutex_unlock(&lock);
    return r;
}

/* MCI: one player device, opened under an alias. */

static int mci_open;
static int mci_playing;
static int mci_paused;
static double mci_since;
static double mci_at;       /* position in seconds when the clock last started or stopped */
static double mci_length;   /* seconds */

/* The length of a RIFF/WAVE file from its fmt and data chunks; 0 for anything else. */
static double wave_length(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return 0;
    unsigned char h[12];
    double length = 0;
    uint32_t byte_rate = 0;
    if (fread(h, 1, 12, f) == 12 && !memcmp(h, "RIFF", 4) && !memcmp(h + 8, "WAVE", 4)) {
        unsigned char c[8];
        while (fread(c, 1, 8, f) == 8) {
            uint32_t size = c[4] | c[5] << 8 | c[6] << 16 | (uint32_t)c[7] << 24;
            if (!memcmp(c, "fmt ", 4)) {
                unsigned char fmt[16];
                if (size < 16 || fread(fmt, 1, 16, f) != 16)
                    break;
                byte_rate = fmt[8] | fmt[9] << 8 | fmt[10] << 16 | (uint32_t)fmt[11] << 24;
                fseek(f, (long)(size - 16 + (size & 1)), SEEK_CUR);
            } else if (!memcmp(c, "data", 4)) {
                if (byte_rate)
                    length = (double)size / byte_rate;
                break;
            } else {
                fseek(f, (long)(size + (size & 1)), SEEK_CUR);
            }
        }
    }
    fclose(f);
    return length;
}

static double mci_position(void)
{
    double at = mci_at + (mci_playing ? now() - mci_since : 0);
    if (at >= mci_length) {
        at = mci_length;
        mci_playing = 0;
        mci_at = at;
    }
    return at;
}

static void reply(char *ret, int size, const char *text)
{
    if (ret && size > 0)
        snprintf(ret, (size_t)size, "%s", text);
}

int mciSendString(const char *command, char *ret, int size, void *callback)
{
    char word[32] = "", name[260] = "", alias[64] = "";
    const char *p = command;
    reply(ret, size, "");
    pthread_mutex_lock(&lock);
    sscanf(p, "%31s", word);
    int r = 0;
    if (!strcasecmp(word, "open")) {
        const char *q = strchr(p, '"');
        const char *e = q ? strchr(q + 1, '"') : NULL;
        const char *a = strstr(p, " alias ");
        if (q && e && a) {
            snprintf(name, sizeof name, "%.*s", (int)(e - q - 1), q + 1);
            sscanf(a + 7, "%63s", alias);
            mci_open = 1;
            mci_playing = mci_paused = 0;
            mci_at = 0;
            mci_length = wave_length(name);
        } else {
            r = MCIERR_INVALID_DEVICE_NAME;
        }
    } else if (!strcasecmp(word, "close")) {
        mci_open = mci_playing = mci_paused = 0;
    } else if (!mci_open) {
        r = MCIERR_INVALID_DEVICE_NAME;
    } else if (!strcasecmp(word, "play")) {
        const char *from = strstr(p, " from ");
        mci_position();
        if (from)
            mci_at = atoi(from + 6) / 1000.0;
        mci_since = now();
        mci_playing = 1;
        mci_paused = 0;
    } else if (!strcasecmp(word, "pause") || !strcasecmp(word, "stop")) {
        mci_at = mci_position();
        mci_paused = mci_playing && !strcasecmp(word, "pause");
        mci_playing = 0;
    } else if (!strcasecmp(word, "resume")) {
        if (mci_paused) {
            mci_since = now();
            mci_playing = 1;
            mci_paused = 0;
        }
    } else if (!strcasecmp(word, "seek")) {
        const char *to = strstr(p, " to ");
        mci_playing = 0;
        mci_at = to ? atoi(to + 4) / 1000.0 : 0;
    } else if (!strcasecmp(word, "status")) {
        char text[32];
        if (strstr(p, " mode"))
            snprintf(text, sizeof text, "%s", mci_playing && mci_position() < mci_length ? "playing" : mci_paused ? "paused" : "stopped");
        else if (strstr(p, " position"))
            snprintf(text, sizeof text, "%d", (int)(mci_position() * 1000));
        else if (strstr(p, " length"))
            snprintf(text, sizeof text, "%d", (int)(mci_length * 1000));
        else
            snprintf(text, sizeof text, "%d", 1000);   /* volume, speed: the device's full scale */
        reply(ret, size, text);
    } else if (!strcasecmp(word, "sysinfo")) {
        reply(ret, size, "Stand-in player");
    }
    /* set, setaudio: nothing to change on a device without sound. */
    pthread_mutex_unlock(&lock);
    return r;
}

int mciGetErrorString(int error, char *text, int size)
{
    char message[64];
    snprintf(message, sizeof message, "MCI error %d", error);
    reply(text, size, message);
    return 1;
}
