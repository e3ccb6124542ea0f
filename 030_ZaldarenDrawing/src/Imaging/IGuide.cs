/*
 * Contract for a guide with an orientation, position, display value and selection state that can
 * be cloned and moved, and that also takes part in history data and two serialization interfaces.
 */
using Zaldaren.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Drawing.Imaging
{
    public interface IGuide
        :
        IHistoryData,
        ISerializable,
        IXSerializable
    {
        int DisplayValue { get; }
        int Last { get; }
        Orientation Orientation { get; }
        int Position { get; }
        bool Selected { get; }
        IGuide Clone();
        bool Move(int x, int y);
        bool MoveByAmount(int value);
    }
}
