namespace PowerPointExport
{
    /// <summary>
    /// The coclass interface of cProjectFileHandlerClass: its default interface, _cProjectFileHandler,
    /// under the same interface ID, so that new cProjectFileHandler() creates the component.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("FFAA3452-4C70-4093-ACC2-79605880C05B")]
    [System.Runtime.InteropServices.CoClass(typeof(cProjectFileHandlerClass))]
    public interface cProjectFileHandler : _cProjectFileHandler
    {
    }
}
