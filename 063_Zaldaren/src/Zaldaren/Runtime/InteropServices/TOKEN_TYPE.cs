namespace Zaldaren.Runtime.InteropServices;

public enum TOKEN_TYPE
{
    TokenPrimary = 1,
    TokenImpersonation = 2
}
