using System.Linq;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Base abstract class for Fill Styles
    /// </summary>
    public abstract class FillStyleBase : IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Write the fill style to a BitStreamWriter
        /// </summary>
        /// <param name="writer"></param>
        public abstract void Write(BitStreamWriter writer);

        /// <summary>
        /// Populate the FillStyle from a BitStreamReader
        /// </summary>
        /// <param name="reader"></param>
        public abstract void Read(BitStreamReader reader);
    }
}
