#define CODE_ANALYSIS
using global::vc;
using global::System.Diagnostics.CodeAnalysis;
#pragma warning disable 109

internal unsafe partial class NativeFontHolder : System.IDisposable
{
      [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]private void ClearPointer()
      {
        MemoryPressure = 0L;
        ((NativeFontBase)this).resetPtr(0L);
      }
}
