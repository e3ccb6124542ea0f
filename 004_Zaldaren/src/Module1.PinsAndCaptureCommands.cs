/*
 * Gives a native-style media multiplexer filter its helper routines. There are three groups. The
 * first moves, copies and fills contiguous arrays of pin and capture-command pointers with
 * memmove_s or element loops, plus tag helpers that hand back empty category markers. The second
 * reads the filter's pin vector and its GateMux, which it reaches through a GCHandle stored at
 * byte offset 104 of the filter; frames pushed to the mux are followed by a capture command
 * enqueued on the same filter. The third creates, reads and frees GCHandles that let raw native
 * slots refer to managed frame pools and mux holders, and releases reference-counted
 * shared-pointer and buffer slots.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;
using Pin = Zaldaren.Replay.Platform.Metronome.Pin;

internal unsafe partial class Module1
{
    /// <summary>
    /// Reads the pin-array position an iterator slot holds, so callers get a raw Pin** to index or
    /// copy from.
    /// </summary>
    internal static Pin** DerefPinIterator(Pin*** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Passes the caller's tag pointer straight back; both range bounds are ignored, so the
    /// category depends only on the argument given.
    /// </summary>
    internal static std.random_access_iterator_tag* PassThroughRandomAccessTag(std.random_access_iterator_tag* tag, Pin*** first, Pin*** last)
    {
        return tag;
    }

    /// <summary>
    /// Yields an empty marker value; it carries no data and serves only to select the
    /// scalar-pointer overloads below.
    /// </summary>
    internal static std._Scalar_ptr_iterator_tag DefaultScalarIteratorTag(Pin*** first, Pin*** last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Copies the half-open range [_First, _Last) to _Dest as raw bytes and returns the position
    /// just past the last written slot; the three tag arguments are not read.
    /// </summary>
    internal static Pin** CopyPinRange(Pin** _First, Pin** _Last, Pin** _Dest, std.random_access_iterator_tag destinationCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        // The element count is the pointer difference, so for five pins it is 5 and bytes is 5 *
        // sizeof(Pin*).
        int count = (int)(_Last - _First);
        int bytes = count * sizeof(Pin*);
        if (count > 0)
        {
            // memmove_s tolerates overlapping source and destination, and the destination size is
            // given as exactly the bytes copied, so the caller must have room for count slots at
            // _Dest.
            memmove_s(_Dest, (uint)bytes, _First, (uint)bytes);
        }
        // For an empty range this returns _Dest unchanged, which lets callers chain copies.
        return _Dest + count;
    }

    /// <summary>
    /// Does nothing with its arguments, so a range passed here is not checked.
    /// </summary>
    internal static void ValidatePinRange(Pin** _First, Pin** _Last, std.NativeBlockSwapper* _Al, std._Scalar_ptr_iterator_tag pointerCategory)
    {
    }

    /// <summary>
    /// Writes the pointer stored at *_Val into _Count consecutive slots starting at _First; a count
    /// of zero writes nothing, and the allocator and tags are unused.
    /// </summary>
    internal static void FillPinRange(Pin** _First, uint _Count, Pin** _Val, std.NativeBlockSwapper* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        Pin** current = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
    }

    /// <summary>
    /// Same byte copy as CopyPinRange but keyed on an allocator argument that is never read; the
    /// count is computed unsigned and then cast to int to size the copy.
    /// </summary>
    internal static Pin** CopyPinRangeToDest(Pin** _First, Pin** _Last, Pin** _Dest, std.NativeBlockSwapper* _Al)
    {
        uint count = (uint)(_Last - _First);
        int bytes = (int)count * sizeof(Pin*);
        if (count > 0u)
        {
            memmove_s(_Dest, (uint)bytes, _First, (uint)bytes);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Fills by walking _First up to _Last instead of by count, so _Last must be reachable by
    /// incrementing _First or the loop will not stop.
    /// </summary>
    internal static void FillPinRangeUntil(Pin** _First, Pin** _Last, Pin** _Val)
    {
        while (_First != _Last)
        {
            *_First = *_Val;
            _First++;
        }
    }

    /// <summary>
    /// Returns an empty move-category marker; the iterator argument is not read.
    /// </summary>
    internal static std._Undefined_move_tag UndefinedMoveTagOf(Pin*** iterator)
    {
        return default(std._Undefined_move_tag);
    }

    /// <summary>
    /// Copies [_First, _Last) so that it ends just before _Dest, the backward form where _Dest
    /// marks the end of the target instead of its start.
    /// </summary>
    internal static Pin** MoveBackwardPinRange(Pin** _First, Pin** _Last, Pin** _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        int count = (int)(_Last - _First);
        int bytes = count * sizeof(Pin*);
        // With three source pins and _Dest at slot 10, start is slot 7 and slots 7, 8 and 9
        // receive the pins.
        Pin** start = _Dest - count;
        if (count > 0)
        {
            memmove_s(start, (uint)bytes, _First, (uint)bytes);
        }
        // Returns the start of the written block, not _Dest, so callers get the new first element.
        return start;
    }

    /// <summary>
    /// Unwraps an adapter into its raw pin pointer via GetPinIteratorPointer.
    /// </summary>
    internal static Pin** PinIteratorFromAdapter(std.PinIteratorAdapter* _It)
    {
        return GetPinIteratorPointer(_It);
    }

    /// <summary>
    /// Forward byte copy that returns _Dest + count; the move tags are ignored, so a move here is a
    /// plain copy and leaves the source slots as they were.
    /// </summary>
    internal static Pin** MovePinRange(Pin** _First, Pin** _Last, Pin** _Dest, std.NativeBlockSwapper* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        uint count = (uint)(_Last - _First);
        int bytes = (int)count * sizeof(Pin*);
        if (count > 0u)
        {
            memmove_s(_Dest, (uint)bytes, _First, (uint)bytes);
        }
        return _Dest + count;
    }

    /// <summary>
    /// The base-type tag is only for overload selection; the iterator slot is dereferenced as in
    /// DerefPinIterator.
    /// </summary>
    internal static Pin** DerefCheckedPinIterator(Pin*** _It, std._Unchanged_checked_iterator_base_type_tag baseCategory)
    {
        return *_It;
    }

    /// <summary>
    /// Count-based fill with no tags, matching FillPinRange in effect.
    /// </summary>
    internal static void FillPinCount(Pin** _First, uint _Count, Pin** _Val)
    {
        Pin** current = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
    }

    /// <summary>
    /// Backward copy identical in arithmetic to MoveBackwardPinRange: the block is placed to end at
    /// _Dest and its start is returned.
    /// </summary>
    internal static Pin** MoveBackwardPinsChecked(Pin** _First, Pin** _Last, Pin** _Dest, std.random_access_iterator_tag destinationCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        int count = (int)(_Last - _First);
        int bytes = count * sizeof(Pin*);
        Pin** start = _Dest - count;
        if (count > 0)
        {
            memmove_s(start, (uint)bytes, _First, (uint)bytes);
        }
        return start;
    }

    /// <summary>
    /// Same unwrapping as PinIteratorFromAdapter; the tag only selects this overload.
    /// </summary>
    internal static Pin** PinIteratorFromChecked(std.PinIteratorAdapter* _It, std._Different_checked_iterator_base_type_tag baseCategory)
    {
        return GetPinIteratorPointer(_It);
    }

    /// <summary>
    /// Forward pin copy returning the end of the written block; the allocator argument is unused.
    /// </summary>
    internal static Pin** CopyPinRangeChecked(Pin** _First, Pin** _Last, Pin** _Dest, std.NativeBlockSwapper* _Al)
    {
        uint count = (uint)(_Last - _First);
        int bytes = (int)count * sizeof(Pin*);
        if (count > 0u)
        {
            memmove_s(_Dest, (uint)bytes, _First, (uint)bytes);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Returns the tag pointer it was given, unchanged.
    /// </summary>
    internal static std.random_access_iterator_tag* IdentityRandomAccessTag(std.random_access_iterator_tag* tag, Pin*** iterator)
    {
        return tag;
    }

    /// <summary>
    /// Count-based fill; the category tags are not read.
    /// </summary>
    internal static void FillPinRangeWithTag(Pin** _First, uint _Count, Pin** _Val, std.random_access_iterator_tag iteratorCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        Pin** current = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
    }

    /// <summary>
    /// Forward byte copy; none of the allocator or tag arguments affect the result.
    /// </summary>
    internal static Pin** CopyPinRangeScalar(Pin** _First, Pin** _Last, Pin** _Dest, std.NativeBlockSwapper* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
    {
        uint count = (uint)(_Last - _First);
        int bytes = (int)count * sizeof(Pin*);
        if (count > 0u)
        {
            memmove_s(_Dest, (uint)bytes, _First, (uint)bytes);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Decrements the parameters in place, so for _Count 4 it writes slots _First[0] to _First[3]
    /// and then stops at zero.
    /// </summary>
    internal static void FillPinCountChecked(Pin** _First, uint _Count, Pin** _Val, std._Range_checked_iterator_tag checkedCategory)
    {
        while (_Count > 0u)
        {
            *_First = *_Val;
            _Count--;
            _First++;
        }
    }

    /// <summary>
    /// Reinterprets the handle pointer as its data block and hands it to DestroyAtlEntryData, so
    /// both types must share a start address.
    /// </summary>
    internal static void DestroyAtlEntry(ATL.AtlEntryHandle* entry)
    {
        DestroyAtlEntryData((ATL.AtlEntryData*)entry);
    }

    internal static void DestroyAtlBlock(ATL.AtlBlockHandle* block)
    {
        DestroyAtlBlockData((ATL.AtlBlockData*)block);
    }

    internal static void DestroyAtlView(ATL.AtlViewHandle* view)
    {
        DestroyAtlViewData((ATL.AtlViewData*)view);
    }

    /// <summary>
    /// new string(char*) reads up to the first null character; a null pointer in the slot gives a
    /// null string instead of an empty one.
    /// </summary>
    internal static string StringFromCharPtr(char** _from_object)
    {
        char* text = *_from_object;
        if (text == null)
        {
            return null;
        }
        return new string(text);
    }

    /// <summary>
    /// Same result as StringFromCharPtr, written with a single return.
    /// </summary>
    internal static string StringFromCharPtrOrNull(char** _from_object)
    {
        char* text = *_from_object;
        string result;
        if (text == null)
        {
            result = null;
        }
        else
        {
            result = new string(text);
        }
        return result;
    }

    /// <summary>
    /// The filter's pin vector is taken to start at byte offset 108, and its size is narrowed to
    /// int.
    /// </summary>
    internal static int GetPinCount(MuxFilter* filter)
    {
        return (int)GetPinVectorSize((std.PinVector*)((byte*)filter + 108));
    }

    /// <summary>
    /// The index is cast to uint before lookup, so a negative index arrives as a large unsigned
    /// value.
    /// </summary>
    internal static CBasePin* GetPinAt(MuxFilter* filter, int index)
    {
        return ToBasePin(GetPinVectorElement((std.PinVector*)((byte*)filter + 108), (uint)index));
    }

    /// <summary>
    /// The pin and media-type arguments are never read, so the result depends only on the sign of
    /// index.
    /// </summary>
    internal static int CheckVideoPinMediaType(MuxFilter.VideoPin* pin, int index, CMediaType* mediaType)
    {
        // VFW_S_NO_MORE_ITEMS for any valid index, E_INVALIDARG otherwise.
        return index >= 0 ? 0x40103 : unchecked((int)0x80070057);
    }

    internal static int CheckAudioPinMediaType(MuxFilter.AudioPin* pin, int index, CMediaType* mediaType)
    {
        // VFW_S_NO_MORE_ITEMS for any valid index, E_INVALIDARG otherwise.
        return index >= 0 ? 0x40103 : unchecked((int)0x80070057);
    }

    /// <summary>
    /// Reads the pointer-sized GCHandle value at offset 104, recovers the GateMuxHolder it targets
    /// and asks it for the mux; the handle must still be allocated.
    /// </summary>
    internal static GateMux GetGateMux(MuxFilter* filter)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)((byte*)filter + 104));
        return ((GateMuxHolder)handle.Target).Get();
    }

    /// <summary>
    /// Thread-start shim: the untyped parameter must point to a MuxFilter.PumpThread, and
    /// RunPumpThread's result becomes the thread's exit code.
    /// </summary>
    internal static uint PumpThreadEntry(void* parameter)
    {
        return RunPumpThread((MuxFilter.PumpThread*)parameter);
    }

    /// <summary>
    /// Casts the handle to its data block for ReleasePlatformHandleData.
    /// </summary>
    internal static void ReleaseUfHandle(PlatformHandle* handle)
    {
        ReleasePlatformHandleData((PlatformHandleData*)handle);
    }

    /// <summary>
    /// In these shared-pointer layouts the reference count lives at byte offset 4, after the stored
    /// object pointer, so only the count is released.
    /// </summary>
    internal static void ReleaseAezSharedCount(boost.AezSharedCount* pointer)
    {
        ReleaseSharedCount((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    internal static void ReleaseVzSharedCount(boost.SharedPointer* pointer)
    {
        ReleaseSharedCount((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    internal static void ReleaseAfaSharedCount(boost.AfaSharedCount* pointer)
    {
        ReleaseSharedCount((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    /// <summary>
    /// The frame goes to the mux first and a capture command is queued afterwards, so the queued
    /// command can see the frame already handed over.
    /// </summary>
    internal static int PutVideoFrame2(MuxFilter* filter, int videoStreamIndex, IVideoFrame frame)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)((byte*)filter + 104));
        ((GateMuxHolder)handle.Target).Get().PutVideoFrame(videoStreamIndex, frame);
        // The GCHandle lookup on the line above must succeed, or this line is never reached.
        int hr = EnqueueCaptureCommand(filter);
        // Any success code, including positive ones such as 1, is reported as 0; failure codes
        // pass through unchanged.
        return hr >= 0 ? 0 : hr;
    }

    /// <summary>
    /// Audio counterpart of PutVideoFrame2 with the same order of steps and the same mapping of the
    /// result.
    /// </summary>
    internal static int PutAudioFrame2(MuxFilter* filter, int audioStreamIndex, IAudioFrame frame)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)((byte*)filter + 104));
        ((GateMuxHolder)handle.Target).Get().PutAudioFrame(audioStreamIndex, frame);
        int hr = EnqueueCaptureCommand(filter);
        return hr >= 0 ? 0 : hr;
    }

    /// <summary>
    /// Casts the frame handle to its data block for ReleaseAtlFrameData.
    /// </summary>
    internal static void ReleaseAfbHandle(ATL.AtlFrameHandle* frame)
    {
        ReleaseAtlFrameData((ATL.AtlFrameData*)frame);
    }

    /// <summary>
    /// GCHandle.Alloc creates a normal handle, which keeps the pool reachable until the handle is
    /// freed; its IntPtr is written into the first word of the native slot.
    /// </summary>
    internal static Interop.FramePoolHandle* AllocateVideoPoolHandle(Interop.FramePoolHandle* handle, MediaSampleVideoFramePool _ptr)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr));
        return handle;
    }

    /// <summary>
    /// Resolves the slot written by AllocateVideoPoolHandle and casts the target back to the video
    /// pool type.
    /// </summary>
    internal static MediaSampleVideoFramePool GetVideoPoolFromHandle(Interop.FramePoolHandle* handle)
    {
        return (MediaSampleVideoFramePool)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    internal static Interop.AudioPoolHandle* AllocateAudioPoolHandle(Interop.AudioPoolHandle* handle, MediaSampleAudioFramePool _ptr)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr));
        return handle;
    }

    internal static MediaSampleAudioFramePool GetAudioPoolFromHandle(Interop.AudioPoolHandle* handle)
    {
        return (MediaSampleAudioFramePool)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    /// <summary>
    /// Stores a handle to the mux holder; GetGateMux and the PutFrame methods read the same kind of
    /// value from offset 104 of a filter.
    /// </summary>
    internal static Interop.GateMuxHandle* AllocateGateMuxHandle(Interop.GateMuxHandle* handle, GateMuxHolder _ptr)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr));
        return handle;
    }

    internal static GateMuxHolder GetGateMuxFromHandle(Interop.GateMuxHandle* handle)
    {
        return (GateMuxHolder)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    internal static Interop.TimeOffsetVideoHandle* AllocateTimeOffsetVideoHandle(Interop.TimeOffsetVideoHandle* handle, TimeOffsetVideoFramePool _ptr)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr));
        return handle;
    }

    internal static Interop.TimeOffsetAudioHandle* AllocateTimeOffsetAudioHandle(Interop.TimeOffsetAudioHandle* handle, TimeOffsetAudioFramePool _ptr)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(_ptr));
        return handle;
    }

    /// <summary>
    /// Stores the raw pump-thread pointer in the holder's first word; no ownership or counting is
    /// involved.
    /// </summary>
    internal static std.PumpThreadHolder* WrapPumpThreadPointer(std.PumpThreadHolder* holder, MuxFilter.PumpThread* _Ptr)
    {
        *(MuxFilter.PumpThread**)holder = _Ptr;
        return holder;
    }

    /// <summary>
    /// Deletes whatever the buffer's first word points to; the slot itself is not cleared.
    /// </summary>
    internal static void FreeAfmBuffer(std.ScopedBufferA* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static void FreeAfrBuffer(std.ScopedBufferB* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static void FreeAfsBuffer(std.ScopedBufferC* buffer)
    {
        delete(*(void**)buffer);
    }

    /// <summary>
    /// Reports whether a live handle currently targets an object; the slot must hold an allocated
    /// handle, since GCHandle.FromIntPtr throws on a zero value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandleVideoPoolHasTarget(Interop.FramePoolHandle* handle)
    {
        return GCHandle.FromIntPtr(*(IntPtr*)handle).Target != null;
    }

    internal static FramePoolSafeHandle* AllocateWnVideoHandle(FramePoolSafeHandle* handle, MediaSampleVideoFramePool t)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return handle;
    }

    /// <summary>
    /// Frees the handle so the pool can be collected, then zeroes the slot so the stale handle
    /// value is not reused.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FreeWnHandle(FramePoolSafeHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(*(IntPtr*)handle);
        // After Free the handle value is invalid, which is why the next step zeroes the native
        // slot.
        gcHandle.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    internal static MediaSampleVideoFramePool GetWnVideoPool(FramePoolSafeHandle* handle)
    {
        return (MediaSampleVideoFramePool)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandleAudioPoolHasTarget(Interop.AudioPoolHandle* handle)
    {
        return GCHandle.FromIntPtr(*(IntPtr*)handle).Target != null;
    }

    internal static AudioPoolGcHandle* AllocateAftHandle(AudioPoolGcHandle* handle, MediaSampleAudioFramePool t)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return handle;
    }

    [DebuggerStepThrough]
    internal static void FreeAftHandle(AudioPoolGcHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(*(IntPtr*)handle);
        gcHandle.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    internal static MediaSampleAudioFramePool GetAftAudioPool(AudioPoolGcHandle* handle)
    {
        return (MediaSampleAudioFramePool)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandleGateMuxHasTarget(Interop.GateMuxHandle* handle)
    {
        return GCHandle.FromIntPtr(*(IntPtr*)handle).Target != null;
    }

    internal static GateMuxGcHandle* AllocateWqHandle(GateMuxGcHandle* handle, GateMuxHolder t)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return handle;
    }

    [DebuggerStepThrough]
    internal static void FreeWqHandle(GateMuxGcHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(*(IntPtr*)handle);
        gcHandle.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    internal static GateMuxHolder GetWqGateMux(GateMuxGcHandle* handle)
    {
        return (GateMuxHolder)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    /// <summary>
    /// Deletes the block referenced by the container's first word.
    /// </summary>
    internal static void FreeAfwBuffer(std.SharedPointerVector* buffer)
    {
        delete(*(void**)buffer);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static std.NativeSpanSwapper* IteratorSelf(std.NativeSpanSwapper* iterator)
    {
        return iterator;
    }

    /// <summary>
    /// The second argument is not read; the first pointer is returned as is.
    /// </summary>
    internal static std.NativeSpanSwapper* AssignIterator(std.NativeSpanSwapper* iterator, std.NativeSpanSwapper* other)
    {
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandleTimeOffsetVideoHasTarget(Interop.TimeOffsetVideoHandle* handle)
    {
        return GCHandle.FromIntPtr(*(IntPtr*)handle).Target != null;
    }

    internal static TimeOffsetVideoGcHandle* AllocateAfxHandle(TimeOffsetVideoGcHandle* handle, TimeOffsetVideoFramePool t)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return handle;
    }

    [DebuggerStepThrough]
    internal static void FreeAfxHandle(TimeOffsetVideoGcHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(*(IntPtr*)handle);
        gcHandle.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    internal static TimeOffsetVideoFramePool GetAfxVideoPool(TimeOffsetVideoGcHandle* handle)
    {
        return (TimeOffsetVideoFramePool)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandleTimeOffsetAudioHasTarget(Interop.TimeOffsetAudioHandle* handle)
    {
        return GCHandle.FromIntPtr(*(IntPtr*)handle).Target != null;
    }

    internal static TimeOffsetAudioGcHandle* AllocateAfyHandle(TimeOffsetAudioGcHandle* handle, TimeOffsetAudioFramePool t)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return handle;
    }

    [DebuggerStepThrough]
    internal static void FreeAfyHandle(TimeOffsetAudioGcHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(*(IntPtr*)handle);
        gcHandle.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    internal static TimeOffsetAudioFramePool GetAfyAudioPool(TimeOffsetAudioGcHandle* handle)
    {
        return (TimeOffsetAudioFramePool)GCHandle.FromIntPtr(*(IntPtr*)handle).Target;
    }

    internal static void FreeAgaBuffer(std.CaptureCommandList* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static std.NativeRangeSwapper* IteratorSelfAfn(std.NativeRangeSwapper* iterator)
    {
        return iterator;
    }

    internal static std.NativeRangeSwapper* AssignIteratorAfn(std.NativeRangeSwapper* iterator, std.NativeRangeSwapper* other)
    {
        return iterator;
    }

    /// <summary>
    /// Has an empty body, so command slots passed here are left uninitialised.
    /// </summary>
    internal static void ConstructCaptureCommand(std.NativeRangeSwapper* allocator, MuxFilter.CaptureCommand* _Ptr)
    {
    }

    /// <summary>
    /// Allocates a one-pointer block, makes it point back at the container and stores that block in
    /// the container's first word, so the two refer to each other.
    /// </summary>
    internal static std.SharedPointerVector* InitAfwContainer(std.SharedPointerVector* container, std.NativeSpanSwapper* _Al)
    {
        // @new may return null; the following branch then leaves aux null and the container's
        // first word ends up null.
        void* memory = @new((uint)sizeof(void*));
        std._Aux_cont* aux = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(void**)memory = container;
                aux = (std._Aux_cont*)memory;
            }
            // Set only after the block is linked, so the finally clause frees the memory only if
            // linking was interrupted.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, memory);
            }
        }
        *(std._Aux_cont**)container = aux;
        return container;
    }

    /// <summary>
    /// The count is ignored; the whole block at _Ptr is deleted in one call.
    /// </summary>
    internal static void DeallocateVzBuffer(std.NativeSpanSwapper* allocator, boost.SharedPointer* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static void DeallocateCaptureCommand(std.NativeRangeSwapper* allocator, MuxFilter.CaptureCommand* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static void DeallocateCaptureCommandArray(std.CommandPointerAllocator* allocator, MuxFilter.CaptureCommand** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static void ConstructCaptureCommandArray(std.CommandPointerAllocator* allocator, MuxFilter.CaptureCommand** _Ptr)
    {
    }

    /// <summary>
    /// Copies the object pointer word first, then lets AssignSharedCount update the count at offset
    /// 4 from the source's count.
    /// </summary>
    internal static boost.SharedPointer* AssignSharedPointer(boost.SharedPointer* target, boost.SharedPointer* source)
    {
        *(void**)target = *(void**)source;
        AssignSharedCount((boost.detail.shared_count*)((byte*)target + 4), (boost.detail.shared_count*)((byte*)source + 4));
        return target;
    }

    /// <summary>
    /// Fixed element cap for this allocator; it does not depend on the allocator's state.
    /// </summary>
    internal static uint MaxVzCount(std.NativeSpanSwapper* allocator)
    {
        return 536870911u;
    }

    internal static std.CaptureCommandList* InitAgaContainer(std.CaptureCommandList* container, std.NativeRangeSwapper* _Al)
    {
        void* memory = @new((uint)sizeof(void*));
        std._Aux_cont* aux = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(void**)memory = container;
                aux = (std._Aux_cont*)memory;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, memory);
            }
        }
        *(std._Aux_cont**)container = aux;
        return container;
    }

    /// <summary>
    /// Fixed element cap for capture-command storage, independent of the allocator argument.
    /// </summary>
    internal static uint MaxCaptureCommandCount(std.NativeRangeSwapper* allocator)
    {
        return 268435455u;
    }

    /// <summary>
    /// Clears the slot's first word to null and returns the slot so construction can chain; the
    /// three following helpers do the same for other slot types.
    /// </summary>
    internal static std.ZeroedSlotA* ZeroAgd(std.ZeroedSlotA* slot)
    {
        *(void**)slot = null;
        return slot;
    }

    internal static std.ZeroedSlotB* ZeroAge(std.ZeroedSlotB* slot)
    {
        *(void**)slot = null;
        return slot;
    }

    internal static std.ZeroedSlotC* ZeroAgf(std.ZeroedSlotC* slot)
    {
        *(void**)slot = null;
        return slot;
    }

    internal static std.ZeroedSlotD* ZeroAgg(std.ZeroedSlotD* slot)
    {
        *(void**)slot = null;
        return slot;
    }

    /// <summary>
    /// Byte copy of command pointers to _Dest, returning the end of the written block; only the
    /// pointers are copied, never the commands they point to.
    /// </summary>
    internal static MuxFilter.CaptureCommand** CopyCaptureCommandRange(MuxFilter.CaptureCommand** _First, MuxFilter.CaptureCommand** _Last, MuxFilter.CaptureCommand** _Dest, std.CommandPointerAllocator* _Al)
    {
        uint count = (uint)(_Last - _First);
        int bytes = (int)count * sizeof(MuxFilter.CaptureCommand*);
        if (count > 0u)
        {
            memmove_s(_Dest, (uint)bytes, _First, (uint)bytes);
        }
        return _Dest + count;
    }

    /// <summary>
    /// Writes the single command pointer *_Val into _Count slots; the allocator is unused.
    /// </summary>
    internal static void FillCaptureCommandRange(MuxFilter.CaptureCommand** _First, uint _Count, MuxFilter.CaptureCommand** _Val, std.CommandPointerAllocator* _Al)
    {
        MuxFilter.CaptureCommand** current = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
    }

    /// <summary>
    /// Has an empty body, so the range is not inspected.
    /// </summary>
    internal static void ValidateCaptureCommandRange(MuxFilter.CaptureCommand** _First, MuxFilter.CaptureCommand** _Last, std.CommandPointerAllocator* _Al)
    {
    }

    internal static void DestroyCaptureCommand(MuxFilter.CaptureCommand* _Ptr)
    {
    }

    /// <summary>
    /// Releases the count of every element in [_First, _Last); the object pointer words are left as
    /// they were.
    /// </summary>
    internal static void ReleaseSharedCountRange(boost.SharedPointer* _First, boost.SharedPointer* _Last, std.NativeSpanSwapper* _Al)
    {
        for (boost.SharedPointer* current = _First; current != _Last; current++)
        {
            // The same offset-4 count location as in ReleaseVzSharedCount.
            ReleaseSharedCount((boost.detail.shared_count*)((byte*)current + 4));
        }
    }

    /// <summary>
    /// Copies *_Val into each element through CopySharedPointer, so each slot goes through the same
    /// per-element copy.
    /// </summary>
    internal static void FillSharedCountRange(boost.SharedPointer* _First, boost.SharedPointer* _Last, boost.SharedPointer* _Val)
    {
        for (boost.SharedPointer* current = _First; current != _Last; current++)
        {
            CopySharedPointer(current, _Val);
        }
    }

    /// <summary>
    /// Copies each element, starting from the last, into the block that ends at _Dest, so an
    /// overlapping destination placed later in the same array is filled before its source elements
    /// are overwritten.
    /// </summary>
    internal static boost.SharedPointer* MoveBackwardSharedCountRange(boost.SharedPointer* _First, boost.SharedPointer* _Last, boost.SharedPointer* _Dest)
    {
        // With four elements and _Dest at index 12, result is index 8, the new first element.
        boost.SharedPointer* result = _Dest - (_Last - _First);
        boost.SharedPointer* source = _Last;
        boost.SharedPointer* target = _Dest;
        // Both cursors are decremented before use, so _Last and _Dest are treated as
        // one-past-the-end positions.
        while (source != _First)
        {
            source--;
            target--;
            CopySharedPointer(target, source);
        }
        return result;
    }

    /// <summary>
    /// Returns the result pointer; the allocator argument is not read.
    /// </summary>
    internal static std.AllocatorResult* IteratorSelfEn(std.AllocatorResult* result, std.NativeSpanSwapper* allocator)
    {
        return result;
    }

    internal static std.CommandPointerAllocator* IteratorSelfAgb(std.CommandPointerAllocator* allocator, std.NativeRangeSwapper* other)
    {
        return allocator;
    }

    internal static void ValidateCaptureCommandPointer(MuxFilter.CaptureCommand** _Ptr)
    {
    }

    internal static std.AllocatorResult* ConvertIteratorEn(std.AllocatorResult* result, std.NativeRangeSwapper* allocator)
    {
        return result;
    }

    /// <summary>
    /// Empty marker selecting non-scalar (element-by-element) handling for shared-pointer ranges,
    /// unlike the byte copies used for raw pointers.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag NonscalarIteratorTagOf(boost.SharedPointer** first, boost.SharedPointer** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Reads the command-array position stored in the iterator slot.
    /// </summary>
    internal static MuxFilter.CaptureCommand** DerefCaptureCommandIterator(MuxFilter.CaptureCommand*** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Marks command-pointer ranges as scalar, which routes them to the byte-copy helpers above.
    /// </summary>
    internal static std._Scalar_ptr_iterator_tag ScalarIteratorTagOfCaptureCommand(MuxFilter.CaptureCommand*** first, MuxFilter.CaptureCommand*** last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }
}
