/*
 * Native C runtime floating-point hooks. ResetFPU restores the default floating-point control
 * word, but only in 32-bit processes, where IntPtr.Size is 4.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zaldaren.Runtime.InteropServices
{
   [SuppressUnmanagedCodeSecurity()]
   public sealed class msvcr70
   {
	   //from float.h (copied directly)
		const int   _EM_INVALID =    0x00000010;    /* invalid */
		const int   _EM_DENORMAL =   0x00080000;    /* denormal - SSE only */
		const int   _EM_ZERODIVIDE = 0x00000008;    /* zero divide */
		const int   _EM_OVERFLOW =   0x00000004;    /* overflow */
		const int   _EM_UNDERFLOW =  0x00000002;    /* underflow */
		const int   _EM_INEXACT =    0x00000001;    /* inexact (precision) */
		const int _PC_53 = 0x00010000;   /* 53 bits */
		const int _RC_NEAR = 0x00000000; /* near */
		/// <summary>
		/// Round to nearest, 53-bit precision, and every listed exception masked, so floating-point
		/// faults produce special values instead of traps.
		/// </summary>
		const int  _CW_DEFAULT = ( _RC_NEAR + _PC_53 + _EM_INVALID + _EM_ZERODIVIDE + _EM_OVERFLOW + _EM_UNDERFLOW + _EM_INEXACT + _EM_DENORMAL);

		private msvcr70()
		{
		}

		[DllImport("msvcr70.dll", EntryPoint="_controlfp", CallingConvention=CallingConvention.Cdecl)]
		private static extern Int32 _controlfp(
			Int32 n,  
			Int32 mask);

      [DllImport("msvcr70.dll", 
		   EntryPoint="_fpreset", 
		   CallingConvention=CallingConvention.Cdecl )]
      private static extern Int32 _fpreset();

      public static void ResetFPU()
      {
         if(IntPtr.Size==4)
         {
			 // The mask 0xFFFFF lets _controlfp overwrite every control bit covered by the
			 // constants above.
			 _controlfp(_CW_DEFAULT, 0xFFFFF);
         }
      }
   }
}
