/*
 * A mouse-wheel action reuses the drag slide generation from
 * MouseDragAction<MouseWheelActionModel>. It turns off the mouse during the movie, the click and
 * the callout anchor, so the callout is centred near the top instead. Its description text is
 * built from the modifier keys captured when the action was created.
 */
using Zaldaren.DataModel.Storyline.Recording.Actions;
using Zaldaren.Design.Animations;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;
using Zaldaren.Caching;
using ElbeLia.Capture.Actions.Controller;
using ElbeLia.Capture.Recording;
using ElbeLia.Slides.Static;
using Zaldaren.Timeline.Model;
using Zaldaren.Capture.Recording;
using ElbeLia.Capture.LiveRecording;
using Zaldaren.Design;
using Zaldaren.Runtime;
using ElbeLia.Capture.Actions.Controller.Behaviors.Shapes;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.DataModel.Slides;
using ElbeLia.Shapes;

namespace ElbeLia.DataModel.Capture.Recording.Actions
{
    internal sealed class MouseWheelAction : MouseDragAction<MouseWheelActionModel>, IMouseWheelAction
    {
        /// <summary>
        /// Set only by the capture constructor. An action built from a model keeps the default
        /// Modifier value.
        /// </summary>
        private readonly Modifier modifier;

        public MouseWheelAction(IRecording recording, IActionCreateInfo info, Modifier modifier)
            : base(recording, info)
        {
            this.modifier = modifier;
        }

        public MouseWheelAction(MouseWheelActionModel model)
            : base(model) { }

        public Modifier Modifier => modifier;

        public override bool Interactive => false;

        protected override bool ShowCalloutAnchor => false;

        public override StockImages EventIcon => StockImages.EventIconMouseDrag;

        public override string ActionDescription(string languageCode)
        {
            return GetActionDescription(languageCode, false);
        }

        public override string ActionDescriptionRTF(string languageCode)
        {
            return GetActionDescription(languageCode, true);
        }

        protected override bool ShowMouseDuringMovie => false;

        protected override bool HasClick => false;

        /// <summary>
        /// Fetches six text fragments, at template indices 2 to 7, and passes them to
        /// ModifierState.ToString to phrase the modifier. Note that the argument order differs from
        /// the order in which they are fetched. An empty result selects template 0; otherwise
        /// template 1 receives the formatted modifier.
        /// </summary>
        private string GetActionDescription(string languageCode, bool rtf)
        {
            string first = GetActionDescription(
                languageCode, rtf, true, 2, null, null);
            string notfirst = GetActionDescription(
                languageCode, rtf, true, 3, null, null);
            string capital = GetActionDescription(
                languageCode, rtf, true, 4, null, null);
            string capitalNot = GetActionDescription(
                languageCode, rtf, true, 5, null, null);
            string minus = GetActionDescription(
                languageCode, rtf, true, 6, null, null);
            string minusNot = GetActionDescription(
                languageCode, rtf, true, 7, null, null);

            var modifierState = new ModifierState(modifier);
            string formattedModifier = modifierState.ToString(minusNot, first, notfirst, capital, capitalNot, minus);

            if (string.IsNullOrEmpty(formattedModifier))
            {
                return GetActionDescription(
                    languageCode, rtf, true, 0, null, null);
            }

            return GetActionDescription(
                languageCode, rtf, true, 1, formattedModifier, null);
        }
    }
}
