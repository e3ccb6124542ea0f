/*
 * Base for transitions whose model stores a Direction: it exposes that value as a typed, editable
 * property and reads it back from legacy serialized data. Subclasses choose a starting direction
 * through the protected constructor that takes one. Alternatively they rebuild from a model, an
 * XML element or serialization data, which all pass through to Transition. The TModel constraint
 * requires a DirectionTransitionModel with a parameterless constructor.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Undo;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    public abstract class DirectionTransition<TModel> : Transition<TModel>,
        IDirectionTransition
        where TModel : DirectionTransitionModel, new()
    {
        public virtual Direction Direction
        {
            get => (Direction)Model.Direction;
            // Edits go through RegisterUndo with the property name instead of writing
            // Model.Direction directly.
            set => this.RegisterUndo(() => Model.Direction, value,
                nameof(Direction));
        }

        #region Constructors

        protected DirectionTransition()
        {
        }

        protected DirectionTransition(Direction direction) : this()
        {
            // The model is written directly here, so the initial direction is set without going
            // through RegisterUndo.
            Model.Direction = direction;
        }

        protected DirectionTransition(TModel model) : base(model)
        {
        }

        protected DirectionTransition(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected DirectionTransition(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Legacy Serialization

        protected override bool LegacySetObjectData(SerializationEntry entry,
            IFormatterConverter converter,
            StreamingContext context)
        {
            // The legacy "direction" entry is checked before the base class sees the entry. A
            // non-null value is written straight into the model's SimpleValue, and the entry
            // counts as handled.
            var direction =
                entry.GetValue(SerializationConstants.Direction);

            if (direction != null)
            {
                ((SimpleValue<Direction>)Model.Direction).Value =
                    (Direction)direction;
                return true;
            }

            return base.LegacySetObjectData(entry, converter, context);
        }

        #endregion

        #region Legacy Serialization Constants

        static class SerializationConstants
        {
            public const string Direction = "direction";
        }

        #endregion
    }
}
