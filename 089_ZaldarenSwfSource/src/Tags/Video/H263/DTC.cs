/*
 * Converts an 8x8 block of 64 row-major samples to 64 zigzag-ordered coefficients and back, each
 * direction running a row pass and then a column pass of butterflies. The forward direction
 * computes in float and truncates toward zero, while the inverse computes in double and rounds to
 * the nearest integer. Neither method clamps its output. The only state is the _zigzag table,
 * which neither method changes.
 */
namespace Zaldaren.SwfSource.Tags.Video.H263
{
  /// <summary>
  /// Computes the discrete cosine transform on an 8x8 block and its inverse.
  /// </summary>
  public sealed class Dtc
  {
    /// <summary>
    /// Entry [v, h] is the scan position of the coefficient with vertical frequency v and
    /// horizontal frequency h: [0,1] is 1, [1,0] is 2 and [2,0] is 3, so positions sweep the
    /// anti-diagonals from low to high frequency.
    /// </summary>
    private int[,] _zigzag = 
	{
	{ 0, 1, 5, 6,14,15,27,28},
	{ 2, 4, 7,13,16,26,29,42},
	{ 3, 8,12,17,25,30,41,43},
	{ 9,11,18,24,31,40,44,53},
	{10,19,23,32,39,45,52,54},
	{20,22,33,38,46,51,55,60},
	{21,34,37,47,50,56,59,61},
	{35,36,48,49,57,58,62,63} 
	};

    /// <summary>
    /// Example: a block whose 64 samples all equal 128 gives a first coefficient of about 1024,
    /// eight times the mean, and about 0 everywhere else.
    /// </summary>
    public void DiscreteCosineTransform(int[] block, int[] coeff, int coeffInd)
    {
      int i, j, k, ind, i2;
      float[] f          = new float[8];
      float[] f2         = new float[8];
      float[,] temp      = new float[8,8];
      // Scale factors shared with the inverse, so running the forward and then the inverse
      // transform reproduces the block up to rounding.
      float root2        = 0.7071068f;
      float c1           = 0.4903926f;
      float c3           = 0.4619398f;
      float c5           = 0.4157348f;
      float one_sqrt8    = 0.3535534f;
      float c11          = 0.2777851f;
      float c13          = 0.1913417f;
      float c15          = 0.0975452f;

      // Row pass: ind is the start of row j, and row j's results go to temp[j, frequency].
      for (j=0, ind = 0; j < 8; j++, ind += 8)
      {
	      for (i=0; i < 8; i++)
	        f[i] = block[ind+i];      

	      // Mirrored pairs: the sums in f2[0..3] feed the even outputs and the differences in
	      // f2[4..7] feed the odd ones.
	      for (i=0; i < 4; i++)
	      {
	        i2 = 7 - i;
	        f2[i] = f[i] + f[i2];
	        f2[i2] = f[i] - f[i2];
	      }

	      f[0] = f2[0] + f2[3];
	      f[1] = f2[1] + f2[2];
	      f[2] = f2[1] - f2[2];
	      f[3] = f2[0] - f2[3];
	      f[4] = f2[4];
	      f[5] = (f2[6]-f2[5])*root2;
	      f[6] = (f2[6]+f2[5])*root2;
	      f[7] = f2[7];
	
	      temp[j,0] =  (f[0] + f[1])*one_sqrt8;
	      temp[j,4] =  (f[0] - f[1])*one_sqrt8;
	      temp[j,2] =  f[2]*c13+f[3]*c3;
	      temp[j,6] =  f[3]*c13- f[2]*c3;

	      f2[4] = f[4] + f[5];
	      f2[7] = f[7] + f[6];
	      f2[5] = f[4] - f[5];
	      f2[6] = f[7] - f[6];

	      temp[j,1] =  f2[4]*c15 + f2[7]*c1;
	      temp[j,5] =  f2[5]*c5 + f2[6]*c11;
	      temp[j,7] =  f2[7]*c15 - f2[4]*c1;
	      temp[j,3] =  f2[6]*c5 - f2[5]*c11;
      }

      // Column pass: the whole column is read into f2 before any write, which lets the results
      // overwrite that same column of temp.
      for (j=0; j < 8; j++)
      {
	      for (i=0; i < 4; i++)
	      {
	        i2 = 7 - i;
	        f2[i] = temp[i,j] + temp[i2,j];
	        f2[i2] = temp[i,j] - temp[i2,j];
	      }

	      f[0] = f2[0] + f2[3];
	      f[1] = f2[1] + f2[2];
	      f[2] = f2[1] - f2[2];
	      f[3] = f2[0] - f2[3];
	      f[4] = f2[4];
	      f[5] = (f2[6]-f2[5])*root2;
	      f[6] = (f2[6]+f2[5])*root2;
	      f[7] = f2[7];

	      temp[0,j] = (f[0] + f[1])*one_sqrt8;
	      temp[4,j] = (f[0] - f[1])*one_sqrt8;
	      temp[2,j] = f[2]*c13 + f[3]*c3;
	      temp[6,j] = f[3]*c13 - f[2]*c3;

	      f2[4] = f[4] + f[5];
	      f2[7] = f[7] + f[6];
	      f2[5] = f[4] - f[5];
	      f2[6] = f[7] - f[6];

	      temp[1,j] =  f2[4]*c15 + f2[7]*c1;
	      temp[5,j] =  f2[5]*c5 + f2[6]*c11;
	      temp[7,j] =  f2[7]*c15 - f2[4]*c1;
	      temp[3,j] = f2[6]*c5 - f2[5]*c11;
      }

      // The cast truncates toward zero, so 7.9 becomes 7 and -7.9 becomes -7.
      for (j=0; j < 8; j++)
        for (i=0; i < 8; i++)
	        coeff[coeffInd+_zigzag[j,i]] = (int)temp[j,i];
    }

