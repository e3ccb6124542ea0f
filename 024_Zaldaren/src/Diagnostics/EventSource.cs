/*
 * Adds WriteEvent overloads for payload shapes that mix strings with ints, longs and floats,
 * writing each argument straight from memory through WriteEventCore. Each overload pins its
 * strings with fixed, fills one stack-allocated EventData per argument in parameter order, and
 * passes that count to WriteEventCore. The order and sizes must match the declared event method so
 * the payload lines up with the manifest.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics
{
    internal abstract class EventSource : System.Diagnostics.Tracing.EventSource
    {
        #region Helpers

        /// <summary>
        /// Value parameters stay on the stack for the whole call, so their addresses are taken
        /// directly. Only the strings need fixed, to stop the garbage collector moving them while
        /// WriteEventCore reads.
        /// </summary>
        protected unsafe void WriteEvent(int eventId, int arg1, string arg2, string arg3, float arg4, float arg5)
        {
            fixed (char* ptrArg2 = arg2)
            fixed (char* ptrArg3 = arg3)
            {
                var eventData = stackalloc EventData[5];

                eventData[0].DataPointer = (global::System.IntPtr)(&arg1);
                eventData[0].Size = 4;

                eventData[1].DataPointer = (global::System.IntPtr)ptrArg2;
                // String size is in bytes and includes the terminating null. For example, "abc"
                // gives (3 + 1) * 2 = 8, since each UTF-16 char is two bytes.
                eventData[1].Size = GetNullTerminatedLength(arg2) * 2;

                eventData[2].DataPointer = (global::System.IntPtr)ptrArg3;
                eventData[2].Size = GetNullTerminatedLength(arg3) * 2;

                // Floats take four bytes, like ints; the ulong and long overloads below use eight.
                eventData[3].DataPointer = (global::System.IntPtr)(&arg4);
                eventData[3].Size = 4;

                eventData[4].DataPointer = (global::System.IntPtr)(&arg5);
                eventData[4].Size = 4;

                // The count passed here must equal the number of EventData entries filled above.
                WriteEventCore(eventId, 5, eventData);
            }
        }

        protected unsafe void WriteEvent(int eventId, string arg1, string arg2, float arg3, float arg4)
        {
            fixed (char* ptrArg1 = arg1)
            fixed (char* ptrArg2 = arg2)
            {
                var eventData = stackalloc EventData[4];

                eventData[0].DataPointer = (global::System.IntPtr)ptrArg1;
                eventData[0].Size = GetNullTerminatedLength(arg1) * 2;

                eventData[1].DataPointer = (global::System.IntPtr)ptrArg2;
                eventData[1].Size = GetNullTerminatedLength(arg2) * 2;

                eventData[2].DataPointer = (global::System.IntPtr)(&arg3);
                eventData[2].Size = 4;

                eventData[3].DataPointer = (global::System.IntPtr)(&arg4);
                eventData[3].Size = 4;

                WriteEventCore(eventId, 4, eventData);
            }
        }

        protected unsafe void WriteEvent(int eventId, ulong arg1, string arg2, string arg3)
        {
            fixed (char* ptrArg2 = arg2)
            fixed (char* ptrArg3 = arg3)
            {
                var eventData = stackalloc EventData[3];

                eventData[0].DataPointer = (global::System.IntPtr)(&arg1);
                eventData[0].Size = 8;

                eventData[1].DataPointer = (global::System.IntPtr)ptrArg2;
                eventData[1].Size = GetNullTerminatedLength(arg2) * 2;

                eventData[2].DataPointer = (global::System.IntPtr)ptrArg3;
                eventData[2].Size = GetNullTerminatedLength(arg3) * 2;

                WriteEventCore(eventId, 3, eventData);
            }
        }

        protected unsafe void WriteEvent(int eventId, long arg1, int arg2, string arg3)
        {
            fixed (char* ptrArg3 = arg3)
            {
                var eventData = stackalloc EventData[3];

                eventData[0].DataPointer = (global::System.IntPtr)(&arg1);
                eventData[0].Size = 8;

                eventData[1].DataPointer = (global::System.IntPtr)(&arg2);
                eventData[1].Size = 4;

                eventData[2].DataPointer = (global::System.IntPtr)ptrArg3;
                eventData[2].Size = GetNullTerminatedLength(arg3) * 2;

                WriteEventCore(eventId, 3, eventData);
            }
        }

        /// <summary>
        /// Gives the literal "True" or "False" for event payloads written as text.
        /// </summary>
        protected static string BoolToString(bool value) => value ? bool.TrueString : bool.FalseString;

        #endregion
        #region Size Calculation Utilities

        /// <summary>
        /// A null string makes the Length read throw, so each string argument to these overloads
        /// must be non-null.
        /// </summary>
        [NonEvent]
        private static int GetNullTerminatedLength(string value)
        {
            return value.Length + 1;
        }

        #endregion
    }
}
