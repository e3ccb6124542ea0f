/*
 * Wraps one ITexturePump given at construction and owns it, so disposing the handle disposes the
 * pump. get and op_MemberSelection expose the same reference, and op_LogicalNot and op_Implicit
 * report whether one is held.
 */
using System;
using msclr;
using System.Runtime.InteropServices;

using Zaldaren.Replay.Platform;

namespace Interop
{
    internal class TexturePumpHandle : IDisposable
    {
    private Zaldaren.Replay.Platform.ITexturePump _p;
    public Zaldaren.Replay.Platform.ITexturePump op_MemberSelection()
    {
        return _p;
    }

    public string op_Implicit()
    {
        return (_p == null) ? _detail_class._safe_false : _detail_class._safe_true;
    }

    private void DisposePointer()
    {
        Zaldaren.Replay.Platform.ITexturePump tmp = _p;
        if (tmp != null)
        {
            IDisposable dtor = tmp;
            dtor.Dispose();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool HasPointer()
    {
        return (_p == null) ? false : true;
    }
 
    /// <summary>
    /// Releases the pump only when disposing is true; _p is not cleared, so the reference stays
    /// reachable after disposal.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if(disposing)
        {
            Zaldaren.Replay.Platform.ITexturePump tmp = _p;
            if (tmp != null)
            {
                IDisposable dtor = tmp;
                dtor.Dispose();
            }
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Null is accepted and yields an empty handle.
    /// </summary>
    public TexturePumpHandle(Zaldaren.Replay.Platform.ITexturePump _ptr)
    {
        _p = _ptr;
    }

    public Zaldaren.Replay.Platform.ITexturePump get()
    {
            return _p;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_LogicalNot()
        {
            return _p == null;
        }
    }
}
