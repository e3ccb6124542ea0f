/*
 * Adapts a design-layer Shape to the IShape interface used by the trigger view models, mostly
 * through type tests and forwarded properties. Related objects such as motion paths, the slide and
 * the parent are wrapped again on each access, so callers get new wrapper instances and should not
 * compare them by reference. GetAllStateNames merges the shape's own state names with the fixed
 * state set of an illustrated character.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Shape = Zaldaren.Design.Shape;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ShapeWrapper : IShape
    {
        private readonly Shape shape;

        public ShapeWrapper(Shape shape)
        {
            this.shape = shape;
        }

        public System.Guid Guid => this.shape.Guid;

        public bool IsResult
        {
            get { return this.shape is Zaldaren.Design.Shapes.IResultsInteraction; }
        }

        public bool IsSound => shape is Zaldaren.Design.Shapes.Sound;

        public bool IsVideo => shape is Zaldaren.Design.Shapes.Controls.Video;

        public bool IsSlider
        {
            get { return this.shape is Zaldaren.Design.Shapes.ISlider; }
        }

        public bool IsInteraction
        {
            get { return this.shape is Zaldaren.Design.Shapes.IInteraction; }
        }

        public bool IsMotionPath
        {
            get { return this.shape is Zaldaren.Design.Shapes.MotionPaths.IMotionPath; }
        }

        public bool IsNonVisual => shape.IsNonVisual;

        public bool SupportsMotionPathAnimation => this.shape.SupportsMotionPathAnimation;

        /// <summary>
        /// Shapes that do not implement ITriggerProvider report false.
        /// </summary>
        public bool CanHaveTriggers => shape is Zaldaren.Design.Triggers.ITriggerProvider provider ? provider.CanHaveTriggers : false;

        public Zaldaren.Design.Shape LegacyShape => this.shape;

        /// <summary>
        /// All line breaks are removed, so "Line1\r\nLine2" becomes "Line1Line2".
        /// </summary>
        public string DisplayName => NormalizeString(shape.DisplayName);

        public int ZOrder => this.shape.ZOrder;

        /// <summary>
        /// The list is built at once, and each wrapper is given this wrapper as its owning shape.
        /// </summary>
        public IEnumerable<IMotionPath> MotionPaths => 
            this.shape.Animations.MotionPaths.Select(motionPath => new MotionPathWrapper(motionPath, this)).Cast<IMotionPath>().ToList();

        /// <summary>
        /// Only entrance and exit are reported, at most one of each; the wrappers carry just the
        /// animation type, not the underlying animation.
        /// </summary>
        public IEnumerable<IAnimation> Animations
        {
            get
            {
                var animations = new List<IAnimation>();

                if (this.shape.Animations.Entrance != null)
                {
                    animations.Add(new AnimationWrapper(AnimationType.Entrance));
                }

                if (this.shape.Animations.Exit != null)
                {
                    animations.Add(new AnimationWrapper(AnimationType.Exit));
                }

                return animations;
            }
        }

        public ShapeGroup ShapeGroup => this.shape.ShapeGroup;

        public ISlide Slide => new SlideWrapper(this.shape.Slide);

        /// <summary>
        /// Null when the shape is not a text formatter.
        /// </summary>
        public string Customtext => (this.shape as Zaldaren.Design.Shapes.ITextFormatter)?.PlainText;

        public string PluralTriggerDescription => this.shape.PluralTriggerDescription;

        /// <summary>
        /// Requires the legacy shape to implement Zaldaren.Model.IShape, since the cast fails
        /// otherwise.
        /// </summary>
        public IEnumerable<string> StateNames => ((Zaldaren.Model.IShape)LegacyShape).StateNames;

        public bool SupportsStates => shape.SupportsStates;

        public IShape Parent => this.shape.Parent != null ? new ShapeWrapper(this.shape.Parent): null;

        public Zaldaren.Design.Shapes.Controls.Dials.IDialData DialData => shape.DialData;

        /// <summary>
        /// For an illustrated character, any shape state whose name matches a factory name,
        /// ignoring case, is dropped, and the factory names are appended under the factory
        /// category. For example, with "Happy" and "Waving" under category A and a factory name
        /// "happy", the result is Waving/A followed by happy with the factory category.
        /// </summary>
        public IEnumerable<IStateName> GetAllStateNames()
        {
            var characterStateNames = new List<string>();
            var characterStateCategory = string.Empty;
            if (IsIllustratedCharacterShape)
            {
                var stateNames = ((Zaldaren.Design.Characters.ICharacterShapeFactory)new Zaldaren.Design.Characters.CharacterShapeFactory()).CreateStateNames(ThreeSixty.Model.CharacterType.Illustrated);

                characterStateCategory = stateNames.Names.Item1;
                var shapeStates = stateNames.Names.Item2;
                characterStateNames.AddRange(shapeStates.Select(shapeStateName => shapeStateName.Name));
            }

            // Flattens each category entry into one pair per state name, keeping the category as
            // v.Key.
            var states = from v in shape.GetAllStateNames().ToArray()
                from stateName in v.Value
                select new { v, stateName };

            var names = states
                .Where(a => !characterStateNames.Contains(a.stateName, System.StringComparer.InvariantCultureIgnoreCase))
                .Select(a => new StateName(a.stateName, a.v.Key));
                    
            var all = names.Cast<IStateName>().ToList();
            all.AddRange(characterStateNames.Select(characterState => new StateName(characterState, characterStateCategory)).Cast<IStateName>());
            return all;
        }
        

        #region legacy

        public string GetDefaultTypeName()
        {
            return this.shape.GetDefaultTypeName();
        }

        /// <summary>
        /// Does nothing for shapes without state support.
        /// </summary>
        public void AddStateIfNeeded(string stateName)
        {
            (this.shape as Zaldaren.Design.IShapeStates)?.AddStateIfNeeded(stateName);
        }

        /// <summary>
        /// False when the shape is not a trigger provider.
        /// </summary>
        public bool SupportsEvent(string eventId)
        {
            return (this.shape as Zaldaren.Design.Triggers.ITriggerProvider)?.SupportsEvent(eventId) ?? false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// True only for character shapes whose configuration says Illustrated.
        /// </summary>
        bool IsIllustratedCharacterShape => this.shape is Zaldaren.Design.Characters.ICharacterShape illustratedShape
                                            && illustratedShape.Configuration.CharacterType == ThreeSixty.Model.CharacterType.Illustrated;

        static string NormalizeString(string value)
        {
            return Regex.Replace(value, @"\r\n|\r|\n", "");
        }

        #endregion
    }
}
