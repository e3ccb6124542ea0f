using System;
using System.Linq;
using System.Windows.Forms.Integration;
using System.Threading;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// ElementHost that skips disposal on non-STA threads, where disposing the hosted WPF element
    /// would throw.
    /// </summary>
    public class ElementHostEx : ElementHost
    {
        protected override void Dispose(bool disposing)
        {
            //Dispose must always be called from the thread that the ElementHost/UI Element was created on.
            //Only call Dispose if we are on the correct, STA, thread.
            //If the UI element host is being disposed from the Finalizer (GC) thread, then it will throw and exception if we try to dispose it
            if(disposing && Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                // The host is left undisposed here; cleanup then falls to the STA thread or to
                // process exit.
                return;
            }

            base.Dispose(disposing);
        }
    }
}
