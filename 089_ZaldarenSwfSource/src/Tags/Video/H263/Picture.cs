/*
 * Holds one picture's coding parameters, size and YUV planes, and copies rectangles of pixels
 * between pictures. CopyRect walks the destination and source rectangles in step, copying luma per
 * pixel and chroma at half resolution in both directions.
 */
using System.Drawing;

namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// Picture class.
  /// </summary>
  public sealed class Picture
  {
    public PictureCodingType CodingType;
    public int Quant;
	  public int TemporalReference;
	  public int Width;
    public int Height;
    public int MB;
    public float QPMean;
    public int DQuant;
    public bool Deblocking = true; 
    public YuvData Data;

    /// <summary>
    /// Both pictures are indexed with this picture's Width as the row stride; dest sets how many
    /// pixels are visited, and source supplies only its top-left corner.
    /// </summary>
    public void CopyRect(Picture srcPict, Rectangle dest, Rectangle source)
    {
      int y=dest.Top, y2=source.Top;
      while (y < dest.Bottom)
      {
        int x=dest.Left, x2=source.Left;
        while (x < dest.Right)
        {
          // Only source coordinates are checked against srcPict's size, and out-of-range pixels
          // are skipped, leaving the destination unchanged there. Example: source.Left -2 skips
          // the first two columns.
          if ( (y2>=0) && (x2>=0) && (y2<srcPict.Height) && (x2<srcPict.Width))
          { 
            this.Data.Y[y*this.Width+x] = srcPict.Data.Y[y2*this.Width+x2];
            // Chroma indexes halve both coordinates, so each U and V sample is written once for
            // every destination pixel that shares it, up to four times.
            this.Data.U[(y>>1)*(this.Width>>1)+(x>>1)] =  srcPict.Data.U[(y2>>1)*(this.Width>>1)+(x2>>1)];
            this.Data.V[(y>>1)*(this.Width>>1)+(x>>1)] =  srcPict.Data.V[(y2>>1)*(this.Width>>1)+(x2>>1)];
          }
          x++;
          x2++;
        }
        y++;
        y2++;
      }        
    }
  }
}
