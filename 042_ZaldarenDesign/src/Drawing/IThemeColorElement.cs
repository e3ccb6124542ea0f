/*
 * Theme color element that changes a WPF color in place through ref and writes itself with an
 * XmlWriter.
 */
using System;
using System.Windows.Media;
using System.Xml;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Drawing
{
    public interface IThemeColorElement : ICloneable, IXElementCreator
    {
        void Apply(ref Color color);

        void WriteToXml(XmlWriter writer);
    }
}
