using System;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// A Guid holding value in its first four bytes, the rest zero; GuidToInt reads it back.
    /// </summary>
    public static Guid IntToGuid(int value) => new Guid(value, 0, 0, new byte[8]);

    public static int GuidToInt(Guid value) => BitConverter.ToInt32(value.ToByteArray(), 0);

    /// <summary>
    /// A new unique key, as GetUniqueKey gives for a new Guid.
    /// </summary>
    public static string GetUniqueKey() => Guid.NewGuid().GetUniqueKey();
}
