namespace Zaldaren.Runtime.InteropServices;

public struct TOKEN_MANDATORY_LABEL
{
    public SID_AND_ATTRIBUTES Label;
}
