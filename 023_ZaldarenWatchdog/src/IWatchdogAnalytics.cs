/*
 * Declares the reporting contract for watchdog incidents, each tied to a snapshot and an incident
 * signature.
 */
using Zaldaren.Watchdog.Inspection;

namespace Zaldaren.Watchdog
{
  internal interface IWatchdogAnalytics
  {
    void TrackHang(
      WatchdogSnapshot snapshot,
      string incidentSignature,
      HangSampleSet samples);

    /// <summary>
    /// Crash reports also carry the inspection result and the process exit code.
    /// </summary>
    void TrackCrash(
      WatchdogSnapshot snapshot,
      string incidentSignature,
      InspectionResult inspection,
      int exitCode,
      bool werDumpPresent);
  }
}
