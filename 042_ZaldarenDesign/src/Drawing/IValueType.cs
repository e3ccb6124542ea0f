/*
 * Theme color element with a settable integer Value.
 */
using System.Windows.Media;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Drawing
{
    public interface IValueType : IThemeColorElement
    {
        int Value { get; set; }
    }
}
