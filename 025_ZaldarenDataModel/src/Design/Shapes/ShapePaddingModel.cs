/*
 * Holds the four padding sides and an "all equal" flag for a shape. A padding whose sides are all
 * zero counts as empty, and ShapeModel then omits it. The constructors set the flag from the
 * values they are given; the XElement constructor hands loading to the base class.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("padding")]
    public sealed class ShapePaddingModel : ModelLeafElement
    {
        #region Attributes

        [Schema("l")]
        public Int32Value Left { get; set; } = (Int32Value)0;

        [Schema("t")]
        public Int32Value Top { get; set; } = (Int32Value)0;

        [Schema("r")]
        public Int32Value Right { get; set; } = (Int32Value)0;

        [Schema("b")]
        public Int32Value Bottom { get; set; } = (Int32Value)0;

        [Schema("a")]
        public BooleanValue All { get; set; } = (BooleanValue)false;

        #endregion

        public ShapePaddingModel() 
        {        }

        public ShapePaddingModel(int all)
        {
            // The single-value constructor always marks All true and copies the value to every
            // side.
            All = (BooleanValue)true;
            Top = (Int32Value)all;
            Left = (Int32Value)all;
            Right = (Int32Value)all;
            Bottom = (Int32Value)all;
        }

        public ShapePaddingModel(int left, int top, int right, int bottom)
        {
            Top = (Int32Value)top;
            Left = (Int32Value)left;
            Right = (Int32Value)right;
            Bottom = (Int32Value)bottom;
            // All is derived from the values. For example, (5,5,5,5) gives true and (5,0,5,0)
            // gives false.
            All = (BooleanValue)(top == left && top == right && top == bottom);
        }

        public ShapePaddingModel(XElement element) : base(element)
        { }

        /// <summary>
        /// The default constructor leaves every side at 0, so a fresh instance is empty.
        /// </summary>
        internal bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapePaddingModel>(deep);
        }
    }
}
