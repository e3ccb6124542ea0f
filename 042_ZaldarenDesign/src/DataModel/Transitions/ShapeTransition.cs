/*
 * Provides the shape slide transitions, where a single ShapeType value stored in the model drives
 * every derived property: entrance transition type, slide transition kind, default duration, mask
 * type and direction. Nothing is cached in fields, so changing ShapeType changes all of these at
 * once. The parameterless constructor starts at Circle, and TransitionFactory overrides that
 * through an object initializer. Older serialized data is read through LegacySetObjectData, which
 * takes the shape type entry and passes all other entries to the base chain.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class ShapeTransition : MaskTransition<ShapeTransitionModel>, IShapeTransition
    {
        public override TransitionType TransitionType
        {
            get
            {
                // Circle, Diamond, Plus, In and Out are mapped here. SlideTransition,
                // DefaultDuration and MaskType switch over the same five values, and any other
                // value throws in each of them, so a new shape needs a case in all four switches.
                switch (ShapeType)
                {
                    case ShapeType.Circle:
                        return TransitionType.EntranceShapeCircle;
                    case ShapeType.Diamond:
                        return TransitionType.EntranceShapeDiamond;
                    case ShapeType.Plus:
                        return TransitionType.EntranceShapePlus;
                    case ShapeType.In:
                        return TransitionType.EntranceShapeIn;
                    case ShapeType.Out:
                        return TransitionType.EntranceShapeOut;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public override SlideTransition SlideTransition
        {
            get
            {
                switch (ShapeType)
                {
                    case ShapeType.Circle:
                        return SlideTransition.ShapeCircle;
                    case ShapeType.Diamond:
                        return SlideTransition.ShapeDiamond;
                    case ShapeType.Plus:
                        return SlideTransition.ShapePlus;
                    case ShapeType.In:
                        return SlideTransition.ShapeIn;
                    case ShapeType.Out:
                        return SlideTransition.ShapeOut;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public override TimeSpan DefaultDuration
        {
            get
            {
                // Each duration is picked by shape: Circle and Diamond take 800 ms, Plus takes
                // 1000 ms, and In and Out take 1200 ms.
                switch (ShapeType)
                {
                    case ShapeType.Circle:
                        return TimeSpan.FromMilliseconds(800);
                    case ShapeType.Diamond:
                        return TimeSpan.FromMilliseconds(800);
                    case ShapeType.Plus:
                        return TimeSpan.FromMilliseconds(1000);
                    case ShapeType.In:
                        return TimeSpan.FromMilliseconds(1200);
                    case ShapeType.Out:
                        return TimeSpan.FromMilliseconds(1200);
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public ShapeType ShapeType
        {
            // The value is read from and written to the model on every access, so a transition
            // that wraps an existing model reports that model's shape.
            get => (ShapeType) Model.ShapeType;
            set => Model.ShapeType = value;
        }
        private static class SerializationConstants
        {
            /// <summary>
            /// The key under which older serialized data stores the shape type.
            /// </summary>
            public const string ShapeType = "shapeType";
        }
        /// <summary>
        /// Unlike the direction-based transitions, this one does not pass a direction to the base.
        /// It sets Circle, so a new instance maps to valid values in every switch.
        /// </summary>
        public ShapeTransition()
        {
           ShapeType = ShapeType.Circle;
        }
        public ShapeTransition(ShapeTransitionModel model) : base(model)
        {
            
        }
        public ShapeTransition(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        internal ShapeTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // A non-null result is treated as the shape entry. Any other entry is handed to the
            // base chain, which covers shared fields such as duration.
            var shapeType = Serialization.GetValue(entry, SerializationConstants.ShapeType);
            
            if (shapeType != null)
            {
                // Returning true marks the entry as handled, so the base does not see it.
                ShapeType = (ShapeType) shapeType;
                return true;
            }
            
            return base.LegacySetObjectData(entry, c, context);
        }
        public override MaskType MaskType
        {
            get
            {
                // In and Out share RadialWipe. They differ only through Direction below.
                switch (ShapeType)
                {
                    case ShapeType.Circle:
                        return MaskType.OpenCircle;
                    case ShapeType.Diamond:
                        return MaskType.Diamond;
                    case ShapeType.Plus:
                        return MaskType.DoubleWipe;
                    case ShapeType.In:
                        return MaskType.RadialWipe;
                    case ShapeType.Out:
                        return MaskType.RadialWipe;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        /// <summary>
        /// The direction is derived from the shape rather than stored. In gives Direction.In, and
        /// every other shape gives Direction.Out; for example, Circle gives Out.
        /// </summary>
        public override Direction Direction
        {
            get
            {
                if (ShapeType != ShapeType.In)
                {
                    return Direction.Out;
                }

                return Direction.In;
            }
        }
    }
}
