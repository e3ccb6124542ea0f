/*
 * Stand-in for the TVideoGrabber engine (VideoEncoderPlayer.Internal.dll), which 090's VidGrab
 * control drives: a webcam can't be had here, so the engine lists one camera (and one microphone)
 * and "records" by having ffmpeg make a test clip of the chosen size, as long as the recording ran.
 * Only the entry points that the control's tested paths call are here; the library's app.config
 * maps the engine's file name to libvidgrab.so (built beside the tests by gcc, as the other
 * stand-ins of stubs/native). Strings cross as UTF-8 (ANSI under Mono); a string result is copied
 * into the caller's buffer (a StringBuilder passed by ref arrives as a pointer to the buffer).
 */
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/wait.h>
#include <time.h>

extern char **environ;

typedef void (*Notify)(int object, int sender);
typedef void (*FileNotify)(int object, int sender, const char *fileName);
typedef void (*Completed)(int object, int sender, const char *fileName, int success);
typedef void (*Resized)(int object, int sender, int width, int height);

static const char *const Sizes[] = { "320x240", "640x480" };
#define SIZE_COUNT 2
#define CAMERA "Stand-in Camera"
#define MICROPHONE "Stand-in Microphone"

typedef struct
{
    int id;
    int videoDevice;       /* -1: none chosen yet */
    int audioDevice;
    int videoSize;
    int audioRecording;
    int holdRecording;
    int previewing;
    int recording;
    double recordingStart; /* seconds */
    char recordingFileName[4096];
    Notify onPreviewStarted;
    Notify onRecordingReadyToStart;
    FileNotify onRecordingStarted;
    Completed onRecordingCompleted;
    Resized onResizeVideo;
} Engine;

static int engines;

static double Now(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return now.tv_sec + now.tv_nsec / 1e9;
}

static void Copy(const char *value, char **buffer, int length)
{
    if (buffer == NULL || *buffer == NULL || length <= 0)
        return;
    strncpy(*buffer, value, length - 1);
    (*buffer)[length - 1] = 0;
}

static void SizeOf(const Engine *e, int *width, int *height)
{
    *width = 0;
    *height = 0;
    sscanf(Sizes[e->videoSize], "%dx%d", width, height);
}