    /// <summary>
    /// coeff is read in zigzag order starting at coefInd; block receives 64 row-major values
    /// starting at index 0.
    /// </summary>
    public void InverseDiscreteCosineTransform(int[] coeff, int coefInd, int[] block)
    {
      int i, j, i2;
      double[] f      = new double[8];
      double[] f2     = new double[8];
      double[,] temp  = new double[8,8];
      double root2 = 0.7071068;
      double c1   = 0.4903926;
      double c3   = 0.4619398;
      double c5   = 0.4157348;
      double one_sqrt8 = 0.3535534;
      double c11  = 0.2777851;
      double c13  = 0.1913417;
      double c15  = 0.0975452;
      double t1, t2, t3, t4;

      for (j=0; j < 8; j++)
      {
	      for (i=0; i < 8; i++)
	        f[i] = coeff[coefInd+_zigzag[j,i]];
	

	      // Order matters because f is reused: t1 to t4 read the odd inputs, and f2[0..3] read
	      // f[0], f[2], f[4] and f[6], all before f[4] and f[7] are overwritten.
	      t1    = f[1]*c15 - f[7]*c1;
	      t2    = f[7]*c15 + f[1]*c1;
	      t3    = f[5]*c5 - f[3]*c11;
	      t4    = f[3]*c5 + f[5]*c11;

	      f2[0] =   (f[0] + f[4])*one_sqrt8;
	      f2[1] =   (f[0] - f[4])*one_sqrt8;
	      f2[2] =   f[2]*c13 - f[6]*c3;
	      f2[3] =   f[6]*c13 + f[2]*c3;
	      f[4]  =   t1+t3;
	      f2[5] =   t1-t3;
	      f2[6] =   t2-t4;
	      f[7]  =   t2+t4;
	      f[5]  =    (f2[6]-f2[5])*root2;
	      f[6]  =   (f2[6]+f2[5])*root2;
	      f[0]  =   f2[0] + f2[3];
	      f[1]  =   f2[1] + f2[2];
	      f[2]  =   f2[1] - f2[2];
	      f[3]  =   f2[0] - f2[3];
	      // Final butterfly: f[i] plus and minus f[7 - i] give outputs i and 7 - i.
	      for (i=0; i < 4; i++)
	      {
	        i2 = 7 - i;
	        temp[j,i]  =  f[i]+f[i2];
	        temp[j,i2] =  f[i]-f[i2];
	      }
      }

      for (j=0; j < 8; j++)
      {
	      for (i=0; i < 8; i++)
	        f[i]  = temp[i,j];

	      t1    = f[1]*c15 - f[7]*c1;
	      t2    = f[7]*c15 + f[1]*c1;
	      t3    = f[5]*c5 - f[3]*c11;
	      t4    = f[3]*c5 + f[5]*c11;

	      f2[0] =   (f[0] + f[4])*one_sqrt8;
	      f2[1] =   (f[0] - f[4])*one_sqrt8;
	      f2[2] =   f[2]*c13 - f[6]*c3;
	      f2[3] =   f[6]*c13 + f[2]*c3;
	      f[4]  =   t1+t3;
	      f2[5] =   t1-t3;
	      f2[6] =   t2-t4;
	      f[7]  =   t2+t4;
	      f[5]  =   (f2[6]-f2[5])*root2;
	      f[6]  =   (f2[6]+f2[5])*root2;

      	f[0] = f2[0] + f2[3];
      	f[1] = f2[1] + f2[2];
      	f[2] = f2[1] - f2[2];
      	f[3] = f2[0] - f2[3];
      	for (i=0; i < 4; i++)
      	{
      	  i2   = 7 - i;
      	  temp[i,j]  = f[i]+f[i2];
      	  temp[i2,j] = f[i]-f[i2];
      	}
      }

      for (j=0; j < 8; j++)
      {
	      for (i=0; i < 8; i++)
        {
          var tempValue = temp[j,i];
          // Rounds half away from zero: 2.5 gives 3, -2.5 gives -3 and -0.4 gives 0.
          block[j*8+i]  = tempValue < 0 ? (int)(tempValue - 0.5) : (int)(tempValue + 0.5);
        }
      }
    }
  }
}
