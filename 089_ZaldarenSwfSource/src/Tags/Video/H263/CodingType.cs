namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// How a macroblock was coded.
  /// </summary>
  public enum CodingType
  {
    Intra = 0,
    Inter = 1,
    NotCoded = 2,
  }
}
