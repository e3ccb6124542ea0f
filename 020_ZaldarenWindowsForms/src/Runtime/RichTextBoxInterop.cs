/*
 * Gives access to a rich edit window's Text Object Model document, got through EM_GETOLEINTERFACE,
 * to freeze and unfreeze its display and to suspend or resume undo. Each public static method
 * builds a short-lived instance for one window handle and makes one or two calls on the
 * ITextDocument. It then drops the reference when the using block ends. SuspendUndo both suspends
 * undo and freezes, and ResumeUndo resumes undo and unfreezes, so the two are meant to be called
 * in pairs. Freeze and Unfreeze likewise change a freeze count and need balanced calls.
 */
using System;
using System.Runtime.InteropServices;

using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Runtime
{
    /// <summary>
    /// The constructor is private, so instances exist only inside the static methods.
    /// </summary>
    internal sealed class RichTextBoxInterop : IDisposable
    {
        private NativeMethods.ITextDocument TextDocument
        {
            get;
            set;
        }

        /// <summary>
        /// Throws InvalidOperationException when the window does not answer EM_GETOLEINTERFACE.
        /// </summary>
        private RichTextBoxInterop(IntPtr hWnd)
        {
            TextDocument = GetRichEditOleInterface(hWnd);
        }

        /// <summary>
        /// Explicit implementation, reached only through the using statements. It clears this
        /// instance's reference to the wrapper.
        /// </summary>
        void IDisposable.Dispose()
        {
            TextDocument = null;
        }

        /// <summary>
        /// Allocates a pointer-sized buffer and passes it as lParam of EM_GETOLEINTERFACE. It reads
        /// the IRichEditOle pointer written there, queries it for ITextDocument and wraps the
        /// result as a typed object. It releases each raw pointer on the way out.
        /// </summary>
        private static NativeMethods.ITextDocument GetRichEditOleInterface(IntPtr hWnd)
        {
            IntPtr buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf<IntPtr>());
            try
            {
                // Zeroing first means a window that writes nothing leaves a zero pointer, not
                // leftover memory.
                Marshal.WriteIntPtr(buffer, IntPtr.Zero);
                if (user32.SendMessage(hWnd, Messages.EM_GETOLEINTERFACE, IntPtr.Zero, buffer).ToInt64() == 0L)
                {
                    throw new InvalidOperationException("EM_GETOLEINTERFACE failed.");
                }

                IntPtr richEditOle = Marshal.ReadIntPtr(buffer);
                try
                {
                    Guid iid = new Guid(NativeMethods.IID_ITextDocument);
                    IntPtr textDocument;
                    Marshal.QueryInterface(richEditOle, ref iid, out textDocument);
                    try
                    {
                        // The wrapper takes its own reference, which is why the raw pointer from
                        // QueryInterface can be released in the finally below.
                        return (NativeMethods.ITextDocument)Marshal.GetTypedObjectForIUnknown(textDocument, typeof(NativeMethods.ITextDocument));
                    }
                    finally
                    {
                        // Marshal.Release throws on a zero pointer, so it is skipped when the
                        // query produced none.
                        if (textDocument != IntPtr.Zero)
                        {
                            Marshal.Release(textDocument);
                        }
                    }
                }
                finally
                {
                    // The reference EM_GETOLEINTERFACE handed out is released here; the typed
                    // object holds its own reference.
                    Marshal.Release(richEditOle);
                }
            }
            finally
            {
                // Runs on every path, including when the message fails and the exception is
                // thrown.
                Marshal.FreeCoTaskMem(buffer);
            }
        }

        public static void Freeze(IntPtr hWnd)
        {
            using (RichTextBoxInterop interop = new RichTextBoxInterop(hWnd))
            {
                int count = 0;
                // The count receives the new freeze count. It is not used.
                interop.TextDocument.Freeze(ref count);
            }
        }

        public static void UnFreeze(IntPtr hWnd)
        {
            using (RichTextBoxInterop interop = new RichTextBoxInterop(hWnd))
            {
                int count = 0;
                interop.TextDocument.Unfreeze(ref count);
            }
        }

        public static void ResumeUndo(IntPtr hWnd)
        {
            using (RichTextBoxInterop interop = new RichTextBoxInterop(hWnd))
            {
                // Resumes undo before unfreezing, the reverse of SuspendUndo's first step.
                interop.TextDocument.Undo(NativeMethods.TomConstants.TomResume, IntPtr.Zero);
                int count = 0;
                interop.TextDocument.Unfreeze(ref count);
            }
        }

        public static void SuspendUndo(IntPtr hWnd)
        {
            using (RichTextBoxInterop interop = new RichTextBoxInterop(hWnd))
            {
                interop.TextDocument.Undo(NativeMethods.TomConstants.TomSuspend, IntPtr.Zero);
                int count = 0;
                interop.TextDocument.Freeze(ref count);
            }
        }

        /// <summary>
        /// The interface derives from IUnknown, so each declared member takes the next vtable slot
        /// in order. Every member before Freeze must stay, in place and in number, to keep Freeze,
        /// Unfreeze and Undo at the right slots. The others are obsolete as errors, so any call to
        /// them fails to compile.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Used both as the interface's Guid attribute and as the IID passed to QueryInterface.
            /// </summary>
            public const string IID_ITextDocument = "8CC497C0-A1DF-11CE-8098-00AA0047BE5D";

            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid(IID_ITextDocument)]
            public interface ITextDocument
            {
                [Obsolete("Not reviewed for x64", true)]
                int GetIDsOfNames(Guid riid, IntPtr rgszNames, uint cNames, uint lcid, ref int rgDispId);

                [Obsolete("Not reviewed for x64", true)]
                int GetTypeInfo(uint iTInfo, uint lcid, IntPtr ppTInfo);

                [Obsolete("Not reviewed for x64", true)]
                int GetTypeInfoCount(ref uint pctinfo);

                [Obsolete("Not reviewed for x64", true)]
                int Invoke(uint dispIdMember, Guid riid, uint lcid, uint wFlags, IntPtr pDispParams, IntPtr pvarResult, IntPtr pExcepInfo, ref uint puArgErr);

                [Obsolete("Not reviewed for x64", true)]
                int GetName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string pName);

                [Obsolete("Not reviewed for x64", true)]
                int GetSelection(IntPtr ppSel);

                [Obsolete("Not reviewed for x64", true)]
                int GetStoryCount(ref int pCount);

                [Obsolete("Not reviewed for x64", true)]
                int GetStoryRanges(IntPtr ppStories);

                [Obsolete("Not reviewed for x64", true)]
                int GetSaved(ref int pValue);

                [Obsolete("Not reviewed for x64", true)]
                int SetSaved(int value);

                [Obsolete("Not reviewed for x64", true)]
                int GetDefaultTabStop(ref float pValue);

                [Obsolete("Not reviewed for x64", true)]
                int SetDefaultTabStop(float value);

                [Obsolete("Not reviewed for x64", true)]
                int New();

                [Obsolete("Not reviewed for x64", true)]
                int Open(IntPtr pVar, int flags, int codePage);

                [Obsolete("Not reviewed for x64", true)]
                int Save(IntPtr pVar, int flags, int codePage);

                int Freeze(ref int pCount);

                int Unfreeze(ref int pCount);

                [Obsolete("Not reviewed for x64", true)]
                int BeginEditCollection();

                [Obsolete("Not reviewed for x64", true)]
                int EndEditCollection();

                /// <summary>
                /// A special value in count, such as those in TomConstants, switches undo handling
                /// instead of undoing that many steps. IntPtr.Zero means no result is asked for.
                /// </summary>
                int Undo(int count, IntPtr prop);

                [Obsolete("Not reviewed for x64", true)]
                int Redo(int count, ref IntPtr prop);

                [Obsolete("Not reviewed for x64", true)]
                int Range(int cp1, int cp2, IntPtr ppRange);

                [Obsolete("Not reviewed for x64", true)]
                int RangeFromPoint(int x, int y, IntPtr ppRange);
            }

            /// <summary>
            /// Special counts passed to Undo in place of a step count.
            /// </summary>
            public static class TomConstants
            {
                public const int TomSuspend = -9999995;
                public const int TomResume = -9999994;
            }
        }
    }
}
