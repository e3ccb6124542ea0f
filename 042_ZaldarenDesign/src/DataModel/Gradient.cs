/*
 * Provides a concrete gradient type over GradientModel. All behaviour comes from the generic
 * Gradient base class. The constructors only forward an empty state, an effect type with its model
 * and owning appearance, or legacy serialization data.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// A simple linear gradient description.
    /// </summary>
    [Serializable]
    public sealed class Gradient : Gradient<GradientModel>
    {
        public Gradient()
        {
        }

        public Gradient(EffectType effectType, GradientModel model, IAppearance appearance) : base(effectType, model, appearance)
        {
        }

        public Gradient(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
