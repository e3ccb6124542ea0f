namespace Zaldaren.Design.Localization.Internal;

/// <summary>
/// The team's Super Admin.
/// </summary>
internal sealed class SuperAdmin
{
    /// <summary>
    /// No argument is checked. Null or empty values are kept as given, and every consumer must
    /// handle them.
    /// </summary>
    public SuperAdmin(string? displayName, string? emailAddress, byte[]? avatar)
    {
        DisplayName = displayName;
        EmailAddress = emailAddress;
        Avatar = avatar;
    }

    /// <summary>The Super Admin's name; may be null or empty.</summary>
    public string? DisplayName { get; }

    /// <summary>The Super Admin's email address; may be null or empty.</summary>
    public string? EmailAddress { get; }

    /// <summary>The Super Admin's avatar bytes; null when none.</summary>
    public byte[]? Avatar { get; }
}
