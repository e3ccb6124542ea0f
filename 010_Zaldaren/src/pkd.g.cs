#define CODE_ANALYSIS
using global::vc;
using global::System.Diagnostics.CodeAnalysis;
#pragma warning disable 109

internal unsafe partial class NativeImageHolder : System.IDisposable
{
      [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]private void ClearPointer()
      {
        MemoryPressure = 0L;
        ((NativeImageBase)this).resetPtr(0L);
      }
}
