/*
 * Immutable holder for the outcome of a format choice: the constructor stores a result code, a
 * native format pointer and two names, and the properties only read them back; the pointer is kept
 * as given, not copied or freed here.
 */
using System;

namespace Dalretro.Audio
{
    public class FormatChooseResult
    {
        private String _formatName;
        private String _formatTagName;
        private IntPtr _format;
        private Int32 _result;

        public FormatChooseResult(Int32 result, IntPtr format,
            String formatTagName, String formatName)
        {
            _result = result;
            _format = format;
            _formatTagName = formatTagName;
            _formatName = formatName;
        }

        public String FormatName { get { return _formatName; } }
        public String FormatTagName { get { return _formatTagName; } }
        public IntPtr Format { get { return _format; } }
        public Int32 Result { get { return _result; } }
    }
}
