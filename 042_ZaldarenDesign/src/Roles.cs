namespace Zaldaren.Design;

/// <summary>
/// The role names a master slide carries (IHasRole.Role), as the project's default masters
/// are looked up by them.
/// </summary>
public static class Roles
{
    public const string Content = "Content";

    public const string Feedback = "Feedback";
}
