using ElbeLia.Shared;
using static ElbeLia.Shared.SR;

namespace ElbeLia.Commands;

/// <summary>
/// The recordings popup's record entry: records the screen as the start recording command does.
/// </summary>
internal sealed class StartRecordingPopupCommand : StartRecordingCommand
{
    internal StartRecordingPopupCommand() => Image = GetSharedImage(SharedImages.Recording);
}
