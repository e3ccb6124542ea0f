using System.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Lines
{
    /// <seealso cref="Zaldaren.IShape" />
    public interface IFreeformShape:IShape 
    {
        #region Public Properties      

        /// <summary>
        ///     Gets the points.
        /// </summary>
        /// <value>The points.</value>
        PointF[] Points { get; }
        #endregion
    }
}
