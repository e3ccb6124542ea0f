/*
 * Adds an undoable Direction to animations whose model carries one. It reads the legacy
 * "direction" entry and passes every other legacy entry to the shared base. Subclasses choose a
 * starting direction through the protected constructor.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Animations
{
    internal abstract class DirectionAnimation<TModel> : Animation<TModel>, IShapeDirectionAnimation
        where TModel : DirectionAnimationModel, new()
    {
        public Direction Direction
        {
            get => (Direction)Model.Direction;
            set => this.RegisterUndo(() => Model.Direction, value);
        }

        protected DirectionAnimation() { }
        /// <summary>
        /// Writes the model directly instead of using the Direction setter, so the initial
        /// direction registers no undo step.
        /// </summary>
        protected DirectionAnimation(Direction direction) => Model.Direction = direction;
        protected DirectionAnimation(TModel model) : base(model) { }
        protected DirectionAnimation(XElement xelement, IXContext context) : base(xelement, context) { }
        protected DirectionAnimation(SerializationInfo info, StreamingContext context) : base(info, context) { }
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter converter,
            StreamingContext context)
        {
            // Takes only the "direction" entry. Every other entry falls through to the easing,
            // level and duration checks in the base class.
            object v = Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.Direction);
            if (v != null)
            {
                Model.Direction.Value = (Direction)v;
                return true;
            }
            return base.LegacySetObjectData(entry, converter, context);
        }

        private static class SerializationConstants
        {
            public const string Direction = "direction";
        }
    }
}
