/*
 * Maps H.263 syntax values to variable-length codewords by table lookup: motion vector components,
 * the combined macroblock-type and chroma-pattern field for intra and inter pictures, the
 * coded-block pattern, and run/level/last events of DCT coefficients. Each Get method returns the
 * codeword right-aligned in code and its bit count in len, and leaves writing the bits to the
 * caller. The tables are static and never modified, and there is no instance state, so the methods
 * can be called in any order. A length of 0, whether stored in a table slot or left by GetCoeff's
 * fallback, means no codeword exists for that input.
 */
namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// Contains methods to encode and decode motion vector data, CBPCMODE, and 
  /// CBPY.
  /// </summary>
  public sealed class Vlc
  {
    public Vlc()
    {
    }

    #region Private Static Members

    /// <summary>
    /// Indexed by the magnitude of a motion vector component, 0 through 32 (33 entries); the listed
    /// patterns exclude the sign bit that GetMvCode appends to nonzero values.
    /// </summary>
    private static CodeAndLength[] _motionVectorLookup =
    {
      new CodeAndLength(0x01, 1),	// "1"
      new CodeAndLength(0x01, 2),	// "01"
      new CodeAndLength(0x01, 3),	// "001"
      new CodeAndLength(0x01,  4),// "0001"
      new CodeAndLength(0x03, 6),	// "0000 11"
      new CodeAndLength(0x05, 7),	// "0000 101"
      new CodeAndLength(0x04, 7),	// "0000 100"
      new CodeAndLength(0x03, 7),	// "0000 011"
      new CodeAndLength(0x0b, 9),	// "0000 0101 1"
      new CodeAndLength(0x0a, 9),	// "0000 0101 0"
      new CodeAndLength(0x09, 9),	// "0000 0100 1"
      new CodeAndLength(0x11, 10), // "0000 0100 01"
      new CodeAndLength(0x10, 10), // "0000 0100 00"
      new CodeAndLength(0x0f, 10), // "0000 0011 11"
      new CodeAndLength(0x0e, 10), // "0000 0011 10"
      new CodeAndLength(0x0d, 10), // "0000 0011 01"
      new CodeAndLength(0x0c, 10), // "0000 0011 00"
      new CodeAndLength(0x0b, 10), // "0000 0010 11"
      new CodeAndLength(0x0a, 10), // "0000 0010 10"
      new CodeAndLength(0x09, 10), // "0000 0010 01"
      new CodeAndLength(0x08, 10), // "0000 0010 00"
      new CodeAndLength(0x07, 10), // "0000 0001 11"
      new CodeAndLength(0x06, 10), // "0000 0001 10"
      new CodeAndLength(0x05, 10), // "0000 0001 01"
      new CodeAndLength(0x04, 10), // "0000 0001 00"
      new CodeAndLength(0x07, 11), // "0000 0000 111"
      new CodeAndLength(0x06, 11), // "0000 0000 110"
      new CodeAndLength(0x05, 11), // "0000 0000 101"
      new CodeAndLength(0x04, 11), // "0000 0000 100"
      new CodeAndLength(0x03, 11), // "0000 0000 011"
      new CodeAndLength(0x02, 11), // "0000 0000 010"
      new CodeAndLength(0x03, 12), // "0000 0000 0011"
      new CodeAndLength(0x02, 12), // "0000 0000 0010"
    };

    /// <summary>
    /// Index is (mode bits 1-2) | (cbpc &lt;&lt; 2); slots with length 0 have no code.
    /// </summary>
    private static CodeAndLength[] _cbpcModeIntraLookup =
    {
      // 0     1     2     3
      new CodeAndLength(0x01, 9), new CodeAndLength(0x01, 1), new CodeAndLength(0x01, 4), new CodeAndLength(0, 0),
      new CodeAndLength(0,    0), new CodeAndLength(0x01, 3), new CodeAndLength(0x01, 6), new CodeAndLength(0, 0),
      new CodeAndLength(0,    0), new CodeAndLength(0x02, 3), new CodeAndLength(0x02, 6), new CodeAndLength(0, 0),
      new CodeAndLength(0,    0), new CodeAndLength(0x03, 3), new CodeAndLength(0x03, 6)   
    };

    /// <summary>
    /// 29 entries in rows of eight. The index is (mode &amp; 7) | ((cbpc &amp; 3) &lt;&lt; 3), so
    /// each cbpc value starts a new row. Slots with length 0 have no codeword, and the cbpc 3 row
    /// has only five slots.
    /// </summary>
    private static CodeAndLength[] _cbpcModeInterLookup =
    {
      // modb = 0                              modb =1
      // mb type = 3, mb type = 4,  mb type = 5, invalid
      // = Intra mb    = InterQ      = Inter+Q
      // mb type = 0,  mb type = 1,  mb type = 2, mb type = 3, 
      // = Inter         = Intra       = Intra+Q
 
      new CodeAndLength(0x01, 1),new CodeAndLength(0x03, 3),new CodeAndLength(0x02, 3),new CodeAndLength(0x03, 5),new CodeAndLength(0x04, 6),new CodeAndLength(0x01, 9),   new CodeAndLength(0,0),new CodeAndLength(0,0),
      new CodeAndLength(0x03, 4),new CodeAndLength(0x07, 7),new CodeAndLength(0x05, 7),new CodeAndLength(0x04, 8),new CodeAndLength(0x04, 9),new CodeAndLength(0,0),    new CodeAndLength(0,0), new CodeAndLength(0,0),

      new CodeAndLength(0x02, 4),new CodeAndLength(0x06, 7),new CodeAndLength(0x04, 7),new CodeAndLength(0x03 ,8),new CodeAndLength(0x03, 9),new CodeAndLength(0,0),    new CodeAndLength(0,0), new CodeAndLength(0,0),
      new CodeAndLength(0x05, 6),new CodeAndLength(0x05, 9),new CodeAndLength(0x05, 8),new CodeAndLength(0x03, 7),new CodeAndLength(0x02 ,9)
    };

    /// <summary>
    /// 16 entries indexed by a four-bit pattern; GetCbpcy derives that index from cbp and inverts
    /// it for some modes.
    /// </summary>
    private static CodeAndLength[] _cbpyLookup =
    {
      // 0     1     2      3     4     5     6     7     8     9     a     b     c     d     e     f
      new CodeAndLength(0x03, 4), new CodeAndLength(0x05, 5), new CodeAndLength(0x04, 5), new CodeAndLength(0x09, 4),
      new CodeAndLength(0x03, 5), new CodeAndLength(0x07, 4), new CodeAndLength(0x02, 6), new CodeAndLength(0x0b, 4),
		  new CodeAndLength(0x02, 5),	new CodeAndLength(0x03, 6), new CodeAndLength(0x05, 4), new CodeAndLength(0x0a, 4),
		  new CodeAndLength(0x04, 4), new CodeAndLength(0x08, 4), new CodeAndLength(0x06, 4), new CodeAndLength(0x03, 2),
    };

    #region DCT Coefficients

    /// <summary>
    /// Codes for last = 0 with run 0 or 1, indexed [run, level - 1] for levels 1 through 12; (0, 0)
    /// marks a missing code.
    /// </summary>
    private static CodeAndLength[ , ] _dtcCoeffLookup0 =
    { 
      /* last = 0,   run = 0 */
      { 
		    new CodeAndLength(0x2, 2),
		    new CodeAndLength(0xf, 4),
		    new CodeAndLength(0x15, 6),
		    new CodeAndLength(0x17, 7),
		    new CodeAndLength(0x1f, 8),
		    new CodeAndLength(0x25, 9),
		    new CodeAndLength(0x24, 9),
		    new CodeAndLength(0x21, 10),
		    new CodeAndLength(0x20, 10),
		    new CodeAndLength(0x07, 11),
		    new CodeAndLength(0x06, 11),
		    new CodeAndLength(0x20, 11)
		  },
		
      /* last = 0,   run = 1 */
      { 
		    new CodeAndLength(0x06, 3),
		    new CodeAndLength(0x14, 6),
		    new CodeAndLength(0x1e, 8),
		    new CodeAndLength(0x0f, 10),
		    new CodeAndLength(0x21, 11),
		    new CodeAndLength(0x50, 12),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
		  }
    };

    /// <summary>
    /// Codes for last = 0 with runs 2 through 26, indexed [run - 2, level - 1] for levels 1 through
    /// 4; rows end in (0, 0) where a level has no code.
    /// </summary>
    private static CodeAndLength[ , ] _dtcCoeffLookup1 =
    {
      /* last = 0,   run = 2 */
      { 
		    new CodeAndLength(0x0e, 4),
		    new CodeAndLength(0x1d, 8),
		    new CodeAndLength(0x0e, 10),
		    new CodeAndLength(0x51, 12)
      },

      /* last = 0,   run = 3 */
      { 
		    new CodeAndLength(0x0d, 5),
		    new CodeAndLength(0x23, 9),
		    new CodeAndLength(0x0d, 10),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 4 */
      { 
		    new CodeAndLength(0x0c, 5),
		    new CodeAndLength(0x22, 9),
		    new CodeAndLength(0x52, 12),
		    new CodeAndLength(0, 0)
      },
	
      /* last = 0,   run = 5 */
      { 
		    new CodeAndLength(0x0b, 5),
		    new CodeAndLength(0x0c, 10),
		    new CodeAndLength(0x53, 12),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 6 */
      { 
		    new CodeAndLength(0x13, 6),
		    new CodeAndLength(0x0b, 10),
		    new CodeAndLength(0x54, 12),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 7 */
      { 
		    new CodeAndLength(0x12, 6),
		    new CodeAndLength(0x0a, 10),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 8 */
      { 
		    new CodeAndLength(0x11, 6),
		    new CodeAndLength(0x09, 10),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 9 */
      { 
		    new CodeAndLength(0x10, 6),
		    new CodeAndLength(0x08, 10),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 10 */
      { 
		    new CodeAndLength(0x16, 7),
		    new CodeAndLength(0x55, 12),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 11 */
      { 
		    new CodeAndLength(0x15, 7),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 12 */
      { 
		    new CodeAndLength(0x14, 7),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 13 */
      { 
		    new CodeAndLength(0x1c, 8),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 14 */
      { 
		    new CodeAndLength(0x1b, 8),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 15 */
      { 
		    new CodeAndLength(0x21, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 16 */
      { 
		    new CodeAndLength(0x20, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 17 */
      { 
		    new CodeAndLength(0x1f, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 18 */
      { 
		    new CodeAndLength(0x1e, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 19 */
      { 
		    new CodeAndLength(0x1d, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 20 */
      { 
		    new CodeAndLength(0x1c, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 21 */
      { 
		    new CodeAndLength(0x1b, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 22 */
      { 
		    new CodeAndLength(0x1a, 9),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 23 */
      { 
		    new CodeAndLength(0x22, 11),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 24 */
      { 
		    new CodeAndLength(0x23, 11),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
      },

      /* last = 0,   run = 25 */
      { 
		    new CodeAndLength(0x56, 12),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      },

      /* last = 0,   run = 26 */
      { 
		    new CodeAndLength(0x57, 12),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0),
		    new CodeAndLength(0, 0)
      }

    };

    /// <summary>
    /// Codes for last = 1 with run 0 or 1, indexed [run, level - 1] for levels 1 through 3.
    /// </summary>
    private static CodeAndLength[ , ] _dtcCoeffLookup2 =
    {
      /* last = 1,   run = 0 */
      { 
		    new CodeAndLength(0x7, 4),
		    new CodeAndLength(0x19, 9),
		    new CodeAndLength(0x05, 11),
		  },
	
      /* last = 1,   run = 1 */
      { 
		    new CodeAndLength(0x0f, 6),
		    new CodeAndLength(0x04, 11),
		    new CodeAndLength(0, 0),
		  }
    };

    /// <summary>
    /// Codes for last = 1 and level 1 with runs 2 through 41, indexed by run - 2; the run 41 slot
    /// is (0, 0), so that run yields length 0.
    /// </summary>
    private static CodeAndLength[] _dtcCoeffLookup3 =
    {
      /* last = 1,   run = 2 */
      new CodeAndLength(0x0e, 6),
      /* last = 1,   run = 3 */
      new CodeAndLength(0x0d, 6),
      /* last = 1,   run = 4 */
      new CodeAndLength(0x0c, 6),
      /* last = 1,   run = 5 */
      new CodeAndLength(0x13, 7),
      /* last = 1,   run = 6 */
      new CodeAndLength(0x12, 7),
      /* last = 1,   run = 7 */
      new CodeAndLength(0x11, 7),
      /* last = 1,   run = 8 */
      new CodeAndLength(0x10, 7),
      /* last = 1,   run = 9 */
      new CodeAndLength(0x1a, 8),
      /* last = 1,   run = 10 */
      new CodeAndLength(0x19, 8),
      /* last = 1,   run = 11 */
      new CodeAndLength(0x18, 8),
      /* last = 1,   run = 12 */
      new CodeAndLength(0x17, 8),
      /* last = 1,   run = 13 */
      new CodeAndLength(0x16, 8),
      /* last = 1,   run = 14 */
      new CodeAndLength(0x15, 8),
      /* last = 1,   run = 15 */
      new CodeAndLength(0x14, 8),
      /* last = 1,   run = 16 */
      new CodeAndLength(0x13, 8),
      /* last = 1,   run = 17 */
      new CodeAndLength(0x18, 9),
      /* last = 1,   run = 18 */
      new CodeAndLength(0x17, 9),
      /* last = 1,   run = 19 */
      new CodeAndLength(0x16, 9),
      /* last = 1,   run = 20 */
      new CodeAndLength(0x15, 9),
      /* last = 1,   run = 21 */
      new CodeAndLength(0x14, 9),
      /* last = 1,   run = 22 */
      new CodeAndLength(0x13, 9),
      /* last = 1,   run = 23 */
      new CodeAndLength(0x12, 9),
      /* last = 1,   run = 24 */
      new CodeAndLength(0x11, 9),
      /* last = 1,   run = 25 */
      new CodeAndLength(0x07, 10),
      /* last = 1,   run = 26 */
      new CodeAndLength(0x06, 10),
      /* last = 1,   run = 27 */
      new CodeAndLength(0x05, 10),
      /* last = 1,   run = 28 */
      new CodeAndLength(0x04, 10),
      /* last = 1,   run = 29 */
      new CodeAndLength(0x24, 11),
      /* last = 1,   run = 30 */
      new CodeAndLength(0x25, 11),
      /* last = 1,   run = 31 */
      new CodeAndLength(0x26, 11),
      /* last = 1,   run = 32 */
      new CodeAndLength(0x27, 11),
      /* last = 1,   run = 33 */
      new CodeAndLength(0x58, 12),
      /* last = 1,   run = 34 */
      new CodeAndLength(0x59, 12),
      /* last = 1,   run = 35 */
      new CodeAndLength(0x5a, 12),
      /* last = 1,   run = 36 */
      new CodeAndLength(0x5b, 12),
      /* last = 1,   run = 37 */
      new CodeAndLength(0x5c, 12),
      /* last = 1,   run = 38 */
      new CodeAndLength(0x5d, 12),
      /* last = 1,   run = 39 */
      new CodeAndLength(0x5e, 12),
      /* last = 1,   run = 40 */
      new CodeAndLength(0x5f, 12),
      /* last = 1,   run = 41 */
      new CodeAndLength(0, 0)
    };

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// mvint is read as a six-bit value: 0 to 31 stand for themselves, and 32 to 63 stand for 64 -
    /// mvint with a sign bit of 1. Example: mvint 61 gives index 3 and entry (0x01, 4), so code is
    /// (1 &lt;&lt; 1) | 1 = 3 and len is 5; mvint 3 gives code 2 and len 5. A value below 0 or
    /// above 64 indexes outside the 33-entry table and throws.
    /// </summary>
    public void GetMvCode(int mvint, out int code, out int len)
    {
      int sign = 0;
      int index = mvint;
	
      if (mvint >= 32)
      {
      	index = -mvint+64;
      	sign = 1;
      }

      code = _motionVectorLookup[index].Code;
      // Zero carries no sign bit, so its one-bit code 1 is returned unchanged; every other
      // magnitude gains a trailing sign bit and one extra bit of length.
      if (mvint!=0)
      {
      	len  = _motionVectorLookup[index].Length+1;
      	code = (code<<1) | sign;
      }
      else
      {
	      len = _motionVectorLookup[index].Length;
      }	
    }

    public void GetCbpcModeIntra(int cbpc, BlockMode mode, out int code, out int len)
    {
      // Only bits 1 and 2 of mode and the low two bits of cbpc are used.
      int lutIdx = (((int)mode >> 1) & 0x03) | ((cbpc&0x03)<<2);
      // The table has 15 entries, so lutIdx 15 (mode bits 3 with cbpc 3) lies past its end, and
      // slots 3, 4, 7, 8, 11 and 12 hold length 0. Example: (int)mode 2 and cbpc 2 give 1 | 8 = 9,
      // which is code 0x02 in 3 bits.
      code = _cbpcModeIntraLookup[lutIdx].Code;
      len  = _cbpcModeIntraLookup[lutIdx].Length;
    }

    public void GetCbpcModeInter(int cbpc, BlockMode mode, out int code, out int len)	
    {
      // Example: (int)mode 1 and cbpc 2 give 1 | 16 = 17, the second slot of the third row, which
      // is code 0x06 in 7 bits. An index of 29 or more (cbpc 3 with mode & 7 from 5 to 7) lies
      // past the 29-entry table.
      int lutIdx = ((int)mode&0x07) | ((cbpc&0x03)<<3);
      code = _cbpcModeInterLookup[lutIdx].Code;
      len  = _cbpcModeInterLookup[lutIdx].Length;
    }

    /// <summary>
    /// Gets codeword and length from _cbpyLookup
    /// </summary>
    /// <param name="cbp">CBP value</param>
    /// <param name="mode">Mode of macroblock</param>
    /// <param name="code">Returned code</param>
    /// <param name="len">Length of code</param>
    public void GetCbpcy(int cbp, BlockMode mode, out int code, out int len)
    {
      // Dropping the two low bits leaves bits 2 to 5 of cbp as an index from 0 to 15; a cbp of 64
      // or more, or a negative one, indexes outside the 16 entries.
      int lutIdx = cbp>>2;
		
      // For (int)mode below 3 the four bits are inverted before lookup. Example: cbp 44 gives 11,
      // which becomes 4 for a mode below 3 (code 0x03 in 5 bits); otherwise it stays 11 (code 0x0a
      // in 4 bits).
      if ((int)mode < 3)	
      	lutIdx ^= 0x0f;

      code = _cbpyLookup[lutIdx].Code;
      len  = _cbpyLookup[lutIdx].Length;
    }

    /// <summary>
    /// level is a positive magnitude starting at 1, because each table is indexed by level - 1, so
    /// a level of 0 or below throws whenever it reaches a lookup. Any run, level or last not
    /// covered by the four tables leaves code and len at 0, for example last 0, run 5, level 6.
    /// </summary>
    public void GetCoeff(int run, int level, int last, out int code, out int len)
    {
      code = 0;
      len  = 0;
      // Only last values 0 and 1 are looked up; any other value falls through with len 0.
      if (last==0)
      {
      	/* Get code from long table 0 */	
      	if ((run < 2) && (level < 13))
      	{
      	  // Example: run 1 with level 7 lands on a (0, 0) slot, so len is 0 even though this
      	  // branch is taken.
      	  code = _dtcCoeffLookup0[run, level-1].Code;
      	  len  = _dtcCoeffLookup0[run, level-1].Length;
      	}
      	/* Get code from long table 1 */
      	else if ((run >1) && (run < 27) && (level < 5))
      	{
      	  // Example: run 3 with level 2 reads [1, 1], which is code 0x23 in 9 bits.
      	  code = _dtcCoeffLookup1[run-2, level-1].Code;
      	  len  = _dtcCoeffLookup1[run-2, level-1].Length;
      	}
      }
      else if (last == 1)
      {
      	/* Get code from long table 2 */
      	if((run < 2) && (level < 4))
      	{
      	  // Example: run 1 with level 3 reads the (0, 0) slot, giving len 0.
      	  code = _dtcCoeffLookup2[run, level-1].Code;
      	  len  = _dtcCoeffLookup2[run, level-1].Length;
      	}
      	/* Get code from long table 3 */
      	else if ((run > 1) && (run < 42) && (level == 1))
      	{
      	  // Example: run 5 reads slot 3, which is code 0x13 in 7 bits; run 41 reads the final (0,
      	  // 0) slot.
      	  code = _dtcCoeffLookup3[run-2].Code;
      	  len  = _dtcCoeffLookup3[run-2].Length;
      	}
      }
    }
    #endregion
	}
}
