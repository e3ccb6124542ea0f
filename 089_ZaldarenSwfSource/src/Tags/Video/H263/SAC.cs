namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// Adaptive arithmetic encoder.
  /// </summary>
  public sealed class Sac
  {
    public Sac()
    {
    }

    private const long q1   = 16384;
    private const long q2   = 32768;
    private const long q3   = 49152;
    private const long top  = 65535;

    private long low  = 0;
    private long high = Sac.top;

    private long oppositeBits = 0;
    private long length = 0;
    private long zerorun = 0;


    public long Low
    {
      get
      {
        return low;
      }
    }

    public long High
    {
      get
      {
        return high;
      }
    }
    public long OppositeBits 
    {
      get
      {
        return oppositeBits;
      }
    }

    public long Length
    {
      get
      {
        return length;
      }
    }

    public long ZeroRun
    {
      get
      {
        return zerorun;
      }
    }

    #region Methods

    /// <summary>
    /// Encodes a symbol using adaptive arithmetic encoding.
    /// </summary>
    /// <param name="writer">Bit stream to write out to.</param>
    /// <param name="index">symbol index.</param>
    /// <param name="cumulFreq">symbol cumulative frequency.</param>
    /// <returns>Encoded symbol length in bits.</returns>
    public int ArithmeticEncode(BitStreamWriter writer, int index, int[] cumulFreq)
    {
      int returnBitsCount = 0;

      // ii. Check for end marker.
      if(index < 0)
      {     
        return -1;
      }

      // iii. Adapt interval to coded symbol.
      length = high - low + 1;
      // Narrows the interval to the symbol's share, e.g. length 65536 and a share of half the
      // total leave about 32768 values.
      high = low - 1 + (length * cumulFreq[index]) / cumulFreq[0];
      low  = low + (length * cumulFreq[index + 1]) / cumulFreq[0];

      // Output bits common to upper and lower bounds. Bits are handled in 
      // PSC layer to ensure correct optimizations. 
      while(true)
      {
        // E1 : Lower half, high less than 1/2, bit plus opposite bits.
        if(high < Sac.q2)
        {
          returnBitsCount += this.EncodeBitAndOpposite(writer, false);
        }
          // E2 : Upper half, low less or equal to 1/2, bit plus opposite bits.
        else if(low >= Sac.q2)
        {
          returnBitsCount += this.EncodeBitAndOpposite(writer, true);
          low	 -= Sac.q2;
          high -= Sac.q2;
        }
          // E3 : Middle half, opposite bits.
        else if(low >= Sac.q1 && high < Sac.q3)
        {
          // Straddling the midpoint leaves the next bit unknown; it is counted and emitted later
          // as the opposite of the next resolved bit.
          this.oppositeBits++;
          low	 -= Sac.q1;
          high -= Sac.q1;
        }
        else
          break;

        // E1,E2,E3 implimentation.
        low  *= 2;
        high = 2 * high + 1;			
      }
     
      // Return amount of bits written.
      return returnBitsCount;
    }

    /// <summary>
    /// Encodes bit and write out opposite bits in bit stream.
    /// </summary>
    /// <param name="writer">Bit stream to write to.</param>
    /// <param name="bit">Bit to be encoded.</param>
    public int EncodeBitAndOpposite(BitStreamWriter writer, bool bit)
    {
      int bitEncoded = 0;

      // Don't forget the first bit!
      bitEncoded = this.WriteBitInPscLayer(writer, bit);

      // Add opposite bits.
      while(this.oppositeBits > 0)
      {
        bitEncoded += this.WriteBitInPscLayer(writer, !bit);
        --this.oppositeBits;
      }

      return bitEncoded;
    }

    /// <summary>
    /// Encodes end of sequence bits.
    /// </summary>
    /// <param name="writer">Bit stream to write to.</param>
    public int Flush(BitStreamWriter writer)
    {
      int bitsEncoded = 0;

      // Flush out bits.
      this.oppositeBits++;

      if (low < Sac.q1)
        bitsEncoded += this.EncodeBitAndOpposite(writer, false);
      else
        bitsEncoded += this.EncodeBitAndOpposite(writer, true);
			
      // Reset interval.
      low						= 0;
      this.high			= Sac.top;
      this.zerorun	= 0;

      return bitsEncoded;
    }

    /// <summary>
    /// Writes a bit to the bit stream.
    /// </summary>
    /// <param name="writer">Bit stream to write to.</param>
    /// <param name="bit">Bit to be encoded.</param>
    public int WriteBitInPscLayer(BitStreamWriter writer, bool bit)
    {
      int bitsWritten = 0;
      // Check for consecutive false, stuff a bit if there are more than 13.
      if(this.zerorun > 13)
      {
        writer.Write(true);
        bitsWritten++;
        this.zerorun = 0;
      }

      // Write bit.
      writer.Write(bit);
      bitsWritten++;

      // Add to run length if bit is false, or clear the run.
      if(bit)
        this.zerorun = 0;
      else 
        this.zerorun++;

      return bitsWritten;
    }

    /// <summary>
    /// Finds the index of an element in a table.
    /// </summary>
    /// <param name="value">Element.</param>
    /// <param name="table">Table of elements.</param>
    /// <param name="max">Maximum number of entries.</param>
    /// <returns>Index of element.</returns>
    public int IndexFn(int value, int[] table, int max)
    {
      int i = 0;
      do
      {
        if(table[i++] == value)
          return (i - 1);
      } while(i <= max);

      return -1;
    }
    #endregion
  }
}
