/*
 * Progress event data with Current and Overall counts and a writable Cancel flag.
 */
using System;

namespace Zaldaren.Capture.Model
{
    public class ProgressorEventExEventArgs : EventArgs
    {
        public int Current;
        public int Overall;
        public bool Cancel;
    }
}
