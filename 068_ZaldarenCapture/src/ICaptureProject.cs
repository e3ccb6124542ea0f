/*
 * Contract with one parameterless callback, OnRecordingStarting, for implementers.
 */
namespace Zaldaren.Capture;


public interface ICaptureProject
{
    void OnRecordingStarting();
}
