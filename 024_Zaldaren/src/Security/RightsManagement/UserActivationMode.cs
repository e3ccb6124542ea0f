/*
 * Declares two activation modes; Permanent is the default zero value.
 */
namespace Zaldaren.Security.RightsManagement;

public enum UserActivationMode
{
    Permanent,
    Temporary
}
