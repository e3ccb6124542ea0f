/*
 * Names the editor's actions, from loading and clipboard edits to recording and volume change;
 * None is zero, the default value.
 */
namespace Zaldaren.Audio.Design
{
    public enum AudioAction
    {
        None,    
        Loading,
        Delete,
        Copy,
        Paste,
        Cut,
        Crop,
        Silence,
        Normalize,
        Import,
        MultiImport,
        MarkerMove,
        Clear,
        Recording,
        ChangeVolume
    }
}
