using System;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// A record that could not be read or parsed, and why.
/// </summary>
public class ErrorModel
{
    public Exception? Exception { get; set; }

    public ErrorType ErrorType { get; set; }

    public IShapeMetafileRecord? Record { get; set; }

    public ErrorModel()
    {
    }

    public ErrorModel(ErrorRecord errorRecord)
    {
        Exception = errorRecord.Exception;
        ErrorType = errorRecord.ErrorType;
        Record = errorRecord;
    }
}
