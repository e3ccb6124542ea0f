/*
 * Holds one settable, process-wide factory for time layer context classes.
 */
namespace Zaldaren.Timeline.Model;

public static class Instances
{
    public static Interfaces.Model.ITimeLayerContextClassFactory ClassFactory { get; set; }
}
