namespace Zaldaren.Model.Licensing;

/// <summary>
///   The product a licence check is made for.
/// </summary>
public interface ILicensee
{
    string LicensedName { get; }

    string Name { get; }

    string Description { get; }

    string Version { get; }
}
