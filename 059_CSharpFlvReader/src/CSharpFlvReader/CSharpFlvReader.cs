/*
 * Exposes FLV file queries to COM clients through an interface and an implementing class. Each
 * method constructs a new FlvInfo from the given path and copies one or two of its properties into
 * out parameters, so no state is kept between calls.
 */
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using System;
using System.Runtime.InteropServices;

namespace CSharpFlvReader
{
    /// <summary>
    /// The fixed Guid gives the interface the same COM identity each time it is registered.
    /// </summary>
    [Guid("D48A5773-828E-4af6-A4F7-1528C97EE35F")]
    [ComVisible(true)]
    public interface IFlvReader
    {
        /// <summary>
        /// COM callers pass the path as a BSTR, which is marshaled to a managed string.
        /// </summary>
        void GetDimensions([In, MarshalAs(UnmanagedType.BStr)] String filenameBSTR, out Int32 width, out Int32 height);
        void GetDuration([In, MarshalAs(UnmanagedType.BStr)] String filenameBSTR, out Int32 msDuration);
        void GetCodec([In, MarshalAs(UnmanagedType.BStr)] String filenameBSTR, out FlvCodec codec);
    }

    /// <summary>
    /// The class has its own fixed Guid, separate from the interface's.
    /// </summary>
    [Guid("E16E71E3-8217-4739-8AD7-2689581A75F1")]
    [ComVisible(true)]
    public class CFlvReader : IFlvReader
    {
        public void GetDimensions(String filenameBSTR, out Int32 width, out Int32 height)
        {
            FlvInfo info = new FlvInfo(filenameBSTR);
            width = info.Size.Width;
            height = info.Size.Height;
        }

        public void GetDuration(String filenameBSTR, out Int32 msDuration)
        {
            FlvInfo info = new FlvInfo(filenameBSTR);
            msDuration = info.Duration;
        }

        public void GetCodec(String filenameBSTR, out FlvCodec codec)
        {
            FlvInfo info = new FlvInfo(filenameBSTR);

            codec = info.Codec;
        }
    }

}
