/*
 * Holds the on or off state for saving image edit requests. The state is read once from the
 * product settings when the object is created and written back in the background each time it is
 * set. When the feature is unavailable, IsOn reads false and sets are ignored.
 */
using Zaldaren.Configuration;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;

/// <summary>
/// Remembers in the product settings whether image edit requests are saved.
/// </summary>
internal sealed class ImageEditRequestSaving : IImageEditRequestSaving
{
    private const string SettingName = "AiImageEditSaveRequests";

    private const string On = "1";

    private const string Off = "0";

    // Writes are queued, one at a time, off the caller.
    private readonly Lock pendingWriteLock = new();
    private Task pendingWrite = Task.CompletedTask;

    /// <summary>
    /// Any stored value other than "0" means on; when nothing is stored, the default "1" also means
    /// on.
    /// </summary>
    private bool isOn = RegistryHelper.ReadFromProductSettingsRegistryPath(
        SettingName,
        On)?.ToString()
        != Off;

    /// <inheritdoc />
    public bool IsAvailable => Features.AiImageEditorDev.IsAvailable();

    /// <inheritdoc />
    public bool IsOn
    {
        get => IsAvailable && Volatile.Read(ref isOn);
        set
        {
            if (!IsAvailable)
            {
                return;
            }

            Volatile.Write(ref isOn, value);
            QueueWrite(value ? On : Off);
        }
    }

    private void QueueWrite(string value)
    {
        // The lock makes each read and replace of pendingWrite atomic, so writes chain in the
        // order they were set. ContinueWith with no options runs each write even if the one before
        // it failed.
        using (pendingWriteLock.EnterScope())
        {
            pendingWrite = pendingWrite.ContinueWith(
                _ => RegistryHelper.WriteToProductSettingsRegistryPath(SettingName, value),
                CancellationToken.None,
                TaskContinuationOptions.None,
                TaskScheduler.Default);
        }
    }
}
