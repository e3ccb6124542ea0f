/*
 * Provides one shared TraceSource named "Flash", which starts with all tracing switched off.
 */
using System.Diagnostics;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.Diagnostics {

   internal static class TraceSources {
      internal static readonly TraceSource Flash = new TraceSource("Flash", SourceLevels.Off);
   }

}
