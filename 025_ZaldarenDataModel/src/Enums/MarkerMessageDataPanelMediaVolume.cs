/*
 * Volume levels; Medium is 0, so it is the default.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum MarkerMessageDataPanelMediaVolume
    {
        Medium,
        Low,
        High,
        Mute
    }
}
