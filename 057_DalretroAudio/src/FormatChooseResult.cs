/*
 * Read-only holder for the outcome of choosing a format: a result code, a native pointer to the
 * format, and its tag and format names.
 */
using System;

namespace Dalretro.Audio
{
    public class FormatChooseResult
    {
		private string _formatName;
		private string _formatTagName;
		/// <summary>
		/// Stored as given; nothing in this class frees the memory it points to.
		/// </summary>
		private IntPtr _format;
		private int _result;

        public FormatChooseResult(int result,IntPtr format,string formatTagName, string formatName)
		{
			_result=result;
			_format = format;
			_formatTagName=formatTagName;
			_formatName=formatName;
		}
		public string FormatName
		{
			get
			{
				return _formatName;
			}
		}
		public string FormatTagName
		{
			get
			{
				return _formatTagName;
			}
		}
		public IntPtr Format
		{
			get
			{
				return _format;
			}
		}
		public int Result
		{
			get
			{
				return _result;
			}
		}
    }
}
