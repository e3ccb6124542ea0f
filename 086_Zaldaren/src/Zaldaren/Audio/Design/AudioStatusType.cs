/*
 * Names four status kinds: loading, saving, importing and checking.
 */
namespace Zaldaren.Audio.Design;

public enum AudioStatusType
{
    Loading,
    Saving,
    Importing,
    Checking,
}
