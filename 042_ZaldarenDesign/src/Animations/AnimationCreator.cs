/*
 * Static entry point that forwards every animation request to one IAnimationFactory, an
 * AnimationFactory created on first use and reused afterwards.
 */
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
	/// <summary>
	/// The <see cref="AnimationCreator"/> class.
	/// </summary>
	public static class AnimationCreator
	{
        #region Public Properties

		/// <summary>
		/// Stays null until Factory is first read, which fills and then reuses it.
		/// </summary>
		private static IAnimationFactory factory;
		private static IAnimationFactory Factory => factory ?? (factory = new AnimationFactory());

        #endregion

        #region Public Methods

        /// <summary>
        /// The factory's result is nullable, so callers must allow for null.
        /// </summary>
        public static IShapeAnimation? CreateAnimation(ShapeAnimation entranceAnimation, bool exit = false)
        {
            return Factory.CreateAnimation(entranceAnimation, exit);
        }

        public static IShapeAnimation CreateAnimation(XElement xelement, IXContext context)
        {
            return Factory.CreateAnimation(xelement, context);
        }

        /// <summary>
        /// Same as the overload above, but the factory returns the animation typed as T.
        /// </summary>
        public static T? CreateAnimation<T>(ShapeAnimation shapeAnimation, bool exit = false) where T : class, IShapeAnimation
        {
            return Factory.CreateAnimation<T>(shapeAnimation, exit);
        }

        public static IShapeDirectionAnimation? CreateAnimationWithDirection(ShapeAnimation shapeAnimation, Direction direction, bool exit = false)
        {
            return Factory.CreateAnimationWithDirection(shapeAnimation, direction, exit);
        }

        #endregion
	}
}
