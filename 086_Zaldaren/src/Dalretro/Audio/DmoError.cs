/*
 * Turns DMO HRESULT failures into exceptions with readable text. GetErrorText maps the
 * DMO-specific codes in DmoResults to fixed messages and falls back to the system message for any
 * other code. ThrowExceptionForHR throws a COMException carrying that text together with the
 * original code.
 */
#region Using Directives

using System.Windows.Forms;
using System.Runtime.InteropServices;
#endregion

namespace Dalretro.Audio
{
    /// <summary>
    /// Failure codes recognised by the switch in GetErrorText. The private constructor means the
    /// class is used only through its constants.
    /// </summary>
    sealed class DmoResults
    {
        public const int E_InvalidStreamIndex = -2147220991; 
        public const int E_InvalidType = -2147220990; 
        public const int E_TypeNotSet = -2147220989;
        public const int E_NotAccepting = -2147220988;
        public const int E_TypeNotAccepted = -2147220987;
        public const int E_NoMoreItems = -2147220986;
        private DmoResults()
        {
        }
    }

    sealed class DmoError
    {
        private DmoError()
        {
        }
        public static string GetErrorText(int hr)
        {
            string errString = null;

            switch (hr)
            {
                case DmoResults.E_InvalidStreamIndex:
                    errString = "Invalid stream index.";
                    break;

                case DmoResults.E_InvalidType:
                    errString = "Invalid media type.";
                    break;

                case DmoResults.E_TypeNotSet:
                    errString = "Media type was not set. One or more streams require a media type before this operation can be performed.";
                    break;

                case DmoResults.E_NotAccepting:
                    errString = "Data cannot be accepted on this stream. You might need to process more output data; see IMediaObject::ProcessInput.";
                    break;

                case DmoResults.E_TypeNotAccepted:
                    errString = "Media type was not accepted.";
                    break;

                case DmoResults.E_NoMoreItems:
                    errString = "Media-type index is out of range.";
                    break;

                // Any other code, including general COM failures, takes its text from
                // Win32Exception.
                default:
                    errString = new System.ComponentModel.Win32Exception(hr).Message;
                    break;
            }

            return errString;
        }

        public static void ThrowExceptionForHR(int hr)
        {
            // Only negative values count as failures; zero and positive success codes return
            // without throwing.
            if (hr < 0)
            {
                string description = GetErrorText(hr);
                if (description != null)
                {
                    throw new COMException(description, hr);
                }
                else
                {
                    // Reached only when no text was found for the code.
                    Marshal.ThrowExceptionForHR(hr);
                }
            }
        }
    }
}
