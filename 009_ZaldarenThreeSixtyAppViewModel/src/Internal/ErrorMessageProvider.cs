/*
 * Turns a Windows error code into a localized message and falls back to a generic unknown-error
 * text. Most entries appear twice: once as the plain Win32 code and once as its HRESULT form,
 * which puts 0x8007 in the high word. So 0x00000005 and 0x80070005 both give the access-denied
 * text. The one trust entry, 0x80096005, appears only in its HRESULT form.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Properties;

sealed class ErrorMessageProvider : IErrorMessageProvider
{
    /// <summary>
    /// Built once when the type is first used. A repeated key would make the dictionary initializer
    /// throw, and the type would then fail to initialize.
    /// </summary>
    static readonly IReadOnlyDictionary<uint, string> MesssageDictionary = new ReadOnlyDictionary<uint, string>(
        new Dictionary<uint, string>
        {
            // https://docs.microsoft.com/en-us/windows/win32/debug/system-error-codes
            // Make sure the same key does not appear more than once (pair of values with same key)
            { 0x00000002, Resources.ErrorMessage80070002 }, // ERROR_FILE_NOT_FOUND
            { 0x80070002, Resources.ErrorMessage80070002 },
            { 0x00000003, Resources.ErrorMessage80070003 }, // ERROR_PATH_NOT_FOUND
            { 0x80070003, Resources.ErrorMessage80070003 },
            { 0x00000005, Resources.ErrorMessage80070005 }, // ERROR_ACCESS_DENIED
            { 0x80070005, Resources.ErrorMessage80070005 },
            { 0x00000020, Resources.ErrorMessage80070020 }, // ERROR_SHARING_VIOLATION
            { 0x80070020, Resources.ErrorMessage80070020 },
            { 0x00000070, Resources.ErrorMessage80070070 }, // ERROR_DISK_FULL
            { 0x80070070, Resources.ErrorMessage80070070 },
            { 0x0000015E, Resources.ErrorMessage8007015e }, // ERROR_FAIL_NOACTION_REBOOT
            { 0x8007015e, Resources.ErrorMessage8007015e },
            { 0x00000570, Resources.ErrorMessage80070570 }, // ERROR_FILE_CORRUPT
            { 0x80070570, Resources.ErrorMessage80070570 },
            { 0x00000642, Resources.ErrorMessage80070642 }, // ERROR_INSTALL_USEREXIT
            { 0x80070642, Resources.ErrorMessage80070642 },
            { 0x00000643, Resources.ErrorMessage80070643 }, // ERROR_INSTALL_FAILURE
            { 0x80070643, Resources.ErrorMessage80070643 },
            { 0x0000064D, Resources.ErrorMessage8007064d }, // ERROR_INSTALL_PACKAGE_VERSION
            { 0x8007064d, Resources.ErrorMessage8007064d },
            { 0x00000652, Resources.ErrorMessage80070652 }, // ERROR_INSTALL_ALREADY_RUNNING
            { 0x80070652, Resources.ErrorMessage80070652 },
            { 0x000013EC, Resources.ErrorMessage800713EC },
            { 0x800713EC, Resources.ErrorMessage800713EC },
            { 0x80096005, Resources.ErrorMessage80096005 } // TRUST_E_TIME_STAMP
        });

    /// <summary>
    /// For example, 0x00000643 and 0x80070643 give the same install-failure message, while an
    /// unlisted code such as 0x80070001 gives UnknownError.
    /// </summary>
    public string GetMessage(uint errorCode)
    {
        if (!MesssageDictionary.ContainsKey(errorCode)) {
            return Resources.UnknownError;
        }

        return MesssageDictionary[errorCode];
    }
}
