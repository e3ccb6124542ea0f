namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// A macroblock motion vector in half pixels.
  /// </summary>
  public struct MotionVector
  {
    public int X;
    public int Y;
  }
}
