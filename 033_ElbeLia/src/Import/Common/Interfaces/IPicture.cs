/*
 * Wraps a single design picture shape for use by import code.
 */
using Zaldaren.Design.Shapes;

namespace ElbeLia.Import.Common.Interfaces;

internal interface IPicture
{
    IPictureShape Picture { get; }
}
