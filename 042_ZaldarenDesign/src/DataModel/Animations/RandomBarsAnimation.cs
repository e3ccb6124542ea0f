/*
 * Random-bars mask animation. Its direction lives in the model, and the same value serves as the
 * IDirectionAnimation direction. Construction is forwarded to MaskAnimation, and legacy serialized
 * entries are read through LegacySetObjectData.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Undo;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel.Animations
{
    [Serializable]
    internal sealed class RandomBarsAnimation : MaskAnimation<Zaldaren.DataModel.Animations.RandomBarsAnimationModel>, IShapeRandomBarsAnimation
    {
        public override ShapeAnimation ShapeAnimation
        {
            get { return ShapeAnimation.RandomBars; }
        }

        public override AnimationType AnimationType { get { return AnimationType.MaskRandomBars; } }

        public RandomBarsDirection RandomBarsDirection
        {
            get { return Model.RandomBarsDirection; }
            // Writes through RegisterUndo, passing an accessor for the model property with the new
            // value, instead of assigning the model directly.
            set { this.RegisterUndo(() => Model.RandomBarsDirection, value); }
        }

        /// <summary>
        /// Explicit interface member, so callers using IDirectionAnimation see the random-bars
        /// direction as a Direction.
        /// </summary>
        Direction IDirectionAnimation.Direction { get { return RandomBarsDirection; } }

        public override MaskType MaskType
        {
            get { return MaskType.RandomBars; }
        }

        public RandomBarsAnimation()
        {
        }

        public RandomBarsAnimation(Zaldaren.DataModel.Animations.RandomBarsAnimationModel model) : base(model)
        {
        }

        public RandomBarsAnimation(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        internal RandomBarsAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        private static class SerializationConstants
        {
            public const string RandomBarsDirection = "randomBarsDirection";
        }

        /// <summary>
        /// Returns true when the entry was consumed here. A non-null value under the
        /// randomBarsDirection key is stored in the model; any other entry falls through to the
        /// base handlers.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter converter, StreamingContext context)
        {
            //handle the random bars direction

            var randomBarDirection = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.RandomBarsDirection);
            if (randomBarDirection != null)
            {
                // Sets the model's Value directly, not through the RegisterUndo setter.
                Model.RandomBarsDirection.Value = (RandomBarsDirection) randomBarDirection;
                return true;
            }

            //call the base handlers
            return base.LegacySetObjectData(entry, converter, context);
        }
    }
}
