namespace Zaldaren.Video.Encoder.Internal;

/// <summary>
/// One filter of the -vf chain. FilterChainBuilder links the items by labels: an item reads
/// chainInput and writes chainOutput, and its FilterChainToken names its output for the next item.
/// </summary>
public abstract class FilterChainItem
{
    public abstract string FilterChainToken { get; }

    public abstract string ToString(string chainInput, string chainOutput);
}
