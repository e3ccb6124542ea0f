/*
 * Random-bars mask animation that adds one setting, RandomBarsDirection, on top of its base class
 * and carries it through each persistence route. For XML it appends the rbDir attribute after the
 * base attributes and reads it back after the base read. For binary serialization it writes
 * randomBarsDirection and claims that entry in SetObjectData, passing every other entry to the
 * base class. The copy constructor copies the direction, and the parameterless constructor starts
 * it at Vertical.
 */
using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    [Serializable]
    public class RandomBarsAnimation : MaskAnimation, IShapeRandomBarsAnimation
    {
        public new const string LocalName = "random";

        public override XName XName => LocalName;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.RandomBars;

        public override AnimationType AnimationType => AnimationType.RandomBars;

        public RandomBarsDirection RandomBarsDirection { get; set; }

        /// <summary>
        /// Converts by underlying numeric value, not by member name.
        /// </summary>
        Direction IDirectionAnimation.Direction => (Direction)RandomBarsDirection;

        public override MaskType MaskType => MaskType.RandomBars;

        public RandomBarsAnimation()
        {
            RandomBarsDirection = RandomBarsDirection.Vertical;
        }

        public RandomBarsAnimation(RandomBarsAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            RandomBarsDirection = other.RandomBarsDirection;
        }

        public RandomBarsAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        internal RandomBarsAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override XElement CreateXElement([NotNull] IXWriter writer, XName name)
        {
            var xelement = base.CreateXElement(writer, name);
            xelement.Add(EnumValue.ToXAttribute("rbDir", RandomBarsDirection));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            RandomBarsDirection = xelement.Attribute<RandomBarsDirection>("rbDir");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("randomBarsDirection", RandomBarsDirection);
        }

        protected override bool SetObjectData(
            SerializationEntry entry,
            IFormatterConverter c,
            StreamingContext context)
        {
            // GetValue is asked for this class's entry name. A non-null result means the entry
            // belongs here, so it is applied and true is returned. Any other entry, which yields
            // null, goes on to the base class.
            var o = Serialization.GetValue(entry, "randomBarsDirection");
            if (o != null)
            {
                RandomBarsDirection = (RandomBarsDirection)o;
                return true;
            }

            return base.SetObjectData(entry, c, context);
        }
    }
}
