/*
 * Refreshes the six audio ribbon commands in turn, looking each one up by name. A lookup that
 * returns null is skipped by the null-conditional call, while a command of another type would make
 * the cast throw.
 */
namespace Zaldaren.Design.Commands.Ribbon;

internal static class UpdateAudioRibbonCommands
{
    public static void Update()
    {
        var audioRecordCommand = (RibbonAudioRecordCommand)Command.GetCommand("RibbonAudioRecord");
        audioRecordCommand?.Update();
        var audioPlayPauseCommand = (RibbonAudioPlayPauseCommand)Command.GetCommand("RibbonAudioPlayPause");
        audioPlayPauseCommand?.Update();
        var audioStopCommand = (RibbonAudioStopCommand)Command.GetCommand("RibbonAudioStop");
        audioStopCommand?.Update();
        var audioDeleteCommand = (RibbonAudioDeleteCommand)Command.GetCommand("RibbonAudioDelete");
        audioDeleteCommand?.Update();
        var audioBrowseCommand = (RibbonAudioBrowseCommand)Command.GetCommand("RibbonAudioBrowse");
        audioBrowseCommand?.Update();
        var audioProgressCommand = (RibbonAudioProgressCommand)Command.GetCommand("RibbonAudioProgress");
        audioProgressCommand?.Update();
    }
}
