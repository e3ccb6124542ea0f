namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// Contains methods that perform quantization and inverse quantization.
  /// </summary>
  public sealed class Quantizer
  {
    public Quantizer()
    {
    }

    /// <summary>
    /// Performs quantization of DCT coefficients.
    /// </summary>
    /// <param name="coeff">DCT coefficients.</param>
    /// <param name="offCoef">Offset in DCT coefficients array.</param>
    /// <param name="qcoeff">Quantized DCT coefficients.</param>
    /// <param name="offQcoef">Offset in quantized DCT coefficients array.</param>
    /// <param name="QP">QP quantizer manipulation parameter.</param>
    /// <param name="Mode">Mode of the macroblock or block.</param>
    public void  Quantize(int[] coeff, int offCoef, int[] qcoeff, int offQcoef, int QP, BlockMode Mode)
    {
      int i;
	
      if ( QP == 0)
      {
      	for(i = 0; i < 64; i++)
      	    qcoeff[i + offQcoef] = coeff[i + offCoef];
      }
      else if( (Mode == BlockMode.Intra) || (Mode == BlockMode.IntraQ) )
      {
	      // The intra DC is divided by 8 and clamped to 1..254 whatever QP is; e.g. 1020 gives
	      // 127.
	      qcoeff[offQcoef] = System.Math.Max(1, System.Math.Min(254, coeff[offCoef] / 8));

	      for(i=1; i <64; i++)
	      {
          // Intra AC: |c| / (2*QP), sign restored. Example: c = -50, QP = 5 gives -5.
          int a = System.Math.Abs(coeff[i + offCoef]) / (QP << 1);
          qcoeff[i + offQcoef] = System.Math.Min(127,System.Math.Max(-127, ((coeff[i+offCoef]<0) ? -1 : 1) * a));        
	      }
      }
      else
      {
	      for(i = 0; i < 64; i++)
        {
          // Inter adds a dead zone of QP/2 first: c = 50, QP = 5 gives (50-2)/10 = 4. For |c| <
          // QP/2 the numerator goes negative but truncating division still yields 0.
          int a = ((System.Math.Abs(coeff[i + offCoef]) - (QP /2)) / (QP << 1));
          qcoeff[i + offQcoef] = System.Math.Min(127,System.Math.Max(-127, ((coeff[i + offCoef]<0) ? -1 : 1) * a));        
        }
      }
    }

    /// <summary>
    /// Performs inverse quantization of quantized coefficients.
    /// </summary>
    /// <param name="qcoeff">Quantized DCT coefficients.</param>
    /// <param name="qcoeffInd">Offset to quantized DCT coefficients array.</param>
    /// <param name="rcoeff">Reconstructed DCT coefficients.</param>
    /// <param name="rcoeffInd">Offset to reconstructed DCT coefficients array.</param>
    /// <param name="QP">QP quantizer manipulation parameter.</param>
    /// <param name="Mode">Mode of the block.</param>
    public void Dequantize (int[] qcoeff, int qcoeffInd, int[] rcoeff, int rcoeffInd, int QP, BlockMode Mode)
    {
      int i;

      if (QP!=0)
      {
      	for(i=0; i<64; i++)
      	{
	        if (qcoeff[i+qcoeffInd]!=0)
          {
            if (QP%2 == 1)
              rcoeff[i+rcoeffInd] = QP*((2*(System.Math.Abs(qcoeff[i+qcoeffInd])))+1);
            else
              rcoeff[i+rcoeffInd] = QP*((2*(System.Math.Abs(qcoeff[i+qcoeffInd])))+1)-1;
            rcoeff[i+rcoeffInd] = ((qcoeff[i+qcoeffInd] < 0) ? -1 : 1) * (rcoeff[i+rcoeffInd]);
         }
	        else
	          rcoeff[i+rcoeffInd] = 0;
	      }
	      // Intra DC overrides the AC rule and mirrors the divide by 8 in Quantize.
	      if( (Mode == BlockMode.Intra) || (Mode == BlockMode.IntraQ) )
	      {
	        rcoeff[0+rcoeffInd] = qcoeff[0+qcoeffInd] * 8;
	      }
      }
      else
      {
	      for(i=0; i<64; i++)
	        rcoeff[i+rcoeffInd] = qcoeff[i+qcoeffInd]; 
      }
    }
  }
}
