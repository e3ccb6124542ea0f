#define CODE_ANALYSIS
using global::vc;
using global::System.Diagnostics.CodeAnalysis;
#pragma warning disable 109

internal unsafe partial class NativeStreamHolder : System.IDisposable
{
      [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]private void ClearPointer()
      {
        MemoryPressure = 0L;
        ((NativeStreamBase)this).resetPtr(0L);
      }
}
