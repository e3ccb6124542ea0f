namespace Zaldaren.Runtime.InteropServices;

public struct TOKEN_USER
{
    public SID_AND_ATTRIBUTES User;
}
