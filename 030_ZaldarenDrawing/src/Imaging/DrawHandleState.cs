using System.Drawing.Drawing2D;
namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Always is 0, the value of an unset field.
    /// </summary>
    public enum DrawHandleState
    {
        Always,
        Never,
        Selected
    };
}
