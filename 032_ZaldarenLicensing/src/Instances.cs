using Zaldaren.Model.Licensing;

namespace Zaldaren.Licensing;

/// <summary>
///   Common <see cref="Instances" />.
/// </summary>
public static class Instances
{
    /// <summary>
    ///   The <see cref="ILicensor" />.<br />
    ///   <b>Interim use only; do not rely on this property in Zaldaren.360 Desktop Apps.</b>
    /// </summary>
    public static ILicensor? Licensor { get; internal set; }
}
