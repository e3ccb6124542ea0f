/*
 * Grants access to a flashback editor. BeginUsingEditor returns a nullable state object, which is
 * handed back to EndUsingEditor.
 */
namespace Zaldaren.Capture.Recording;

public interface IRecordingEditor : IProgressReporter
{
    IFlashbackEditor Editor { get; }
    bool UsingEditor { get; }
    object? BeginUsingEditor(string name, string sourceFilePath);
    object? BeginUsingEditor(string name, IRecordingBase recordingBase);
    void EndUsingEditor(object state);
}
