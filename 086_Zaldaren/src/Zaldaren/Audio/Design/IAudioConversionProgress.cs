/*
 * Declares a progress sink for conversions, with percentage updates, status messages, a done
 * signal, a hide-when-done flag, a settable maximum, and a step counter that can be read, reset
 * and advanced.
 */
using System;

namespace Zaldaren.Audio.Design
{
    public interface IAudioConversionProgress
    {
        void Progress(int percentagedone);
        void StatusMessage(string message);
        void ProgressDone();
        bool GetHideProgressWhenDone();
        void SetHideProgressWhenDone(bool value);
        void SetProgressMax(int value);
        int GetProgressMax();
        int GetStep();
        void ResetStep();
        void Step();
    }
}