/* The windowless grabber keeps the engine's handle in an int: engines live in the low 2 GB. */
Engine *_CreateVideoGrabber(int sender)
{
    Engine *e = mmap(NULL, sizeof(Engine), PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    (void)sender;
    if (e == MAP_FAILED)
        return NULL;
    e->id = ++engines;
    e->videoDevice = 0;
    e->audioDevice = 0;
    return e;
}

void _DestroyVideoGrabber(Engine *e) { if (e) munmap(e, sizeof(Engine)); }

/* The window that the video is shown in: there is no video to show, so placing it does nothing. */
void _SetParentWindow(Engine *e, int window) { (void)e; (void)window; }
void _SetLocation(Engine *e, int left, int top, int width, int height) { (void)e; (void)left; (void)top; (void)width; (void)height; }

void _GetVideoDevices(Engine *e, char **buffer, int length) { (void)e; Copy(CAMERA, buffer, length); }
void _GetAudioDevices(Engine *e, char **buffer, int length) { (void)e; Copy(MICROPHONE, buffer, length); }
int _GetVideoDevicesCount(Engine *e) { (void)e; return 1; }
int _GetAudioDevicesCount(Engine *e) { (void)e; return 1; }
int _GetVideoDevice(Engine *e) { return e->videoDevice; }
void _SetVideoDevice(Engine *e, int index) { e->videoDevice = index == 0 ? 0 : -1; }
int _GetAudioDevice(Engine *e) { return e->audioDevice; }
void _SetAudioDevice(Engine *e, int index) { e->audioDevice = index == 0 ? 0 : -1; }
int _VideoDeviceIndex(Engine *e, const char *name) { (void)e; return strcmp(name, CAMERA) == 0 ? 0 : -1; }
int _AudioDeviceIndex(Engine *e, const char *name) { (void)e; return strcmp(name, MICROPHONE) == 0 ? 0 : -1; }
void _GetVideoDeviceName(Engine *e, char **buffer, int length) { Copy(e->videoDevice == 0 ? CAMERA : "", buffer, length); }
void _GetAudioDeviceName(Engine *e, char **buffer, int length) { Copy(e->audioDevice == 0 ? MICROPHONE : "", buffer, length); }

void _GetVideoSizes(Engine *e, char **buffer, int length)
{
    char list[64];
    (void)e;
    snprintf(list, sizeof list, "%s\n%s", Sizes[0], Sizes[1]);
    Copy(list, buffer, length);
}
int _GetVideoSizesCount(Engine *e) { (void)e; return SIZE_COUNT; }
int _GetVideoSize(Engine *e) { return e->videoSize; }
void _SetVideoSize(Engine *e, int index) { if (index >= 0 && index < SIZE_COUNT) e->videoSize = index; }
int _VideoSizeIndex(Engine *e, const char *size)
{
    int i;
    (void)e;
    for (i = 0; i < SIZE_COUNT; i++)
        if (strcmp(size, Sizes[i]) == 0)
            return i;
    return -1;
}
int _GetVideoWidth(Engine *e) { int w, h; SizeOf(e, &w, &h); return w; }
int _GetVideoHeight(Engine *e) { int w, h; SizeOf(e, &w, &h); return h; }
int _GetVideoSizeFromIndex(Engine *e, int index, int *width, int *height)
{
    *width = 0;
    *height = 0;
    (void)e;
    if (index < 0 || index >= SIZE_COUNT)
        return 0;
    return sscanf(Sizes[index], "%dx%d", width, height) == 2;
}

int _GetAudioRecording(Engine *e) { return e->audioRecording; }
void _SetAudioRecording(Engine *e, int value) { e->audioRecording = value; }
int _GetHoldRecording(Engine *e) { return e->holdRecording; }
void _SetHoldRecording(Engine *e, int value) { e->holdRecording = value; }
void _GetRecordingFileName(Engine *e, char **buffer, int length) { Copy(e->recordingFileName, buffer, length); }
void _SetRecordingFileName(Engine *e, const char *fileName)
{
    strncpy(e->recordingFileName, fileName ? fileName : "", sizeof e->recordingFileName - 1);
}

void _SetOnPreviewStarted(Engine *e, Notify callback) { e->onPreviewStarted = callback; }
void _SetOnRecordingReadyToStart(Engine *e, Notify callback) { e->onRecordingReadyToStart = callback; }
void _SetOnRecordingStarted(Engine *e, FileNotify callback) { e->onRecordingStarted = callback; }
void _SetOnRecordingCompleted(Engine *e, Completed callback) { e->onRecordingCompleted = callback; }
void _SetOnResizeVideo(Engine *e, Resized callback) { e->onResizeVideo = callback; }

int _StartPreview(Engine *e)
{
    int w, h;
    if (e->videoDevice < 0)
        return 0;
    e->previewing = 1;
    SizeOf(e, &w, &h);
    if (e->onResizeVideo)
        e->onResizeVideo(e->id, 0, w, h);
    if (e->onPreviewStarted)
        e->onPreviewStarted(e->id, 0);
    return 1;
}

int _StopPreview(Engine *e)
{
    e->previewing = 0;
    return 1;
}

static void Begin(Engine *e)
{
    e->recording = 1;
    e->recordingStart = Now();
    if (e->onRecordingStarted)
        e->onRecordingStarted(e->id, 0, e->recordingFileName);
}

/* Held recordings wait for ResumeRecording, as the engine's own do (after OnRecordingReadyToStart). */
int _StartRecording(Engine *e)
{
    if (e->videoDevice < 0 || e->recordingFileName[0] == 0)
        return 0;
    e->previewing = 0;
    if (e->holdRecording)
    {
        e->recording = 2;
        if (e->onRecordingReadyToStart)
            e->onRecordingReadyToStart(e->id, 0);
    }
    else
        Begin(e);
    return 1;
}

int _ResumeRecording(Engine *e)
{
    if (e->recording != 2)
        return 0;
    Begin(e);
    return 1;
}

/* The clip: ffmpeg's test pattern at the chosen size for as long as the recording ran (at least a
   tenth of a second), with a tone when audio is recorded. */
static int MakeClip(const Engine *e, double seconds)
{
    char video[128], length[32];
    char *argv[20];
    int argc = 0, w, h, status;
    pid_t pid;
    SizeOf(e, &w, &h);
    snprintf(video, sizeof video, "testsrc=size=%dx%d:rate=15", w, h);
    snprintf(length, sizeof length, "%.3f", seconds);
    argv[argc++] = "ffmpeg";
    argv[argc++] = "-nostdin";
    argv[argc++] = "-v";
    argv[argc++] = "quiet";
    argv[argc++] = "-y";
    argv[argc++] = "-f";
    argv[argc++] = "lavfi";
    argv[argc++] = "-i";
    argv[argc++] = video;
    if (e->audioRecording)
    {
        argv[argc++] = "-f";
        argv[argc++] = "lavfi";
        argv[argc++] = "-i";
        argv[argc++] = "sine=frequency=440";
    }
    argv[argc++] = "-t";
    argv[argc++] = length;
    argv[argc++] = (char *)e->recordingFileName;
    argv[argc] = NULL;
    if (posix_spawnp(&pid, "ffmpeg", NULL, NULL, argv, environ) != 0)
        return 0;
    if (waitpid(pid, &status, 0) != pid)
        return 0;
    return WIFEXITED(status) && WEXITSTATUS(status) == 0;
}

int _StopRecording(Engine *e)
{
    double seconds;
    int success;
    if (e->recording != 1)
    {
        e->recording = 0;
        return 0;
    }
    e->recording = 0;
    seconds = Now() - e->recordingStart;
    if (seconds < 0.1)
        seconds = 0.1;
    success = MakeClip(e, seconds);
    if (e->onRecordingCompleted)
        e->onRecordingCompleted(e->id, 0, e->recordingFileName, success);
    return 1;
}
