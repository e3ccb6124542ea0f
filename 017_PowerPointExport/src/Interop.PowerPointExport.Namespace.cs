/*
 * Declares a managed wrapper for a COM class so .NET code can create it and call it like an
 * ordinary object. Every member is extern with InternalCall, so the runtime forwards each call to
 * the COM object instead of running managed bodies. The class implements both _cProjectFileHandler
 * and cProjectFileHandler, and calls are routed through those interfaces. Strings cross the
 * boundary as BSTRs. Most arguments go by ref with In and Out, so the COM side may write a new
 * value back into the caller's variable.
 */
namespace PowerPointExport {
    /// <summary>
    /// ComImport together with the Guid below ties this class to the COM class registered under
    /// that ID, and FCanCreate marks it as creatable. ClassInterfaceType.None means no class
    /// interface is generated.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.Guid("08C2BE0D-D911-46B5-8356-FD6822DFF3C0")]
    public class cProjectFileHandlerClass : _cProjectFileHandler, cProjectFileHandler {
        
        /// <summary>
        /// AudioFilename is marshalled as a BSTR in both directions. After the call, the variable
        /// holds whatever string the COM method left in it, which may differ from the one passed
        /// in.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809349)]
        public virtual extern void ExtractNarration([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string AudioFilename);
        
        /// <summary>
        /// Uses the same by-ref BSTR pattern as ExtractNarration, so the caller must pass a
        /// variable rather than a literal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809350)]
        public virtual extern void ExtractWO([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string FolderName);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809351)]
        public virtual extern void ExtractMovie([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string MovieName);
        
        /// <summary>
        /// Obj is marshalled as an IDispatch pointer, so the object passed has to be reachable
        /// through IDispatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809352)]
        public virtual extern void SetPPTInstance([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] ref object Obj);
        
        /// <summary>
        /// get_Handle and set_Handle share DispId 1745027073 and carry SpecialName, which marks
        /// them as the getter and setter of one COM property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        public virtual extern int get_Handle();
        
        /// <summary>
        /// The setter takes its value by ref, so callers pass a variable. In and Out let the COM
        /// side rewrite it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        public virtual extern void set_Handle([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int p0);
        
        /// <summary>
        /// Pairs with set_ProjectFilename under DispId 1745027072, and the returned BSTR is
        /// converted into a managed string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_ProjectFilename();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        public virtual extern void set_ProjectFilename([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809360)]
        public virtual extern void HideProgress();
        
        /// <summary>
        /// The filename travels by ref like the Extract methods, and the result comes back as a
        /// double.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809361)]
        public virtual extern double GetFileTime([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string szFilename);
        
        /// <summary>
        /// The SAFEARRAY of VT_UI1 returned by COM is converted into a managed byte[]. Path is
        /// in-only, so a literal works here. Callers that omit truncateToByte send -1, and the COM
        /// implementation decides how that value is read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1610809368)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI1)]
        public virtual extern byte[] GetFileBytes([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Path, [System.Runtime.InteropServices.InAttribute()] int truncateToByte = -1);
    }
}
