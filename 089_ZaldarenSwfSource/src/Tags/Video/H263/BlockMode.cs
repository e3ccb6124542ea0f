namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// The coding mode of a macroblock; the inter modes come first, below Intra.
  /// </summary>
  public enum BlockMode
  {
    Inter = 0,
    InterQ = 1,
    Inter4V = 2,
    Intra = 3,
    IntraQ = 4,
  }
}
