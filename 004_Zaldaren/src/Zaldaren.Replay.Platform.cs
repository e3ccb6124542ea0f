/*
 * Static helpers for a module that mixes native and managed code. They cover the flags that track
 * native load reasons and startup state, the managed startup and unload sequence, a
 * reference-counted lock object, exit-list setup, and small wrappers over native memory blocks.
 * RunManagedInitialization raises the shared counter Module1.all before calling cns; a failure or
 * a domain unload lowers it again and calls cnv once it reaches zero. A GC handle kept in a native
 * slot holds the current failure message, so each phase can label its errors. The remaining
 * helpers convert multibyte text to UTF-16 and map Direct3D surface formats to GDI+ pixel formats,
 * with some checks made against FFmpeg pixel-format descriptors.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using Zaldaren.Replay.Platform;

#region module Module1
internal partial class Module1
{
    /// <summary>
    /// A reason of uint.MaxValue means no DllMain reason is recorded; this check and the next two
    /// read __native_dllmain_reason, comparing it with 1 for attach and 0 for detach.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasDllMainReason()
    { 
        return Module1.__native_dllmain_reason != uint.MaxValue; 
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainProcessAttach()
    { 
        return Module1.__native_dllmain_reason == 1; 
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainProcessDetach()
    { 
        return Module1.__native_dllmain_reason == 0; 
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasVcclritReason()
    { 
        return Module1.__native_vcclrit_reason != uint.MaxValue; 
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOtherDllMainReason()
    { 
        // True when no DllMain reason is recorded, when a vcclrit reason is recorded, or when the
        // DllMain reason is neither 1 nor 0. For example, reason 2 with no vcclrit reason gives
        // true, while reason 1 with none gives false.
        return (Module1.__native_dllmain_reason == uint.MaxValue) || (Module1.__native_vcclrit_reason != uint.MaxValue) || ((Module1.__native_dllmain_reason != 1) && (Module1.__native_dllmain_reason != 0)); 
    }
    internal unsafe static int KeepAliveCallback(void* cookie)
    { 
        GC.KeepAlive(2147483647);
        return  0; 
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsShutdown()
    { 
        // Shutdown is needed in two cases: cna() holds while ali is false, or cnb() holds while
        // alk is false and native startup is still __uninitialized. OnProcessExit clears both ali
        // and alk, so after it runs only the cna and cnb results decide.
        return (Module1.cna() && !Module1.ali) || (Module1.cnb() && !Module1.alk && (Module1.__native_startup_state == __enative_startup_state.__uninitialized)); 
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsAppDomainReady()
    { 
        return  Module1.alj; 
    }
    /// <summary>
    /// HandleDomainUnload first tests ala != 0, so clearing ala makes later unload events do
    /// nothing until it is set again.
    /// </summary>
    internal static void ResetExitFlag()
    { 
        Module1.ala = 0; 
    }
    /// <summary>
    /// Clearing akq reopens the one-shot gate that HandleDomainUnload closes with
    /// Interlocked.Exchange, so a later unload can run its cleanup again.
    /// </summary>
    internal static void ResetExitGuard()
    { 
        Module1.akq = 0; 
    }
    internal static void ClearPendingFlag()
    { 
        Module1.akv = false; 
    }
    /// <summary>
    /// Each of the four progress-reset helpers restores one Host.Progress.State field to its
    /// default value and touches nothing else.
    /// </summary>
    internal static void ResetFirstProgress()
    { 
        Module1.ald = default(Host.Progress.State); 
    }
    internal static void ResetSecondProgress()
    { 
        Module1.aky = default(Host.Progress.State); 
    }
    internal static void ResetThirdProgress()
    { 
        Module1.alg = default(Host.Progress.State); 
    }
    internal static void ResetFourthProgress()
    { 
        Module1.akt = default(Host.Progress.State); 
    }
    /// <summary>
    /// The message is stored in the slot before cne runs, so a later GetGcHandleMessage on this
    /// slot reports this phase rather than an earlier one.
    /// </summary>
    internal unsafe static void OnAppDomainInitFailed(Host.LanguageSupport* a)
    { 
        SetGcHandleMessage((GcHandleSlot*) a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        cne();
    }
    /// <summary>
    /// Same pattern: the unload-registration message goes into the slot first, then ehw receives a
    /// handler bound to HandleDomainUnload.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void OnRegisterUnloadEvents(Host.LanguageSupport* a)
    { 
        SetGcHandleMessage((GcHandleSlot*) a, "The C++ module failed to load during registration for the unload events.\n");
        ehw(new EventHandler(Module1.HandleDomainUnload));
    }
    internal static void InvokeAppExitCallback()
    { 
        _app_exit_callback();
    }
    /// <summary>
    /// Runs the exit callback, then unwinds the flags in order. ali is cleared; only when alt is
    /// set do _cexit run, native startup go back to __uninitialized and alt clear; alk is cleared
    /// last. Always returns 0.
    /// </summary>
    internal unsafe static int OnProcessExit(void* cookie)
    { 
        _exit_callback();
        Module1.ali = false;
        if (Module1.alt)
        {
            _cexit();
            Module1.__native_startup_state = __enative_startup_state.__uninitialized;
            Module1.alt = false;
        }
        Module1.alk = false;
        return  0; 
    }
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod]
    internal static void HandleDomainUnload(object source, EventArgs arguments)
    {
        // Two gates apply. Nothing happens unless ala is nonzero, and Interlocked.Exchange lets
        // through only the first caller that swaps akq from 0 to 1, so repeated or concurrent
        // unload events run the cleanup once.
        if ((Module1.ala != 0) && (Interlocked.Exchange(ref Module1.akq, 1) == 0))
        {
            // The decrement result is taken before the callback so that cnv runs only when this
            // call brought Module1.all to zero. With the count at 2, the callback still runs but
            // cnv does not.
            bool flag3 = Interlocked.Decrement(ref Module1.all) == 0;
            _app_exit_callback();
            if (flag3)
            {
                Module1.cnv();
            }
        }
    }

    /// <summary>
    /// Reverses the increment made in RunManagedInitialization: it lowers Module1.all, runs the app
    /// exit callback, and calls cnv only when the count reaches zero. Any exception raised during
    /// this cleanup goes to ehv together with the original failure; null is passed when the thrown
    /// object is not an Exception.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
    internal unsafe static void ReleaseAfterFailure(Host.LanguageSupport* a, Exception innerException)
    {
        try
        {
            bool flag4 = Interlocked.Decrement(ref Module1.all) == 0;
            Module1.InvokeAppExitCallback();
            if (flag4)
            {
                Module1.cnv();
            }
        }
        catch (Exception exception)
        {
            ehv(innerException, exception);
        }
        catch
        {
            ehv(innerException, null);
        }
    }
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
    internal unsafe static void RunManagedInitialization(Host.LanguageSupport* a)
    {
        // flag5 records whether Module1.all has been incremented. A failure raised before that
        // point, such as while storing the message, therefore never lowers a count it did not
        // raise.
        bool flag5 = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetGcHandleMessage((GcHandleSlot*) a, "The C++ module failed to load.\n");
            // The increment and flag5 sit in the finally block of an empty try inside a
            // constrained region, so they run as one unit and a thread abort cannot fall between
            // raising the count and recording it.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref Module1.all);
                flag5 = true;
            }
            // cns receives the same slot, and the slot's message stays in place for the catch
            // blocks below.
            Module1.cns(a);
        }
        catch (Exception exception)
        {
            // On failure the count is rolled back first. eht then receives the slot's current
            // message, which is whichever phase message was stored last, together with the
            // exception.
            if (flag5)
            {
                Module1.ReleaseAfterFailure(a, exception);
            }
            eht(GetGcHandleMessage((GcHandleSlot*) a), exception);
        }
        catch
        {
            if (flag5)
            {
                Module1.ReleaseAfterFailure(a, null);
            }
            eht(GetGcHandleMessage((GcHandleSlot*) a), null);
        }
    }
    /// <summary>
    /// Fills the slot with a fresh GC handle and returns the same pointer, so the call can be
    /// chained like a constructor; FreeLanguageHandle undoes it.
    /// </summary>
    internal unsafe static Host.LanguageSupport* AllocateLanguageHandle(Host.LanguageSupport* a)
    { 
        AllocateGcHandle((GcHandleSlot*) a);
        return a; 
    }
    internal unsafe static void FreeLanguageHandle(Host.LanguageSupport* a)
    { 
        FreeGcHandle((GcHandleSlot*) a);
    }
    [DebuggerStepThrough]
    internal unsafe static GcHandleSlot* AllocateGcHandle(GcHandleSlot* a)
    {
        // The handle starts with a null target until SetGcHandleMessage fills it. Its IntPtr is
        // written into the slot's first pointer-sized field, which Free, Set and Get all read
        // back.
        IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
        *((void**) a) = ptr.ToPointer();
        return a;
    }
    [DebuggerStepThrough]
    internal unsafe static void FreeGcHandle(GcHandleSlot* a)
    {
        // Needs a slot filled by AllocateGcHandle; after Free, the slot is set to null.
        IntPtr ptr = new IntPtr(*((void**) a));
        GCHandle handle = (GCHandle) ptr;
        handle.Free();
        *((void**) a) = null;
    }
    /// <summary>
    /// Replaces the handle's target with the string; the slot must have been allocated first.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcHandleSlot* SetGcHandleMessage(GcHandleSlot* a, string t)
    {
        IntPtr ptr = new IntPtr(*((void**) a));
        GCHandle handle = (GCHandle) ptr;
        handle.Target = t;
        return a;
    }
    /// <summary>
    /// Casts the target back to string, so it returns null when no message has been set since
    /// allocation.
    /// </summary>
    internal unsafe static string GetGcHandleMessage(GcHandleSlot* a)
    {
        IntPtr ptr = new IntPtr(*((void**) a));
        GCHandle handle = (GCHandle) ptr;
        return (string) handle.Target;
    }
    /// <summary>
    /// Assignment returns the left operand unchanged and reads nothing from b.
    /// </summary>
    [SpecialName]
    internal unsafe static std._Container_base_aux* AssignContainerBase(std._Container_base_aux* a, std._Container_base_aux* b)
    { 
        return a; 
    }
    /// <summary>
    /// The pointer comes from eib applied to the member at byte offset 12 of the exception object;
    /// RuntimeErrorMessage uses the same offset.
    /// </summary>
    internal unsafe static sbyte* LogicErrorMessage(std.logic_error* a)
    { 
        return Module1.eib((std.bb*) ((byte*) a + 12)); 
    }
    internal unsafe static sbyte* RuntimeErrorMessage(std.runtime_error* a)
    { 
        return Module1.eib((std.bb*) ((byte*) a + 12)); 
    }
    /// <summary>
    /// A nonzero result from _atexit_m_appdomain is treated as fatal and leads to Module1.abort.
    /// </summary>
    internal unsafe static void _AtModuleExit_m(delegate*<void> pf)
    { 
        if (_atexit_m_appdomain(pf) != 0)
        {
            Module1.abort();
        }
    }
    /// <summary>
    /// A facet node is 8 bytes: the next-node pointer at offset 0 and the facet pointer at offset
    /// 4. RegisterFacet and _Fac_tidy_m use the same layout.
    /// </summary>
    internal unsafe static std._Fac_node* InitFacetNode(std._Fac_node* a, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
    {
        *((std._Fac_node**) a) = _Nextarg;
        *((std.locale.facet**) ((byte*) a + 4)) = _Facptrarg;
        return a;
    }
    internal unsafe static void _Fac_tidy_m()
    {
        std._Fac_node* nodePtr;
        int _Count;
        bool flag = false;
        _Count = 0;
        // eid and eie bracket the drain with the same count; eie runs only if the eid call in the
        // constrained finally finished, which flag records.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Module1.eid(_Count);
                flag = true;
            }
            // Each pass unlinks the head of anq by reading its next pointer at offset 0, then
            // hands the old head to DestroyFacetNode with flag 1 so it is destroyed and deleted,
            // until the list is empty.
            while (Module1.anq != null)
            {
                nodePtr = Module1.anq;
                Module1.anq = *((std._Fac_node**) Module1.anq);
                Module1.DestroyFacetNode(nodePtr, 1);
            }
        }
        finally
        {
            if (flag)
            {
                Module1.eie(_Count);
            }
        }
    }
    /// <summary>
    /// cox is called on the node first; its memory is freed only when bit 0 of b is set, so b = 1
    /// deletes and b = 0 only destroys. The other Destroy helpers below that take (a, b) follow the
    /// same rule.
    /// </summary>
    internal unsafe static void* DestroyFacetNode(std._Fac_node* a, uint b)
    {
        Module1.cox(a);
        if ((b & 1) != 0)
        {
            Module1.delete((void*) a);
        }
        return (void*) a;
    }
    internal unsafe static void RegisterFacet(std.locale.facet* a)
    {
        // An empty list means no cleanup is queued, so _Fac_tidy_m is registered for module exit
        // before the first node is pushed. Once the tidy drains the list, the next registration
        // queues it again.
        if (Module1.anq == null)
        {
            Module1._AtModuleExit_m(&Module1._Fac_tidy_m);
        }
        // The new node is pushed at the head and points at the previous head. The list is
        // therefore last-in, first-out, and _Fac_tidy_m frees facets in reverse order of
        // registration.
        std._Fac_node* nodePtr = (std._Fac_node*) Module1.@new(8);
        std._Fac_node* nodePtr2;
        bool flag = false;
        try
        {
            if (nodePtr != null)
            {
                *((std._Fac_node**) nodePtr) = Module1.anq;
                *((std.locale.facet**) ((byte*) nodePtr + 4)) = a;
                nodePtr2 = nodePtr;
            }
            else
            {
                nodePtr2 = null;
            }
            flag = true;
        }
        finally
        {
            // If building the node throws, flag stays false and the allocation is deleted here;
            // anq is updated only after the try finishes normally.
            if (!flag)
            {
                Module1.delete((void*) nodePtr);
            }
        }
        Module1.anq = nodePtr2;
    }
    [SpecialName]
    internal unsafe static std.bv* AssignBufferBase(std.bv* a, std.bv* b)
    { 
        return a; 
    }
    [DebuggerStepThrough]
    internal unsafe static ValueType GetStoredValue()
    {
        // apf holds a raw GCHandle value. It is rebuilt with GCHandle.FromIntPtr and returned
        // boxed, or null is returned when nothing is stored.
        if (Module1.apf != null)
        {
            IntPtr ptr = new IntPtr(Module1.apf);
            return GCHandle.FromIntPtr(ptr);
        }
        return null;
    }
    [DebuggerStepThrough]
    internal unsafe static void SetStoredValue(object value)
    {
        // apf is cleared before cpf stores the new value.
        Module1.apf = null;
        Module1.cpf(value);
    }
    [DebuggerStepThrough][return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockObject()
    {
        return Module1.cpg() != null;
    }
    [DebuggerStepThrough]
    internal unsafe static void EnsureLockObject()
    {
        // Creation is reference-counted. The first caller finds no lock object, creates one,
        // stores it through cpf and zeroes apg; every call then adds one to apg. After two calls
        // apg is 2, and ReleaseLockReference or DecrementLockCounter must run twice before cph is
        // called.
        if (!Module1.HasLockObject())
        {
            object obj = new object();
            Module1.apf = null;
            Module1.cpf(obj);
            Module1.apg = 0;
        }
        Module1.apg = Module1.apg + 1;
    }
    /// <summary>
    /// Undoes one EnsureLockObject call; cph runs when apg drops to zero. DecrementLockCounter
    /// below performs the same steps.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        Module1.apg = Module1.apg - 1;
        if (Module1.apg == 0)
        {
            Module1.cph();
        }
    }
    /// <summary>
    /// EnterLock and ExitLock assume the lock object exists; the Try variants check HasLockObject
    /// first and return false instead of locking.
    /// </summary>
    [DebuggerStepThrough]
    internal static void EnterLock()
    { 
        Monitor.Enter(Module1.cpg());
    }
    [DebuggerStepThrough]
    internal static void ExitLock()
    { 
        Monitor.Exit(Module1.cpg());
    }
    /// <summary>
    /// Returns true only when a lock object existed and Monitor.Enter returned; pair it with
    /// TryExitLock.
    /// </summary>
    [DebuggerStepThrough][return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool flag;
        if (Module1.HasLockObject())
        {
            Monitor.Enter(Module1.cpg());
            flag = true;
        }
        else
        {
            flag = false;
        }
        return flag;
    }
    [DebuggerStepThrough][return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool flag;
        if (Module1.HasLockObject())
        {
            Monitor.Exit(Module1.cpg());
            flag = true;
        }
        else
        {
            flag = false;
        }
        return flag;
    }
    /// <summary>
    /// Adds a reference through EnsureLockObject, then confirms the object exists; the exit-list
    /// setups compare this result with true.
    /// </summary>
    [DebuggerStepThrough][return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureLockExists()
    {
        Module1.EnsureLockObject();
        return  Module1.HasLockObject(); 
    }
    [DebuggerStepThrough]
    internal static void DecrementLockCounter()
    {
        Module1.apg = Module1.apg - 1;
        if (Module1.apg == 0)
        {
            Module1.cph();
        }
    }
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        int num;
        bool flag = true;
        num = 0;
        if (Module1.EnsureLockExists() == flag)
        {
            // Runs only when the lock object exists. 0x80 bytes give 32 slots of 4 bytes, matching
            // apc = 0x20. apd and ape start with the same encoded pointer, so they describe an
            // empty range. Returns 1 on success and 0 otherwise.
            IntPtr ptr = Marshal.AllocHGlobal(0x80);
            Module1.apd = (delegate*<void>*) _encode_pointer(ptr.ToPointer());
            Module1.ape = Module1.apd;
            Module1.apc = 0x20;
            num = 1;
        }
        return num;
    }
    /// <summary>
    /// Same setup for the appdomain exit list, except that it returns 1 even when the lock object
    /// could not be ensured; in that case the list fields are left as they were.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool flag = true;
        if (Module1.EnsureLockExists() == flag)
        {
            IntPtr ptr = Marshal.AllocHGlobal(0x80);
            Module1.__onexitbegin_app_domain = (delegate*<void>*) _encode_pointer(ptr.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 0x20;
        }
        return 1;
    }
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    { 
        return  typeof(Host.ThisModule).Module.ModuleHandle; 
    }
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        IntPtr ptr;
        RuntimeMethodHandle handle;
        // The pointer value is used as a metadata token: it is cast to int, resolved against this
        // module's handle, and the method's native entry point is returned as a function pointer.
        ModuleHandle handle2 = Module1.GetThisModuleHandle();
        handle = handle2.ResolveMethodHandle((int) methodToken);
        ptr = handle.GetFunctionPointer();
        return (delegate*<void*>) ptr.ToPointer();
    }
    /// <summary>
    /// DestroyEl and DestroyEm free the pointer stored in the first field and leave the field
    /// itself unchanged.
    /// </summary>
    internal unsafe static void DestroyEl(std.el* a)
    { 
        Module1.delete(*((void**) a)); 
    }
    internal unsafe static void DestroyEm(std.em* a)
    { 
        Module1.delete(*((void**) a));
    }
    internal unsafe static std.CppValue* GetAllocatorSelf(std.CppValue* a)
    { 
        return a; 
    }
    [SpecialName]
    internal unsafe static std.CppValue* AssignAllocator(std.CppValue* a, std.CppValue* b)
    { 
        return a; 
    }
    /// <summary>
    /// Allocates a 4-byte auxiliary node holding a back-pointer to a, then stores the node pointer
    /// in a's first field. If the allocation returns null, that field becomes null. Returns a.
    /// </summary>
    internal unsafe static std.em* AllocateContainerNode(std.em* a, std.CppValue* _Al)
    {
        void* voidPtr = Module1.@new(4);
        std._Aux_cont* _auxPtr;
        std._Aux_cont* _auxPtr2 = (std._Aux_cont*) voidPtr;
        bool flag = false;
        try
        {
            if (voidPtr != null)
            {
                *((std.em**) voidPtr) = a;
                _auxPtr = (std._Aux_cont*) voidPtr;
            }
            else
            {
                _auxPtr = null;
            }
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                Module1.delete((void*) _auxPtr2, voidPtr);
            }
        }
        *((std._Aux_cont**) a) = _auxPtr;
        return a;
    }
    /// <summary>
    /// count is not read; the whole block is freed with a single delete.
    /// </summary>
    internal unsafe static void DeallocateAuxCont(std.AllocatorResult* a, std._Aux_cont* _Ptr, uint count)
    { 
        Module1.delete((void*) _Ptr); 
    }
    /// <summary>
    /// Returns 0x3fffffff for any allocator; the argument is not read.
    /// </summary>
    internal unsafe static uint GetAllocatorMaxSize(std.CppValue* a)
    { 
        return 0x3fffffff; 
    }
    internal unsafe static void* DestroyEg(std.NativeEgTarget* a, uint b)
    {
        Module1.eii(a);
        if ((b & 1) != 0)
        {
            Module1.delete((void*) a);
        }
        return (void*) a;
    }
    internal unsafe static void DeallocateEf(std.CppValue* a, ATL.ef* _Ptr, uint count)
    {
        Module1.delete((void*) _Ptr);
    }
    /// <summary>
    /// _Right is returned only when it is strictly smaller, so ties return _Left; for 5 and 5 the
    /// left pointer comes back.
    /// </summary>
    internal unsafe static uint* SelectSmallerUint(uint* _Left, uint* _Right)
    {
        uint* numPtr;
        if (*_Right < *_Left)
        {
            numPtr = _Right;
        }
        else
        {
            numPtr = _Left;
        }
        return numPtr;
    }
    internal unsafe static std.AllocatorResult* ConstructEnFromAllocator(std.AllocatorResult* a, std.CppValue* b)
    { 
        return a; 
    }
    /// <summary>
    /// Walks the half-open range [_First, _Last) in 4-byte steps and calls eij on each element. A
    /// 12-byte range gives three calls and an empty range gives none. _Last must lie a whole number
    /// of 4-byte steps from _First.
    /// </summary>
    internal unsafe static void DestroyEfRange(ATL.ef* _First, ATL.ef* _Last, std.CppValue* _Al)
    {
        ATL.ef* efPtr = _First;
        if (_First != _Last)
        {
            do
            {
                Module1.eij(efPtr);
                efPtr = (ATL.ef*) ((byte*) efPtr + 4);
            }
            while (efPtr != _Last);
        }
    }
    /// <summary>
    /// Returns an empty tag; only its type carries meaning, and neither argument is read.
    /// </summary>
    internal unsafe static std._Nonscalar_ptr_iterator_tag MakeNonscalarIteratorTag(ATL.ef** first, ATL.ef** last)
    { 
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return tag; 
    }
    internal unsafe static void DestroyEfRangeTagged(ATL.ef* _First, ATL.ef* _Last, std.CppValue* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                Module1.eij(_First);
                _First = (ATL.ef*) ((byte*) _First + 4);
            }
            while (_First != _Last);
        }
    }
    internal unsafe static void DestroyEfElement(std.CppValue* a, ATL.ef* _Ptr)
    { 
        Module1.eij(_Ptr);
    }
    internal unsafe static void DestroyEfSingle(ATL.ef* _Ptr)
    { 
        Module1.eij(_Ptr); 
    }
    internal unsafe static void* DestroyEfDeleting(ATL.ef* a, uint b)
    {
        Module1.eij(a);
        if ((b & 1) != 0)
        {
            Module1.delete((void*) a);
        }
        return (void*) a;
    }
    /// <summary>
    /// Stores the container pointer in the aux node's first field and returns the node.
    /// </summary>
    internal unsafe static std._Aux_cont* InitAuxCont(std._Aux_cont* a, std._Container_base_aux* _Pcont)
    {
        *((std._Container_base_aux**) a) = _Pcont;
        return a;
    }
    internal unsafe static void delete(void* pointer, void* place)
    {
    }
    /// <summary>
    /// No memory is obtained: the given address is returned unchanged, and the matching
    /// delete(void*, void*) does nothing.
    /// </summary>
    internal unsafe static void* PlacementAllocate(uint size, void* _Where)
    { 
        return _Where; 
    }
    internal unsafe static std._Container_base_aux* SelfContainerBase(std._Container_base_aux* a)
    { 
        return a; 
    }
    internal unsafe static void ReleaseContainerBase(std._Container_base_aux* a)
    {
    }
    /// <summary>
    /// Calls eiq on the object, then frees its memory only when bit 0 of b is set.
    /// </summary>
    internal unsafe static void* DestroyCritSec(CCritSec* a, uint b)
    {
        Module1.eiq(a);
        if ((b & 1) != 0)
        {
            Module1.delete((void*) a);
        }
        return (void*) a;
    }
    /// <summary>
    /// The right pointer is chosen only when the comparison is true, so ties and NaN operands
    /// return _Left. SelectLargerDouble below works the same way.
    /// </summary>
    internal unsafe static double* SelectSmallerDouble(double* _Left, double* _Right)
    {
        double* numPtr;
        if (*_Right < *_Left)
        {
            numPtr = _Right;
        }
        else
        {
            numPtr = _Left;
        }
        return numPtr;
    }
    internal unsafe static double* SelectLargerDouble(double* _Left, double* _Right)
    {
        double* numPtr;
        if (*_Left < *_Right)
        {
            numPtr = _Right;
        }
        else
        {
            numPtr = _Left;
        }
        return numPtr;
    }
    /// <summary>
    /// The gh helpers manage one owned char pointer held in gh's first field.
    /// </summary>
    internal unsafe static std.gh* SetStringPointer(std.gh* a, sbyte* _Ptr)
    {
        *((sbyte**) a) = _Ptr;
        return a;
    }
    internal unsafe static void FreeStringPointer(std.gh* a)
    { 
        Module1.delete(*((sbyte**) a));
    }
    internal unsafe static sbyte* GetStringPointer(std.gh* a)
    { 
        return *((sbyte**) a);
    }
    /// <summary>
    /// Passes ownership to the caller: the stored pointer is returned and the field is set to null,
    /// so a later FreeStringPointer passes null rather than the returned buffer.
    /// </summary>
    internal unsafe static sbyte* ReleaseStringPointer(std.gh* a)
    {
        sbyte* numPtr = *((sbyte**) a);
        *((sbyte**) a) = null;
        return numPtr;
    }
    internal unsafe static void* IntPtrToPointer(IntPtr _from_object)
    { 
        return _from_object.ToPointer(); 
    }
    internal unsafe static uint GetWideLengthFromMultiByte(sbyte* _str, uint _count)
    {
        // Counts above int range are rejected because MultiByteToWideChar takes int lengths.
        if (_count > 0x7fffffff)
        {
            throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        // With a null destination and size 0, the call returns the number of UTF-16 chars needed,
        // using code page argument 3. Zero for non-empty input is a failure; zero for empty input
        // is accepted. One is added for the terminator, so three bytes that convert to three chars
        // give 4, and empty input gives 1.
        uint num = (uint) MultiByteToWideChar(3, 0, _str, (int) _count, null, 0);
        if ((num == 0) && (_count != 0))
        {
            throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }
        return num + 1;
    }
    internal unsafe static std.gi* SetWideStringPointer(std.gi* a, char* _Ptr)
    {
        *((char**) a) = _Ptr;
        return a;
    }
    internal unsafe static void FreeWideStringPointer(std.gi* a)
    { 
        Module1.delete(*((char**) a));
    }
    internal unsafe static void ConvertMultiByteToWide(char* _dest, uint _size, sbyte* _src, uint _count)
    {
        // Both sizes must fit in int. Success requires num < _size, leaving room for the
        // terminator written at _dest[num]; num = 0 is accepted only when _size is 1. With _size 4
        // and three converted chars, num is 3 and _dest[3] gets the terminator; with _size 3 the
        // same input throws. A size taken from GetWideLengthFromMultiByte already includes that
        // extra slot.
        if ((_size <= 0x7fffffff) && (_count <= 0x7fffffff))
        {
            uint num = (uint) MultiByteToWideChar(3, 0, _src, (int) _count, _dest, (int) _size);
            if ((num < _size) && ((num != 0) || (_size == 1)))
            {
                _dest[num] = '\0';
                return;
            }
            throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }
        throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
    }
    internal unsafe static char* GetWideStringPointer(std.gi* a)
    { 
        return *((char**) a); 
    }
    internal unsafe static void DestroyHe(ATL.he* a)
    { 
        Module1.eiw((ATL.hf*) a);
    }
    /// <summary>
    /// The member at byte offset 12 is destroyed through eiz; the whole object is deleted only when
    /// bit 0 of b is set. DestroyWaveformSummaryDataMembers performs only the first step.
    /// </summary>
    internal unsafe static void* DestroyWaveformSummaryData(WaveformSummaryData* a, uint b)
    {
        Module1.eiz((std.hg*) ((byte*) a + 12));
        if ((b & 1) != 0)
        {
            Module1.delete((void*) a);
        }
        return (void*) a;
    }
    internal unsafe static void DestroyWaveformSummaryDataMembers(WaveformSummaryData* a)
    { 
        Module1.eiz((std.hg*) ((byte*) a + 12));
    }
    internal unsafe static void DestroyHhPointer(std.hh* a)
    { 
        Module1.delete(*((void**) a));
    }
    internal unsafe static void DestroyHiPointer(std.hi* a)
    { 
        Module1.delete(*((void**) a));
    }
    internal unsafe static void DeallocateHj(std.SwapHelper* a, std.hj* _Ptr, uint count)
    { 
        Module1.delete((void*) _Ptr); 
    }
    /// <summary>
    /// Forwards to MapD3DFormatToPixelFormat, so its fallback to Format32bppArgb applies.
    /// </summary>
    internal static PixelFormat ConvertD3DFormat(_D3DFORMAT from)
    { 
        return Module1.MapD3DFormatToPixelFormat(from); 
    }
    /// <summary>
    /// Same walk as DestroyEfRange but with 0x18-byte elements, so a 48-byte range gives two eja
    /// calls.
    /// </summary>
    internal unsafe static void DestroyHjRange(std.hj* _First, std.hj* _Last, std.SwapHelper* _Al)
    {
        std.hj* hjPtr = _First;
        if (_First != _Last)
        {
            do
            {
                Module1.eja(hjPtr);
                hjPtr = (std.hj*) ((byte*) hjPtr + 0x18);
            }
            while (hjPtr != _Last);
        }
    }
    internal static PixelFormat MapD3DFormatToPixelFormat(_D3DFORMAT from)
    {
        PixelFormat format;
        PixelFormat format2;
        // YUY2, UYVY and UNKNOWN go straight to Undefined; every other format tries
        // MapD3DFormatStandard.
        if (_D3DFORMAT.D3DFMT_YUY2 == from)
        {
            format2 = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UYVY == from)
        {
            format2 = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UNKNOWN == from)
        {
            format2 = PixelFormat.Undefined;
        }
        else
        {
            format2 = Module1.MapD3DFormatStandard(from);
        }
        // Whenever the first mapping yields Undefined, both branches end at Format32bppArgb: one
        // when a descriptor check passes, the other through the early return. This method
        // therefore never returns Undefined; for D3DFMT_L8, MapD3DFormatStandard gives Undefined
        // and the caller still gets Format32bppArgb.
        if (PixelFormat.Undefined == format2)
        {
            if (!Module1.IsSupportedFormatDescriptor(from) && !Module1.IsRgbOrAlphaFormat(from))
            {
                format = PixelFormat.Undefined;
            }
            else
            {
                format = PixelFormat.Format32bppArgb;
            }
            format2 = format;
            if (PixelFormat.Undefined == format)
            {
                return PixelFormat.Format32bppArgb;
            }
        }
        return format2;
    }
    internal unsafe static std._Nonscalar_ptr_iterator_tag MakeHjIteratorTag(std.hj** first, std.hj** last)
    { 
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return tag; 
    }
    internal unsafe static void DestroyHjRangeTagged(std.hj* _First, std.hj* _Last, std.SwapHelper* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                Module1.eja(_First);
                _First = (std.hj*) ((byte*) _First + 0x18);
            }
            while (_First != _Last);
        }
    }
    internal unsafe static void DestroyHjElement(std.SwapHelper* a, std.hj* _Ptr)
    { 
        Module1.eja(_Ptr);
    }
    internal static PixelFormat GetUndefinedPixelFormat()
    { 
        return PixelFormat.Undefined; 
    }

    internal static PixelFormat GetArgb32PixelFormat()
    { 
        return PixelFormat.Format32bppArgb; 
    }

    internal static PixelFormat GetDefaultUndefinedPixelFormat()
    { 
        return PixelFormat.Undefined; 
    }
    /// <summary>
    /// Same first stage as MapD3DFormatToPixelFormat without the fallback, so Undefined reaches the
    /// caller. MapD3DFormatCompact has identical logic.
    /// </summary>
    internal static PixelFormat MapD3DFormatWithoutFallback(_D3DFORMAT from)
    {
        PixelFormat format;
        if (_D3DFORMAT.D3DFMT_YUY2 == from)
        {
            format = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UYVY == from)
        {
            format = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UNKNOWN == from)
        {
            format = PixelFormat.Undefined;
        }
        else
        {
            format = Module1.MapD3DFormatStandard(from);
        }
        return format;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsSupportedFormatDescriptor(_D3DFORMAT format)
    {
        AVPixelFormat format2;
        // YUY2, UYVY and UNKNOWN map to fixed FFmpeg formats (YUYV422, UYVY422 and YUV420P); every
        // other format goes through ToFFmpegFormat21OrFallback.
        if (_D3DFORMAT.D3DFMT_YUY2 == format)
        {
            format2 = AVPixelFormat.AV_PIX_FMT_YUYV422;
        }
        else if (_D3DFORMAT.D3DFMT_UYVY == format)
        {
            format2 = AVPixelFormat.AV_PIX_FMT_UYVY422;
        }
        else if (_D3DFORMAT.D3DFMT_UNKNOWN == format)
        {
            format2 = AVPixelFormat.AV_PIX_FMT_YUV420P;
        }
        else
        {
            format2 = Module1.ToFFmpegFormat21OrFallback(format);
        }
        // A null descriptor gives false; otherwise the result is bit 0x20 of the descriptor byte
        // at offset 7.
        AVPixFmtDescriptor* descriptorPtr = av_pix_fmt_desc_get(format2);
        return (descriptorPtr != null) && ((*((byte*) descriptorPtr + 7) & 0x20) != 0);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsRgbOrAlphaFormat(_D3DFORMAT format)
    {
        bool flag;
        AVPixelFormat format2;
        byte num;
        if (_D3DFORMAT.D3DFMT_YUY2 == format)
        {
            format2 = AVPixelFormat.AV_PIX_FMT_YUYV422;
        }
        else if (_D3DFORMAT.D3DFMT_UYVY == format)
        {
            format2 = AVPixelFormat.AV_PIX_FMT_UYVY422;
        }
        else if (_D3DFORMAT.D3DFMT_UNKNOWN == format)
        {
            format2 = AVPixelFormat.AV_PIX_FMT_YUV420P;
        }
        else
        {
            format2 = Module1.ToFFmpegFormat21OrFallback(format);
        }
        // Same mapping as above. The result is true when the descriptor exists and the byte at
        // offset 7 has mask 2 or mask 0x40 set; a byte of 0x42 passes both tests, while 0x20
        // passes neither.
        AVPixFmtDescriptor* descriptorPtr = av_pix_fmt_desc_get(format2);
        if ((descriptorPtr != null) && ((((num = *((byte*) descriptorPtr + 7)) & 2) != 0) || ((num & 0x40) != 0)))
        {
            flag = true;
        }
        else
        {
            flag = false;
        }
        return flag;
    }
    internal unsafe static void DestroyHjSingle(std.hj* _Ptr)
    { 
        Module1.eja(_Ptr); 
    }
    internal unsafe static void* DeallocateHjDeleting(std.hj* a, uint b)
    {
        Module1.eja(a);
        if ((b & 1) != 0)
        {
            Module1.delete((void*) a);
        }
        return (void*) a;
    }
    internal static PixelFormat MapD3DFormatCompact(_D3DFORMAT from)
    {
        PixelFormat format;
        if (_D3DFORMAT.D3DFMT_YUY2 == from)
        {
            format = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UYVY == from)
        {
            format = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UNKNOWN == from)
        {
            format = PixelFormat.Undefined;
        }
        else
        {
            format = Module1.MapD3DFormatStandard(from);
        }
        return format;
    }
    internal unsafe static void DestroyLy(std.ly* a)
    { 
        Module1.delete(*((void**) a));
    }
    internal unsafe static void DestroyLz(std.lz* a)
    { 
        Module1.delete(*((void**) a));
    }
    internal static _D3DFORMAT GetSentinelFormatA()
    { 
        return _D3DFORMAT.D3DFMT_YUY2; 
    }
    /// <summary>
    /// Unlike MapD3DFormatCompact, YUY2 is not filtered here and goes to MapD3DFormatStandard.
    /// </summary>
    internal static PixelFormat MapD3DFormatSubset(_D3DFORMAT from)
    {
        PixelFormat format;
        if (_D3DFORMAT.D3DFMT_UYVY == from)
        {
            format = PixelFormat.Undefined;
        }
        else if (_D3DFORMAT.D3DFMT_UNKNOWN == from)
        {
            format = PixelFormat.Undefined;
        }
        else
        {
            format = Module1.MapD3DFormatStandard(from);
        }
        return format;
    }
    internal unsafe static void DeallocateSummary(std.PairSwapper* a, WaveformSummaryData.Summary* _Ptr, uint count)
    { 
        Module1.delete((void*) _Ptr); 
    }
    internal static _D3DFORMAT GetFourccFormatB()
    { 
        return _D3DFORMAT.D3DFMT_UYVY; 
    }

    internal static PixelFormat GetUndefinedFormatFallback()
    { 
        return PixelFormat.Undefined; 
    }

    /// <summary>
    /// Only UNKNOWN is filtered, so YUY2 and UYVY reach MapD3DFormatStandard.
    /// </summary>
    internal static PixelFormat MapD3DFormatOrDefault(_D3DFORMAT from)
    { 
        if (_D3DFORMAT.D3DFMT_UNKNOWN == from)
        {
            return PixelFormat.Undefined;
        }
        return Module1.MapD3DFormatStandard(from);
    }
    internal static _D3DFORMAT GetZeroD3DFormat()
    { 
        return _D3DFORMAT.D3DFMT_UNKNOWN; 
    }

    internal static PixelFormat GetUndefinedPixelFormatC()
    { 
        return PixelFormat.Undefined; 
    }
    internal static PixelFormat MapD3DFormatStandard(_D3DFORMAT from)
    {
        PixelFormat format;
        // Three formats map directly: A8R8G8B8 to Format32bppArgb, X8R8G8B8 to Format32bppRgb and
        // R8G8B8 to Format24bppRgb. L8 gives Undefined, and every other value goes to
        // ToGdiFormat27OrFallback.
        if (_D3DFORMAT.D3DFMT_A8R8G8B8 == from)
        {
            format = PixelFormat.Format32bppArgb;
        }
        else if (_D3DFORMAT.D3DFMT_X8R8G8B8 == from)
        {
            format = PixelFormat.Format32bppRgb;
        }
        else if (_D3DFORMAT.D3DFMT_R8G8B8 == from)
        {
            format = PixelFormat.Format24bppRgb;
        }
        else
        {
            if (_D3DFORMAT.D3DFMT_L8 != from)
            {
                return Module1.ToGdiFormat27OrFallback(from);
            }
            format = PixelFormat.Undefined;
        }
        return format;
    }
    internal static _D3DFORMAT GetD3DFormat21()
    { 
        return _D3DFORMAT.D3DFMT_A8R8G8B8; 
    }
    /// <summary>
    /// Lacks the A8R8G8B8 case of MapD3DFormatStandard, so that format goes to
    /// ToGdiFormat27OrFallback here.
    /// </summary>
    internal static PixelFormat MapD3DFormat22(_D3DFORMAT from)
    {
        PixelFormat format;
        if (_D3DFORMAT.D3DFMT_X8R8G8B8 == from)
        {
            format = PixelFormat.Format32bppRgb;
        }
        else if (_D3DFORMAT.D3DFMT_R8G8B8 == from)
        {
            format = PixelFormat.Format24bppRgb;
        }
        else
        {
            if (_D3DFORMAT.D3DFMT_L8 != from)
            {
                return Module1.ToGdiFormat27OrFallback(from);
            }
            format = PixelFormat.Undefined;
        }
        return format;
    }
    internal static _D3DFORMAT GetD3DFormat22()
    { 
        return _D3DFORMAT.D3DFMT_X8R8G8B8; 
    }

    internal static PixelFormat GetArgb32RgbPixelFormat()
    { 
        return PixelFormat.Format32bppRgb; 
    }
    /// <summary>
    /// Keeps only the R8G8B8 and L8 cases; X8R8G8B8 and A8R8G8B8 both go to
    /// ToGdiFormat27OrFallback.
    /// </summary>
    internal static PixelFormat MapD3DFormat20(_D3DFORMAT from)
    {
        PixelFormat format;
        if (_D3DFORMAT.D3DFMT_R8G8B8 == from)
        {
            format = PixelFormat.Format24bppRgb;
        }
        else
        {
            if (_D3DFORMAT.D3DFMT_L8 != from)
            {
                return Module1.ToGdiFormat27OrFallback(from);
            }
            format = PixelFormat.Undefined;
        }
        return format;
    }
    internal static _D3DFORMAT GetD3DFormat20()
    { 
        return _D3DFORMAT.D3DFMT_R8G8B8; 
    }

    internal static PixelFormat GetRgb24PixelFormat()
    { 
        return PixelFormat.Format24bppRgb; 
    }
}

#endregion
