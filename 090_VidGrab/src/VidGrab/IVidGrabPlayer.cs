using VidGrab;

namespace VidGrab
{
    /// <summary>
    /// Do not use except for upgrade purpose
    /// </summary>
    public interface IVidGrabPlayer
    {
        /// <summary>
        /// Do not use except for upgrade purpose
        /// </summary>
        /// <returns></returns>
        long GetASFIndexSeparatorInterval();

        /// <summary>
        /// upgrade procedure
        /// </summary>
        /// <param name="capturedFile"></param>
        /// <returns></returns>
        bool UpgradeAfterRecording(string capturedFile);

        /// <summary>
        /// Do not use except for upgrade purpose
        /// </summary>
        /// <returns></returns>
        int GetMinVideoWidth();

        /// <summary>
        /// Do not use except for upgrade purpose
        /// </summary>
        /// <returns></returns>
        int GetMinVideoHeight();

    }
}
