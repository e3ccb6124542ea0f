/*
 * Default values for trigger settings, grouped into nested static classes by area: frame, target
 * time, custom actions, xAPI statements, interactions, variables and other actions, media, layers,
 * shapes, scenes, slides and key presses. The top-level members hold defaults for a trigger as a
 * whole, and each nested class holds defaults for the fields its area uses. Values whose types
 * allow it are const. Guid, TimeSpan, Size and the string.Empty defaults are static readonly
 * fields instead, as are the xAPI enum values.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.Triggers;

public static class TriggerDefaults
{
    public const bool Enabled = true;
    public const NavigationDirection NavigationIntent = NavigationDirection.Next;
    /// <summary>
    /// The constant shares its name with its enum type, and the initializer still resolves to the
    /// enum member.
    /// </summary>
    public const NavigationState NavigationState = NavigationState.None;
    /// <summary>
    /// The right-hand side reaches the enum through the Enums prefix because the constant being
    /// declared has the same name as the type.
    /// </summary>
    public const ActionSubType ActionSubType = Enums.ActionSubType.JumpToNext;
    public const string OnStringEvent = "OnStart";
    public const string ActionName = "jumpToSlide";

    public static class Frame
    {
        public const bool RestoreOnMouseLeave = true;
        public static readonly Guid FrameActionGuid = Guid.Empty;
        public static readonly Guid FrameStateGuid = Guid.Empty;
    }

    public static class TargetTimeData
    {
        public const double TimeSeconds = 0;
        /// <summary>
        /// CuePoint is -1 here but 0 in Other. Callers must take the value from the nested class
        /// that matches the field they fill.
        /// </summary>
        public const int CuePoint = -1;
        public const bool UseVariableReference = false;
        /// <summary>
        /// NaN never equals anything, itself included, so a check against this default must use
        /// double.IsNaN rather than ==.
        /// </summary>
        public const double RelativeTime = double.NaN;
        public const bool ModifyPlaybackState = false;
        public const SeekPlaybackState PlaybackState = SeekPlaybackState.Play;
        public const bool UseRelativeTime = false;

        public static readonly Guid Target = Guid.Empty;
    }

    public static class CustomActionData
    {
        public const bool BoolData = false;
        public static readonly string EnumName = string.Empty;
        public static readonly string StringData = string.Empty;
        public static readonly Guid Guid = Guid.Empty;
    }

    public static class XApiStatementData
    {
        public static readonly Guid TargetGuid = Guid.Empty;
        /// <summary>
        /// Unlike the enum defaults elsewhere, these are static readonly rather than const, so they
        /// cannot appear in a switch case label or an attribute argument.
        /// </summary>
        public static readonly XApiVerb Verb = XApiVerb.Interacted;
        public static readonly XApiStatementType StatementType = XApiStatementType.Basic;
        public static readonly XApiTargetType TargetType = XApiTargetType.Slide;
        public static readonly string CustomTarget = string.Empty;
        public static readonly string AdvancedJson = string.Empty;
        public static readonly string AdvancedDisplayName = string.Empty;
    }

    public static class Interaction
    {
        public static readonly Guid SubmitInteractionGuid = Guid.Empty;
    }

    public static class Other
    {
        public const Operators VariableOperator = Operators.Assignment;
        public static readonly TimeSpan Time = TimeSpan.Zero;
        public static readonly string Open = string.Empty;
        public static readonly string Email = string.Empty;
        public static readonly string JavaScript = string.Empty;
        public const bool UseVariable1 = false;
        public static readonly string VariableValue1 = string.Empty;

        public static readonly Guid VariableGuid = Guid.Empty;
        public static readonly Guid Variable1Guid = Guid.Empty;
        public static readonly Guid VariableChangeGuid = Guid.Empty;
        public static readonly Guid MoveShapeGuid = Guid.Empty;
        public static readonly Guid MotionPathGuid = Guid.Empty;
        public static readonly Guid AnimationGuid = Guid.Empty;
        public static readonly Guid ResumeTimelineGuid = Guid.Empty;
        public static readonly Guid PauseTimelineGuid = Guid.Empty;

        /// <summary>
        /// Nested inside Other, so it is reached as TriggerDefaults.Other.BrowserOptions.
        /// </summary>
        public static class BrowserOptions
        {
            public const BrowserWindowType Action = BrowserWindowType.New;
            /// <summary>
            /// Fully qualified with Zaldaren.Enums because the constant has the same name as its
            /// type.
            /// </summary>
            public const BrowserControls BrowserControls = Zaldaren.Enums.BrowserControls.Default;
            public const BrowserWindowSize WindowSize = BrowserWindowSize.Default;
            /// <summary>
            /// Size is a mutable struct, and the field is static readonly. Assigning Width or
            /// Height through this field fails to compile, so callers must copy the 800 by 600
            /// value before changing it.
            /// </summary>
            public static readonly Size CustomWindowSize = new(800, 600);
        }

        public const double DoubleValue = 0;
        public const int CuePoint = 0;
        /// <summary>
        /// Both bounds are 0, so a range built from these two defaults alone contains only 0.
        /// </summary>
        public const int RandomMin = 0;
        public const int RandomMax = 0;
        public const bool UseRandom = false;
        public const bool PositiveCompletionStatus = true;

        /// <summary>
        /// BoolValue is the string "True", not a bool, unlike the bool constants above it.
        /// </summary>
        public const string BoolValue = "True";
    }

    public static class Media
    {
        public static readonly Guid PlayGuid = Guid.Empty;
        public static readonly Guid StopGuid = Guid.Empty;
        public static readonly Guid PauseGuid = Guid.Empty;
        public static readonly Guid ResumeGuid = Guid.Empty;
    }

    public static class SlideLayer
    {
        public static readonly Guid ShowSubSlideGuid = Guid.Empty;
        public static readonly Guid HideSubSlideGuid = Guid.Empty;
    }

    public static class Shape
    {
        public const StateOperators SetStateOperator = StateOperators.Assignment;
        /// <summary>
        /// A new state condition includes all of the listed states, compared with "is/are".
        /// </summary>
        public const TriggerWizardInclude StateInclude = TriggerWizardInclude.includeAll;
        public const TriggerWizardAreNot StatesAreNot = TriggerWizardAreNot.IsAre;
        public static readonly Guid ShowShapeGuid = Guid.Empty;
        public static readonly Guid HideShapeGuid = Guid.Empty;
        public static readonly Guid EnableShapeGuid = Guid.Empty;
        public static readonly Guid DisableShapeGuid = Guid.Empty;
        public static readonly Guid BringToFrontShapeGuid = Guid.Empty;
        public static readonly Guid SendToBackShapeGuid = Guid.Empty;
        public static readonly Guid SetShapeStateGuid = Guid.Empty;
        public static readonly string SetShapeStateName = string.Empty;
        public static readonly string StateName = string.Empty;
    }

    public static class Scene
    {
        public static readonly Guid JumpToSceneGuid = Guid.Empty;
    }

    public static class Slide
    {
        public static readonly Guid JumpToSlideGuid = Guid.Empty;
        public static readonly Guid LightBoxSlideGuid = Guid.Empty;
        public static readonly Guid PrintSlideGuid = Guid.Empty;

        public const bool LightBoxShowNavigation = false;
    }

    public static class KeyPress
    {
        /// <summary>
        /// Keys is the Windows Forms key enumeration, and Keys.None holds no key.
        /// </summary>
        public const Keys OnKeyPressData = Keys.None;
        public const bool CaseSensitive = false;
    }
}
