using static Zaldaren.Replay.Platform.Ffmpeg;

/// <summary>
///     Owns a <c>CCritSec</c> and destroys it when reset.
/// </summary>
internal class AutoCritSec : CritSecHandle {
    public unsafe AutoCritSec(CCritSec* p) : base(p) {
    }

    public unsafe void resetPtr(CCritSec* p) {
        CCritSec* old = Section;
        if (old != null) {
            // The section is destroyed before its memory is deleted, so nothing runs on freed
            // memory.
            DestroyCritSec(old);
            delete(old);
        }
        Section = p;
    }
}
