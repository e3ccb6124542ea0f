/*
 * Declares how shape animations are built: from a ShapeAnimation kind with an exit flag that
 * defaults to false, from an XML element with its context, or as a typed or direction-bearing
 * result.
 */
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    public interface IAnimationFactory
    {
        IShapeAnimation CreateAnimation(ShapeAnimation entranceAnimation, bool exit = false);
        IShapeAnimation CreateAnimation(XElement xelement, IXContext context);
        T CreateAnimation<T>(ShapeAnimation shapeAnimation, bool exit = false) where T : class, IShapeAnimation;
        IShapeDirectionAnimation CreateAnimationWithDirection(ShapeAnimation shapeAnimation, Direction direction, bool exit = false);
    }
}
