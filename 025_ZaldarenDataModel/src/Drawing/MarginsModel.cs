/*
 * Holds four Int32Value margins for a leaf element tagged "marg", each side tagged by one letter
 * and starting at 0, and reports whether all four are zero. An instance can be built empty, from
 * four ints, or from an XElement that is handed straight to the base constructor; CloneModel
 * passes its own type to the generic base helper.
 */
namespace Zaldaren.DataModel.Drawing
{

    using System.Xml.Linq;
    using Zaldaren.DataModel.SimpleTypes;

    [Schema("marg")]
    public class MarginsModel : ModelLeafElement
    {
        public MarginsModel()
        {
        }

        public MarginsModel(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public MarginsModel(XElement element)
            : base(element)
        {
        }

        [Schema("l")]
        public Int32Value Left { get; set; } = 0;

        [Schema("t")]
        public Int32Value Top { get; set; } = 0;

        [Schema("r")]
        public Int32Value Right { get; set; } = 0;

        [Schema("b")]
        public Int32Value Bottom { get; set; } = 0;

        /// <summary>
        /// True only when every side equals 0; margins built as (0, 0, 0, 1) give false because
        /// Bottom is 1.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MarginsModel>(deep);
        }
    }
}
