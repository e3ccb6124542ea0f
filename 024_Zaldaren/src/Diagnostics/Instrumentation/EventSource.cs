/*
 * Adds typed WriteEvent overloads for mixes of ints, longs, floats and strings. Each one fills a
 * stack-allocated EventData array and passes it to WriteEventCore. Strings are pinned with fixed
 * so their characters stay in place while WriteEventCore reads them. The array entries must follow
 * the parameter order of the event method that calls the overload.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public abstract class EventSource : System.Diagnostics.Tracing.EventSource
    {
        protected unsafe void WriteEvent(int eventId, int arg1, string arg2, string arg3, float arg4, float arg5)
        {
            fixed (char*
                arg2Ptr = arg2,
                arg3Ptr = arg3)
            {
                EventData* EventData = stackalloc EventData[5];
                EventData[0].DataPointer = (System.IntPtr)(&arg1);
                // Sizes follow the primitive widths: 4 bytes for int and float, 8 for long and
                // ulong.
                EventData[0].Size = 4;
                EventData[1].DataPointer = (System.IntPtr)arg2Ptr;
                // Strings are sent as UTF-16 including the terminator, so "abc" takes (3 + 1) * 2
                // = 8 bytes; a null string gets size 0.
                EventData[1].Size = GetNullTerminatedLength(arg2) * 2;
                EventData[2].DataPointer = (System.IntPtr)arg3Ptr;
                EventData[2].Size = GetNullTerminatedLength(arg3) * 2;
                EventData[3].DataPointer = (System.IntPtr)(&arg4);
                EventData[3].Size = 4;
                EventData[4].DataPointer = (System.IntPtr)(&arg5);
                EventData[4].Size = 4;
                // The count given here must equal the number of filled entries, five in this
                // overload.
                WriteEventCore(eventId, 5, EventData);
            }
        }

        protected unsafe void WriteEvent(int eventId, string arg1, string arg2, float arg3, float arg4)
        {
            fixed (char*
                arg1Ptr = arg1,
                arg2Ptr = arg2)
            {
                EventData* EventData = stackalloc EventData[4];
                EventData[0].DataPointer = (System.IntPtr)arg1Ptr;
                EventData[0].Size = GetNullTerminatedLength(arg1) * 2;
                EventData[1].DataPointer = (System.IntPtr)arg2Ptr;
                EventData[1].Size = GetNullTerminatedLength(arg2) * 2;
                EventData[2].DataPointer = (System.IntPtr)(&arg3);
                EventData[2].Size = 4;
                EventData[3].DataPointer = (System.IntPtr)(&arg4);
                EventData[3].Size = 4;
                WriteEventCore(eventId, 4, EventData);
            }
        }

        protected unsafe void WriteEvent(int eventId, ulong arg1, string arg2, string arg3)
        {
            fixed (char*
                arg2Ptr = arg2,
                arg3Ptr = arg3)
            {
                EventData* EventData = stackalloc EventData[3];
                EventData[0].DataPointer = (System.IntPtr)(&arg1);
                EventData[0].Size = 8;
                EventData[1].DataPointer = (System.IntPtr)arg2Ptr;
                EventData[1].Size = GetNullTerminatedLength(arg2) * 2;
                EventData[2].DataPointer = (System.IntPtr)arg3Ptr;
                EventData[2].Size = GetNullTerminatedLength(arg3) * 2;
                WriteEventCore(eventId, 3, EventData);
            }
        }

        protected unsafe void WriteEvent(int eventId, long arg1, int arg2, string arg3)
        {
            fixed (char* arg3Ptr = arg3)
            {
                EventData* data = stackalloc EventData[3];
                data[0].DataPointer = (System.IntPtr)(&arg1);
                data[0].Size = 8;
                data[1].DataPointer = (System.IntPtr)(&arg2);
                data[1].Size = 4;
                // The pinned pointer for arg3 is valid only inside this fixed block, which is why
                // WriteEventCore is called within it.
                data[2].DataPointer = (System.IntPtr)arg3Ptr;
                data[2].Size = GetNullTerminatedLength(arg3) * 2;
        
                WriteEventCore(eventId, 3, data);
            }
        }

        /// <summary>
        /// Gives "True" or "False", so boolean values can go through string-typed event parameters.
        /// </summary>
        protected static string BoolToString(bool value)
        {
            return value ? bool.TrueString : bool.FalseString;
        }

        [NonEvent]
        private static int GetNullTerminatedLength(string value)
        {
            // Adds one for the null terminator; null maps to 0, so an absent string is written as
            // a zero-byte field.
            return value == null ? 0 : value.Length + 1;
        }
    }
}
