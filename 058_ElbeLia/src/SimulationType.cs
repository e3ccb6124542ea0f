/*
 * Recording kind behind a simulation, image-based or video-based; None is the default.
 */
using System;
namespace ElbeLia;

[Serializable]
public enum SimulationType
{
    None,
    ImageBasedRecording,
    VideoBasedRecording
}
