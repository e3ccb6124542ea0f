using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// The model's global accessors, filled by its module once the container is built; each stays null
/// when the container holds no such service.
/// </summary>
public static class Instances
{
    public static ILegacyAnalytics Analytics { get; internal set; }

    public static IErrorReporter ErrorReporter { get; internal set; }
}
