/*
 * Internal shape whose length can be read and set.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    internal interface ILine : IShape
    {

        float Length { get; set; }
    }
}
