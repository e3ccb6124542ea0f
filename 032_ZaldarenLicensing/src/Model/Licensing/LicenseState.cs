namespace Zaldaren.Model.Licensing;

/// <summary>
///   The licence state a licensor reports for the product.
/// </summary>
public enum LicenseState
{
    Trial,
    Activated,
    Licensed,
}
