namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// The picture type of an H.263 frame.
  /// </summary>
  public enum PictureCodingType
  {
    Intra = 0,
    Inter = 1,
    DisposableInter = 2,
  }
}
