namespace Zaldaren.Design.TinCan;

/// <summary>
/// An xAPI version, written as the X-Experience-API-Version header.
/// </summary>
internal sealed class TCAPIVersion
{
    public static readonly TCAPIVersion V103 = new("1.0.3");
    public static readonly TCAPIVersion V100 = new("1.0.0");

    private readonly string text;

    private TCAPIVersion(string text)
    {
        this.text = text;
    }

    public static TCAPIVersion Latest() => V103;

    public override string ToString() => text;
}
