/*
 * Kinds of authentication for rights management, with explicit fixed numeric values.
 */
namespace Zaldaren.Security.RightsManagement
{
    public enum AuthenticationType
    {
        Windows = 0,
        Passport = 1,
        WindowsPassport = 2,
        Internal = 3
    }
}
