using Zaldaren.Design.Experiments;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// Serializable pairing of an old and a new shape animation, built on the generic
    /// Experiment base with IShapeAnimation.
    /// </summary>
    [System.Serializable]
    public class AnimationExperiment : Experiment<IShapeAnimation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationExperiment"/> class.
        /// </summary>
        /// <param name="oldAnimation">The old animation.</param>
        /// <param name="newAnimation">The new animation.</param>
        protected AnimationExperiment(IShapeAnimation oldAnimation, IShapeAnimation newAnimation)
            : base(oldAnimation, newAnimation)
        {
        }
    }
}
