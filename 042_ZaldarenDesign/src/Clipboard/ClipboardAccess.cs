/*
 * Wraps an injected clipboard so that reading the data object or one format never throws to the
 * caller. Failures become a logged warning plus a null or false result. Both methods run the
 * ThreadHelper check first.
 */
using Serilog;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

internal sealed class ClipboardAccess : IClipboardDataObjectProvider
{
    private readonly Zaldaren.Doubles.Windows.Forms.IClipboard _clipboard;
    private readonly ILogger _logger;

    public ClipboardAccess(Zaldaren.Doubles.Windows.Forms.IClipboard clipboard, ILogger logger)
    {
        _clipboard = clipboard ?? throw new ArgumentNullException(nameof(clipboard));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Any exception from the wrapped clipboard is logged and returned as null, which the snapshot
    /// factory treats as an unavailable clipboard.
    /// </summary>
    public IDataObject? GetDataObject()
    {
        ThreadHelper.ThrowIfNotOnUIThread();

        try
        {
            return _clipboard.GetDataObject();
        }
        catch (Exception ex)
        {
            _logger.Warning(ex, "Unable to read the data object from the OS clipboard");
            return null;
        }
    }

    /// <summary>
    /// Runs the caller's factory on the data object, and only a non-null result counts as success.
    /// A thrown exception and a null result both give false with data set to default. Each logs the
    /// same warning only when reportFailure is true.
    /// </summary>
    public bool TryGetFormatData<T>(
        IDataObject dataObject,
        string formatName,
        Func<IDataObject, T?> dataFactory,
        out T? data,
        bool reportFailure = true)
    {
        ThreadHelper.ThrowIfNotOnUIThread();
        ArgumentNullException.ThrowIfNull(dataObject);
        ArgumentNullException.ThrowIfNull(formatName);
        ArgumentNullException.ThrowIfNull(dataFactory);

        try
        {
            data = dataFactory(dataObject);
            if (data is not null)
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            if (reportFailure)
            {
                _logger.Warning(
                    ex,
                    "Unable to read clipboard format {FormatName} as {DataType}",
                    formatName,
                    typeof(T).FullName);
            }

            data = default;
            return false;
        }

        if (reportFailure)
        {
            _logger.Warning(
                "Unable to read clipboard format {FormatName} as {DataType}",
                formatName,
                typeof(T).FullName);
        }

        data = default;
        return false;
    }
}
