/*
 * Shape appearance that adds a name, an identifier and a renderer, and reports a narrower line
 * width than the base appearance does.
 */
using System;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;

namespace Zaldaren.Design.DataModel
{
    sealed class PictureStyle : ShapeAppearance, IPictureStyle
    {
        public string Name { get; set; } = string.Empty;


        public Guid Guid { get; set; } = Guid.Empty;


        public PictureStyle()
        {

        }

        public PictureStyle(Guid g)
        {
            Guid = g;
        }

        public IShapeRenderer Renderer { get; set; }

        protected override float LineWidthInPixels
        {
            get
            {
                // The base width is divided by four and clamped to the range 1 to 5; for example,
                // 12 gives 3, 2 gives 0.5 and is raised to 1, and 40 gives 10 and is cut to 5.
                return Math.Max(1, Math.Min(5, base.LineWidthInPixels / 4));
            }
        }
    }
}
