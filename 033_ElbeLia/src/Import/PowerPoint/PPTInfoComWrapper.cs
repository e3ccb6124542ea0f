/*
 * Subclasses PPTInfoClass as a sealed type that declares an empty finalizer.
 */
using PowerPointExport;

namespace ElbeLia.Import.PowerPoint;

public sealed class PPTInfoComWrapper : PPTInfoClass {
  ~PPTInfoComWrapper() {
  }
}
