using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElbeLia.Bootstrapper.Application.Properties;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Maps the setup error codes to their localized messages, each under its full 0x8007xxxx value
/// and, for the Win32 ones, its low 16 bits too.
/// </summary>
internal sealed class ErrorMessageFactory
{
    public IReadOnlyDictionary<uint, string> Create() =>
        new ReadOnlyDictionary<uint, string>(new Dictionary<uint, string>
        {
            { unchecked((uint) 0x80070002), Resources.ErrorMessage80070002 },
            { 0x0002, Resources.ErrorMessage80070002 },
            { unchecked((uint) 0x80070003), Resources.ErrorMessage80070003 },
            { 0x0003, Resources.ErrorMessage80070003 },
            { unchecked((uint) 0x80070005), Resources.ErrorMessage80070005 },
            { 0x0005, Resources.ErrorMessage80070005 },
            { unchecked((uint) 0x80070020), Resources.ErrorMessage80070020 },
            { 0x0020, Resources.ErrorMessage80070020 },
            { unchecked((uint) 0x80070070), Resources.ErrorMessage80070070 },
            { 0x0070, Resources.ErrorMessage80070070 },
            { unchecked((uint) 0x8007015e), Resources.ErrorMessage8007015e },
            { 0x015e, Resources.ErrorMessage8007015e },
            { unchecked((uint) 0x80070570), Resources.ErrorMessage80070570 },
            { 0x0570, Resources.ErrorMessage80070570 },
            { unchecked((uint) 0x80070642), Resources.ErrorMessage80070642 },
            { 0x0642, Resources.ErrorMessage80070642 },
            { unchecked((uint) 0x80070643), Resources.ErrorMessage80070643 },
            { 0x0643, Resources.ErrorMessage80070643 },
            { unchecked((uint) 0x8007064d), Resources.ErrorMessage8007064d },
            { 0x064d, Resources.ErrorMessage8007064d },
            { unchecked((uint) 0x80070652), Resources.ErrorMessage80070652 },
            { 0x0652, Resources.ErrorMessage80070652 },
            { unchecked((uint) 0x800713ec), Resources.ErrorMessage800713EC },
            { 0x13ec, Resources.ErrorMessage800713EC },
            { unchecked((uint) 0x80096005), Resources.ErrorMessage80096005 }
        });
}
