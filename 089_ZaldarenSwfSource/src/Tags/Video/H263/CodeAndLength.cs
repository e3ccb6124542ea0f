/*
 * Pairs a variable-length codeword's bit pattern with its length in bits.
 */
namespace Zaldaren.SwfSource.Tags.Video.H263
{
  internal struct CodeAndLength
  {
    public int Code;
    public int Length;

    public CodeAndLength(int code, int length)
    {
      Code   = code;
      Length = length;
    }
  }
}
