/*
 * Lists where an inserted recording can go: the current slide, a new slide or a new scene.
 */
namespace ElbeLia.ScreenRecorder2;

internal enum ScreenRecorder2ImportDestination
{
    CurrentSlide,
    NewSlide,
    NewScene
}
