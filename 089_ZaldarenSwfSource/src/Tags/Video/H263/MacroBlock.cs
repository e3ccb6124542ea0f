/*
 * Stores one macroblock's luma plane and two half-size chroma planes, and clamps their samples to
 * 0..255.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Video.H263
{
  public sealed class MacroBlock
  {
    public int[,] Lum;
    public int[,] Cr;
	  public int[,] Cb;
    private int _mbSize;
    
	
    public MacroBlock(int mbSize)
    {
      this.Lum = new int[mbSize,mbSize];
      // Integer halving: an odd mbSize such as 15 gives 7 by 7 chroma planes.
      this.Cr  = new int[mbSize/2,mbSize/2];
      this.Cb  = new int[mbSize/2,mbSize/2];
      _mbSize = mbSize;
    }

    /// <summary>
    /// Clamps in place, so -7 becomes 0 and 300 becomes 255.
    /// </summary>
    public void Clip()
    {
      for (int i=0; i<_mbSize; i++)
      {
	      for (int j=0; j<_mbSize; j++ )
	        Lum[i,j] = Math.Min(255, Math.Max(0, Lum[i,j]));
      }
      for (int i=0; i<_mbSize/2; i++)
      {
	      for (int j=0; j<_mbSize/2; j++ )
	      {
	        Cr[i,j] = Math.Min(255, Math.Max(0, Cr[i,j]));
	        Cb[i,j] = Math.Min(255, Math.Max(0, Cb[i,j]));
	      }
      }
    }
  }
}
