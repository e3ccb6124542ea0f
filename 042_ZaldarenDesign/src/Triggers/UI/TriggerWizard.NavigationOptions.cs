/*
 * Holds per-process identifiers for the six next/previous navigation trigger kinds (button,
 * button-plus-swipe, swipe), a small type that pairs a navigation state with a frame action id,
 * and a test that picks Boolean variables other than a reference one.
 */
using System;
using Zaldaren.DataModel;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
 
namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : BaseDialogForm
    {
        /// <summary>
        /// Each id comes from Guid.NewGuid when the type initializes, so the values change on every
        /// run and cannot be stored and matched across sessions.
        /// </summary>
        private static readonly Guid CreateNextButtonNavTriggerGuid = Guid.NewGuid();
        private static readonly Guid CreateNextButtonSwipeNavTriggerGuid = Guid.NewGuid();
        private static readonly Guid CreateNextSwipeNavTriggerGuid = Guid.NewGuid();
        private static readonly Guid CreatePreviousButtonNavTriggerGuid = Guid.NewGuid();
        private static readonly Guid CreatePreviousButtonSwipeNavTriggerGuid = Guid.NewGuid();
        private static readonly Guid CreatePreviousSwipeNavTriggerGuid = Guid.NewGuid();
        /// <summary>
        /// Static, so every wizard instance shares it; it starts null until something assigns it.
        /// </summary>
        public static Action? lastaction = null;
        private sealed class CreateNavigationOptions
        {
            internal NavigationState NavigationState { get; set; }
            internal Guid FrameActionGuid { get; set; }
            public CreateNavigationOptions(NavigationState navigationState, Guid frameActionGuid)
            {
                this.NavigationState = navigationState;
                this.FrameActionGuid = frameActionGuid;
            }
        }
        /// <summary>
        /// The != operator on the interface type compares references, so a separate object with the
        /// same content still counts as other; a null variable throws before the comparison.
        /// </summary>
        internal static bool IsOtherBooleanVariable(IVariable variable, IVariable referenceVariable)
        {
            return variable.VariableDataType == Zaldaren.Enums.VariableDataType.Boolean 
                && variable != referenceVariable;
        }
    }
}
