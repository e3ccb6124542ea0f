namespace Zaldaren.Resources
{
    using System;    
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// Some of our commonly used images that have been added as resources.
    /// </summary>
    public enum StockImages
    {
        /// <summary>
        /// Used to represent no image was selected.
        /// </summary>
        None = 0,

        /// <summary>
        /// This image is a 16x16px AI icon.
        /// </summary>
        [Resource("Ai16x16.png")]
        Ai16x16,

        /// <summary>
        /// This image is a 32x32px AI icon.
        /// </summary>
        [Resource("Ai32x32.png")]
        Ai32x32,

        /// <summary>
        /// This image is a 14x14px AI Alt Text icon.
        /// </summary>
        [Resource("AiAltText14x14.png")]
        AiAltText14x14,

        /// <summary>
        /// This image is an avatar icon.
        /// </summary>
        [Resource("AiAssistant.png")]
        AiAssistant,

        /// <summary>
        /// This image is a 16x16px Avatar icon.
        /// </summary>
        [Resource("AiAvatar16x16.png")]
        AiAvatar16x16,

        /// <summary>
        /// This image is a 32x32px Avatar icon.
        /// </summary>
        [Resource("AiAvatar32x32.png")]
        AiAvatar32x32,

        /// <summary>
        /// This image is a 32x32px Edit Avatar icon.
        /// </summary>
        [Resource("AiAvatarEdit32x32.png")]
        AiAvatarEdit32x32,

        /// <summary>
        /// This image is a 18x14px Captions icon.
        /// </summary>
        [Resource("AiCaptions18x14.png")]
        AiCaptions18x14,

        /// <summary>
        /// This image is a 24x18px Captions icon.
        /// </summary>
        [Resource("AiCaptions24x18.png")]
        AiCaptions24x18,

        /// <summary>
        /// This image is a custom image style thumbnail used during creation.
        /// </summary>
        [Resource("AiCustomImageStyleThumbnail128x128.png")]
        AiCustomImageStyleThumbnail128x128,

        /// <summary>
        /// This image is a 16x16px Experimental icon.
        /// </summary>
        [Resource("AiExperimental.png")]
        AiExperimental,

        /// <summary>
        /// This image is a 32x32px Image icon.
        /// </summary>
        [Resource("AiImage32x32.png")]
        AiImage32x32,

        /// <summary>
        /// This image is an Image Empty State icon.
        /// </summary>
        [Resource("AiImageEmptyState.png")]
        AiImageEmptyState,

        /// <summary>
        /// This image is a custom image ratio thumbnail.
        /// </summary>
        [Resource("AiLandscape.png")]
        AiLandscape,

        /// <summary>
        /// This image is a 377x340px Offensive Image Alert.
        /// </summary>
        [Resource("AiOffensiveImageAlert.png")]
        AiOffensiveImageAlert,

        /// <summary>
        /// This image is a custom image ratio thumbnail.
        /// </summary>
        [Resource("AiPortrait.png")]
        AiPortrait,

        /// <summary>
        /// This image is a custom image ratio thumbnail.
        /// </summary>
        [Resource("AiSquare.png")]
        AiSquare,

        /// <summary>
        /// This image is a 32x32px Text Insert icon.
        /// </summary>
        [Resource("AiTextInsert32x32.png")]
        AiTextInsert32x32,

        /// <summary>
        /// This image is a 32x32px Tutor icon.
        /// </summary>
        [Resource("AiTutor32x32.png")]
        AiTutor32x32,

        /// <summary>
        /// This image is a 14x14px Ai icon with a gear next to it.
        /// </summary>
        [Resource("AiTutorSettings14x14.png")]
        AiTutorSettings14x14,

        /// <summary>
        /// This image is a 16 x 16px Zaldaren Studio logo on a white background.
        /// </summary>
        [Resource("Application016.png")]
        Application016,

        /// <summary>
        /// This image is a 32 x 32px Zaldaren Studio logo on a white background.  It shows up inside the recycle bin in the properties window
        /// </summary>
        [Resource("Application032.png")]
        Application032,

        /// <summary>
        /// This image is a 256 x 256px Zaldaren Studio logo on a white background.  It is our best quality logo and shows up when we have the Icon View turned on in Windows Explorer.
        /// </summary>
        [Resource("Application256.png")]
        Application256,

        /// <summary>
        /// This image is a 16 x 16px Blank Document Icon with a question mark in it.
        /// </summary>
        [Resource("Document016.png")]
        Document016,

        /// <summary>
        /// This image is a 64 x 64px Blank Document Icon with a question mark in it.
        /// </summary>
        [Resource("Document064.png")]
        Document064,

        /// <summary>
        /// This image is a 16 x 16px Engage logo.
        /// </summary>
        [Resource("Engage016.png")]
        Engage016,

        /// <summary>
        /// This image is a 32 x 32px Engage logo.
        /// </summary>
        [Resource("Engage032.png")]
        Engage032,

        /// <summary>
        /// This image is a 48 x 48px Engage logo.
        /// </summary>
        [Resource("Engage048.png")]
        Engage048,

        /// <summary>
        /// This image is a 14x14px Nova logo.
        /// </summary>
        [Resource("Nova14x14.png")]
        Nova14x14,

        /// <summary>
        /// This image is a 16 x 16px PowerPoint logo.
        /// </summary>
        [Resource("PowerPoint016.png")]
        PowerPoint016,

        /// <summary>
        /// This image is a 32 x 32px PowerPoint logo.
        /// </summary>
        [Resource("PowerPoint032.png")]
        PowerPoint032,

        /// <summary>
        /// This image is a 16 x 16px Quizmaker logo.
        /// </summary>
        [Resource("Quizmaker016.png")]
        Quizmaker016,

        /// <summary>
        /// This image is a 32 x 32px Quizmaker logo.
        /// </summary>
        [Resource("Quizmaker032.png")]
        Quizmaker032,

        /// <summary>
        /// This image is a 48 x 48px Quizmaker logo.
        /// </summary>
        [Resource("Quizmaker048.png")]
        Quizmaker048,


        /// <summary>
        /// This image is a 22 x 22px Pause Icon.
        /// </summary>
        [Resource("ButtonPause22x22.png")]
        ButtonPause22x22,

        /// <summary>
        /// This image is a 22 x 22px Play Icon.
        /// </summary>
        [Resource("ButtonPlay22x22.png")]
        ButtonPlay22x22,

        /// <summary>
        /// This image is a 22 x 22px Stop Icon.
        /// </summary>
        [Resource("ButtonStop22x22.png")]
        ButtonStop22x22,

        /// <summary>
        /// Generic checkbox state image
        /// </summary>
        [Resource("CheckBox.png")]
        CheckBox,

        /// <summary>
        /// This image is a 16 x 16px Slider Icon.
        /// </summary>
        [Resource("SliderShape16x16.png")]
        SliderShape16x16,

        /// <summary>
        /// This image is a 16 x 16px Dial Icon.
        /// </summary>
        [Resource("DialShape16x16.png")]
        DialShape16x16,

        /// <summary>
        /// This image is a 25x25 Popular Options icon.
        /// </summary>
        [Resource("PopularOptions.png")]
        PopularOptions,

        /// <summary>
        /// This image is a 25x25 Proofing Options icon.
        /// </summary>
        [Resource("ProofingOptions.png")]
        ProofingOptions,

        /// <summary>
        /// This image is a 25x25 Save Options icon.
        /// </summary>
        [Resource("SaveOptions.png")]
        SaveOptions,

        /// <summary>
        /// This image is a 25x25 Advanced Icon.
        /// </summary>
        [Resource("AdvancedOptions.png")]
        AdvancedOptions,

        /// <summary>
        /// Typical 16x16px system error image.
        /// </summary>
        [Resource("Error.png")]
        Error,

        /// <summary>
        /// Typical 16x16px system information image.
        /// </summary>
        [Resource("Information.png")]
        Information,

        /// <summary>
        /// Typical 16x16px system warning image.
        /// </summary>
        [Resource("Warning.png")]
        Warning,

        /// <summary>
        /// Typical 16x16px question image.
        /// </summary>
        [Resource("Question.png")]
        Question,



        /// <summary>
        /// Typical 16x16px image populated using the img:placeHolder. Typically this will be shown until JavaScript sets a proper src on the img.
        /// </summary>
        [Resource("AjaxLoader.gif")]
        AjaxLoader,

        /// <summary>
        /// Typical throbbing image.
        /// </summary>
        [Resource("Spinning.gif")]
        Spinning,

        /// <summary>
        /// Typical throbbing image with openneing close.
        /// </summary>
        [Resource("SpinningWait.gif")]
        SpinningWait,
        /// <summary>
        /// Big spinning wait
        /// </summary>
        [Resource("Spinning300x300.png")]
        Spinning300x300,


        /// <summary>
        /// Typical image used to express something is currently in use.
        /// </summary>
        [Resource("InUse.png")]
        InUse,

        /// <summary>
        /// Image depicting a true type (TTF) font.
        /// </summary>
        [Resource("TrueType.png")]
        TrueType,


        /// <summary>
        /// Image depicting any element having an animation.
        /// </summary>
        [Resource("Animate.png")]
        Animate,

        /// <summary>
        /// Image depicting a custom animation.
        /// </summary>
        [Resource("CustomAnimation.png")]
        CustomAnimation,

        /// <summary>
        /// Image depicting an animation.
        /// </summary>
        [Resource("AnimationIcon.png")]
        AnimationIcon,

        /// <summary>
        /// Image depicting an animation direction.
        /// </summary>
        [Resource("AnimationDirection.png")]
        AnimationDirection,

        /// <summary>
        /// Image depicting None effect.
        /// </summary>
        [Resource("AnimationNone16x16.png")]
        AnimationNone16x16,

        /// <summary>
        /// Image depicting fade in effect.
        /// </summary>
        [Resource("AnimationFadeIn16x16.png")]
        AnimationFadeIn16x16,

        /// <summary>
        /// Image depicting fade out effect.
        /// </summary>
        [Resource("AnimationFadeOut16x16.png")]
        AnimationFadeOut16x16,

        /// <summary>
        /// Image depicting fly in effect.
        /// </summary>
        [Resource("AnimationFlyIn16x16.png")]
        AnimationFlyIn16x16,

        /// <summary>
        /// Image depicting fly out effect.
        /// </summary>
        [Resource("AnimationFlyOut16x16.png")]
        AnimationFlyOut16x16,

        /// <summary>
        /// Image depicting grow effect.
        /// </summary>
        [Resource("AnimationGrow16x16.png")]
        AnimationGrow16x16,

        /// <summary>
        /// Image depicting shrink effect.
        /// </summary>
        [Resource("AnimationShrink16x16.png")]
        AnimationShrink16x16,
                
        /// <summary>
        /// Image depicting spiral in effect.
        /// </summary>
        [Resource("AnimationSpiralIn16x16.png")]
        AnimationSpiralIn16x16,

        /// <summary>
        /// Image depicting spiral out effect.
        /// </summary>
        [Resource("AnimationSpiralOut16x16.png")]
        AnimationSpiralOut16x16,

        /// <summary>
        /// Image depicting spin in effect.
        /// </summary>
        [Resource("AnimationSpinIn16x16.png")]
        AnimationSpinIn16x16,

        /// <summary>
        /// Image depicting spin out effect.
        /// </summary>
        [Resource("AnimationSpinOut16x16.png")]
        AnimationSpinOut16x16,

        /// <summary>
        /// Image depicting none effect.
        /// </summary>
        [Resource("AnimationNoneModern32x32.png")]
        AnimationNoneModern32x32,

        /// <summary>
        /// Image depicting custom effect.
        /// </summary>
        [Resource("AnimationCustom.png")]
        AnimationCustom,

        /// <summary>
        /// Image depicting fade in effect.
        /// </summary>
        [Resource("AnimationFadeIn32x32.png")]
        AnimationFadeIn32x32,

        /// <summary>
        /// Image depicting fade out effect.
        /// </summary>
        [Resource("AnimationFadeOut32x32.png")]
        AnimationFadeOut32x32,

        /// <summary>
        /// Image depicting fly in effect.
        /// </summary>
        [Resource("AnimationFlyIn32x32.png")]
        AnimationFlyIn32x32,

        /// <summary>
        /// Image depicting fly out effect.
        /// </summary>
        [Resource("AnimationFlyOut32x32.png")]
        AnimationFlyOut32x32,

        /// <summary>
        /// Image depicting grow effect.
        /// </summary>
        [Resource("AnimationGrow32x32.png")]
        AnimationGrow32x32,

        /// <summary>
        /// Image depicting shrink effect.
        /// </summary>
        [Resource("AnimationShrink32x32.png")]
        AnimationShrink32x32,

        /// <summary>
        /// Image depicting spiral in effect.
        /// </summary>
        [Resource("AnimationSpiralIn32x32.png")]
        AnimationSpiralIn32x32,

        /// <summary>
        /// Image depicting spiral out effect.
        /// </summary>
        [Resource("AnimationSpiralOut32x32.png")]
        AnimationSpiralOut32x32,

        /// <summary>
        /// Image depicting spin in effect.
        /// </summary>
        [Resource("AnimationSpinIn32x32.png")]
        AnimationSpinIn32x32,

        /// <summary>
        /// Image depicting spin out effect.
        /// </summary>
        [Resource("AnimationSpinOut32x32.png")]
        AnimationSpinOut32x32,

        /// <summary>
        /// Image depicting bounce effect.
        /// </summary>
        [Resource("AnimationEntranceBounce32x32.png")]
        AnimationEntranceBounce32x32,

        /// <summary>
        /// Image depicting fade effect.
        /// </summary>
        [Resource("AnimationEntranceFade32x32.png")]
        AnimationEntranceFade32x32,

        /// <summary>
        /// Image depicting float in effect.
        /// </summary>
        [Resource("AnimationEntranceFloatIn32x32.png")]
        AnimationEntranceFloatIn32x32,

        /// <summary>
        /// Image depicting fly in effect.
        /// </summary>
        [Resource("AnimationEntranceFlyIn32x32.png")]
        AnimationEntranceFlyIn32x32,

        /// <summary>
        /// Image depicting grow effect.
        /// </summary>
        [Resource("AnimationEntranceGrow32x32.png")]
        AnimationEntranceGrow32x32,

        /// <summary>
        /// Image depicting grow spin effect.
        /// </summary>
        [Resource("AnimationEntranceGrowSpin32x32.png")]
        AnimationEntranceGrowSpin32x32,

        /// <summary>
        /// Image depicting random bar effect.
        /// </summary>
        [Resource("AnimationEntranceRandomBars32x32.png")]
        AnimationEntranceRandomBars32x32,

        /// <summary>
        /// Image depicting shape effect.
        /// </summary>
        [Resource("AnimationEntranceShape32x32.png")]
        AnimationEntranceShape32x32,

        /// <summary>
        /// Image depicting spin effect.
        /// </summary>
        [Resource("AnimationEntranceSpin32x32.png")]
        AnimationEntranceSpin32x32,

        /// <summary>
        /// Image depicting spin grow effect.
        /// </summary>
        [Resource("AnimationEntranceSpinGrow32x32.png")]
        AnimationEntranceSpinGrow32x32,

        /// <summary>
        /// Image depicting split effect.
        /// </summary>
        [Resource("AnimationEntranceSplit32x32.png")]
        AnimationEntranceSplit32x32,

        /// <summary>
        /// Image depicting swivel effect.
        /// </summary>
        [Resource("AnimationEntranceSwivel32x32.png")]
        AnimationEntranceSwivel32x32,

        /// <summary>
        /// Image depicting wheel effect.
        /// </summary>
        [Resource("AnimationEntranceWheel32x32.png")]
        AnimationEntranceWheel32x32,

        /// <summary>
        /// Image depicting wipe effect.
        /// </summary>
        [Resource("AnimationEntranceWipe32x32.png")]
        AnimationEntranceWipe32x32,

        /// <summary>
        /// Image depicting zoom effect.
        /// </summary>
        [Resource("AnimationEntranceZoom32x32.png")]
        AnimationEntranceZoom32x32,

        /// <summary>
        /// Image depicting bounce effect.
        /// </summary>
        [Resource("AnimationExitBounce32x32.png")]
        AnimationExitBounce32x32,

        /// <summary>
        /// Image depicting fade effect.
        /// </summary>
        [Resource("AnimationExitFade32x32.png")]
        AnimationExitFade32x32,

        /// <summary>
        /// Image depicting float out effect.
        /// </summary>
        [Resource("AnimationExitFloatOut32x32.png")]
        AnimationExitFloatOut32x32,

        /// <summary>
        /// Image depicting fly out effect.
        /// </summary>
        [Resource("AnimationExitFlyOut32x32.png")]
        AnimationExitFlyOut32x32,

        /// <summary>
        /// Image depicting shrink effect.
        /// </summary>
        [Resource("AnimationExitShrink32x32.png")]
        AnimationExitShrink32x32,

        /// <summary>
        /// Image depicting shrink spin effect.
        /// </summary>
        [Resource("AnimationExitShrinkSpin32x32.png")]
        AnimationExitShrinkSpin32x32,

        /// <summary>
        /// Image depicting random bar effect.
        /// </summary>
        [Resource("AnimationExitRandomBars32x32.png")]
        AnimationExitRandomBars32x32,

        /// <summary>
        /// Image depicting animation out shape.
        /// </summary>
        [Resource("AnimationExitShape32x32.png")]
        AnimationExitShape32x32,

        /// <summary>
        /// Image depicting spin effect.
        /// </summary>
        [Resource("AnimationExitSpin32x32.png")]
        AnimationExitSpin32x32,

        /// <summary>
        /// Image depicting spin shrink effect.
        /// </summary>
        [Resource("AnimationExitSpinShrink32x32.png")]
        AnimationExitSpinShrink32x32,

        /// <summary>
        /// Image depicting split effect.
        /// </summary>
        [Resource("AnimationExitSplit32x32.png")]
        AnimationExitSplit32x32,

        /// <summary>
        /// Image depicting swivel effect.
        /// </summary>
        [Resource("AnimationExitSwivel32x32.png")]
        AnimationExitSwivel32x32,

        /// <summary>
        /// Image depicting wheel effect.
        /// </summary>
        [Resource("AnimationExitWheel32x32.png")]
        AnimationExitWheel32x32,

        /// <summary>
        /// Image depicting wipe effect.
        /// </summary>
        [Resource("AnimationExitWipe32x32.png")]
        AnimationExitWipe32x32,

        /// <summary>
        /// Image depicting zoom effect.
        /// </summary>
        [Resource("AnimationExitZoom32x32.png")]
        AnimationExitZoom32x32,


        /// <summary>
        /// Image depicting addEmphasis Effect.
        /// </summary>
        [Resource("AddEmphasis32x32.png")]
        AddEmphasis32x32,

        /// <summary>
        /// Image depicting bounce emphasis effect.
        /// </summary>
        [Resource("EmphasisBounce32x32.png")]
        EmphasisBounce32x32,

        /// <summary>
        /// Image depicting elastic effect.
        /// </summary>
        [Resource("EmphasisElastic32x32.png")]
        EmphasisElastic32x32,

        /// <summary>
        /// Image depicting flash effect.
        /// </summary>
        [Resource("EmphasisFlash32x32.png")]
        EmphasisFlash32x32,

        /// <summary>
        /// Image depicting float effect.
        /// </summary>
        [Resource("EmphasisFloat32x32.png")]
        EmphasisFloat32x32,

        /// <summary>
        /// Image depicting grow effect.
        /// </summary>
        [Resource("EmphasisGrow32x32.png")]
        EmphasisGrow32x32,

        /// <summary>
        /// Image depicting pulse effect.
        /// </summary>
        [Resource("EmphasisPulse32x32.png")]
        EmphasisPulse32x32,

        /// <summary>
        /// Image depicting rotate effect.
        /// </summary>
        [Resource("EmphasisRotate32x32.png")]
        EmphasisRotate32x32,

        /// <summary>
        /// Image depicting shake effect.
        /// </summary>
        [Resource("EmphasisShake32x32.png")]
        EmphasisShake32x32,

        /// <summary>
        /// Image depicting shrink effect.
        /// </summary>
        [Resource("EmphasisShrink32x32.png")]
        EmphasisShrink32x32,

        /// <summary>
        /// Image depicting teeter effect.
        /// </summary>
        [Resource("EmphasisTeeter32x32.png")]
        EmphasisTeeter32x32,

        /// <summary>
        /// Image depicting tilt effect.
        /// </summary>
        [Resource("EmphasisTilt32x32.png")]
        EmphasisTilt32x32,

        /// <summary>
        /// Image depicting tilt grow effect.
        /// </summary>
        [Resource("EmphasisTiltGrow32x32.png")]
        EmphasisTiltGrow32x32,

        /// <summary>
        /// The preset items for the shadows.
        /// </summary>
        [Resource("ShadowPresets.png")]
        ShadowPresets,

        /// <summary>
        /// The options for the shadows.
        /// </summary>
        [Resource("ShadowOptions.png")]
        ShadowOptions,

        /// <summary>
        /// Image depicting a shape button.
        /// </summary>
        [Resource("ShapeButton.png")]
        ShapeButton,

        /// <summary>
        /// Image depicting the Shape Button image.
        /// </summary>
        [Resource("ShapeButtonImages.png")]
        ShapeButtonImages,
        
        /// <summary>
        /// Image depicting an addMotionpath.
        /// </summary>
        [Resource("AddMotionPath32x32.png")]
        AddMotionPath32x32,

        /// <summary>
        /// Image depicting effect options.
        /// </summary>
        [Resource("EffectOptions.png")]
        EffectOptions,

        /// <summary>
        /// Image depicting a orient shape to path.
        /// </summary>
        [Resource("OrientShapeToPath32x32.png")]
        OrientShapeToPath32x32,

        /// <summary>
        /// Image depicting an animation painter.
        /// </summary>
        [Resource("AnimationPainter.png")]
        AnimationPainter,

        /// <summary>
        /// Image depicting a blue star.
        /// </summary>
        [Resource("BlueStar.png")]
        BlueStar,

        /// <summary>
        /// Image depicting a motion path line.
        /// </summary>
        [Resource("MotionPathLine.png")]
        MotionPathLine,

        /// <summary>
        /// Image depicting a motion path arc.
        /// </summary>
        [Resource("MotionPathArc.png")]
        MotionPathArc,

        /// <summary>
        /// Image depicting a motion path turn.
        /// </summary>
        [Resource("MotionPathTurn.png")]
        MotionPathTurn,

        /// <summary>
        /// Image depicting a motion path shape.
        /// </summary>
        [Resource("MotionPathShape.png")]
        MotionPathShape,

        /// <summary>
        /// Image depicting a motion path loop.
        /// </summary>
        [Resource("MotionPathLoop.png")]
        MotionPathLoop,

        /// <summary>
        /// Image depicting a motion path custom.
        /// </summary>
        [Resource("MotionPathCustom.png")]
        MotionPathCustom,

        /// <summary>
        /// Image depicting a motion path circle.
        /// </summary>
        [Resource("MotionPathCircle.png")]
        MotionPathCircle,

        /// <summary>
        /// Image depicting a motion path freeform.
        /// </summary>
        [Resource("MotionPathFreeform.png")]
        MotionPathFreeform,

        /// <summary>
        /// Image depicting a motion path scribble.
        /// </summary>
        [Resource("MotionPathScribble.png")]
        MotionPathScribble,

        /// <summary>
        /// Image depicting a motion path curve.
        /// </summary>
        [Resource("MotionPathCurve.png")]
        MotionPathCurve,

        /// <summary>
        /// Image depicting a motion path square.
        /// </summary>
        [Resource("MotionPathSquare.png")]
        MotionPathSquare,

        /// <summary>
        /// Image depicting a motion path equal triangle.
        /// </summary>
        [Resource("MotionPathEqualTriangle.png")]
        MotionPathEqualTriangle,

        /// <summary>
        /// Image depicting a motion path trapezoid.
        /// </summary>
        [Resource("MotionPathTrapezoid.png")]
        MotionPathTrapezoid,

        /// <summary>
        /// Image depicting a motion path line 18px x 18px.
        /// </summary>
        [Resource("MotionPathLine18x18.png")]
        MotionPathLine18x18,

        /// <summary>
        /// Image depicting a motion path arc 18px x 18px.
        /// </summary>
        [Resource("MotionPathArc18x18.png")]
        MotionPathArc18x18,

        /// <summary>
        /// Image depicting a motion path turn 18px x 18px.
        /// </summary>
        [Resource("MotionPathTurn18x18.png")]
        MotionPathTurn18x18,

        /// <summary>
        /// Image depicting a motion path circle 18px x 18px.
        /// </summary>
        [Resource("MotionPathCircle18x18.png")]
        MotionPathCircle18x18,

        /// <summary>
        /// Image depicting a motion path freeform 18px x 18px.
        /// </summary>
        [Resource("MotionPathFreeform18x18.png")]
        MotionPathFreeform18x18,

        /// <summary>
        /// Image depicting a motion path scribble 18px x 18px.
        /// </summary>
        [Resource("MotionPathScribble18x18.png")]
        MotionPathScribble18x18,

        /// <summary>
        /// Image depicting a motion path square 18px x 18px.
        /// </summary>
        [Resource("MotionPathSquare18x18.png")]
        MotionPathSquare18x18,

        /// <summary>
        /// Image depicting a motion path equal triangle 18px x 18px.
        /// </summary>
        [Resource("MotionPathEqualTriangle18x18.png")]
        MotionPathEqualTriangle18x18,

        /// <summary>
        /// Image depicting a motion path trapezoid 18px x 18px.
        /// </summary>
        [Resource("MotionPathTrapezoid18x18.png")]
        MotionPathTrapezoid18x18,
    
        /// <summary>
        /// Image depicting a motion path curve 18px x 18px.
        /// </summary>
        [Resource("MotionPathCurve18x18.png")]
        MotionPathCurve18x18,
       
        /// <summary>
        /// Image depicting an effect of None.
        /// </summary>
        [Resource("EffectNone.png")]
        EffectNone,

        /// <summary>
        /// Image depicting an effect of Fade.
        /// </summary>
        [Resource("EffectFade.png")]
        EffectFade,

        /// <summary>
        /// Image depicting an effect of Grow.
        /// </summary>
        [Resource("EffectGrow.png")]
        EffectGrow,

        /// <summary>
        /// Image depicting an effect of Fly-In.
        /// </summary>
        [Resource("EffectFlyIn.png")]
        EffectFlyIn,

        /// <summary>
        /// Image depicting an effect of Spin.
        /// </summary>
        [Resource("EffectSpin.png")]
        EffectSpin,

        /// <summary>
        /// Image depicting an effect of Ascend.
        /// </summary>
        [Resource("EffectAscend.png")]
        EffectAscend,

        /// <summary>
        /// Image depicting an effect of Descend.
        /// </summary>
        [Resource("EffectDescend.png")]
        EffectDescend,

        /// <summary>
        /// Image depicting effect options at the size of 16x16px.
        /// </summary>
        [Resource("EffectOptions16x16.png")]
        EffectOptions16x16,

        /// <summary>
        /// This image is a 32 x 32px Microphone icon.
        /// </summary>
        [Resource("Record32x32.png")]
        Record,

        /// <summary>
        /// This image is a 24 x 24px Microphone icon.
        /// </summary>
        [Resource("Record24x24.png")]
        Record24,

        /// <summary>
        /// This image is a 16 x 16px Microphone icon.
        /// </summary>
        [Resource("Record16x16.png")]
        Record16,

        /// <summary>
        /// This image is a 16 x 16px New Recording Icon
        /// </summary>
        [Resource("NewRecording16x16.png")]
        NewRecording16,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Image Icon
        /// </summary>
        [Resource("ThreeSixtyDegreeImage16x16.png")]
        ThreeSixtyDegreeImage16x16,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Image Icon
        /// </summary>
        [Resource("ThreeSixtyDegreeImageInsert32x32.png")]
        ThreeSixtyDegreeImageInsert,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Edit Icon
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaEdit_32x32.png")]
        ThreeSixtyDegreeMediaEdit,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Edit Icon
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaEdit_16x16.png")]
        ThreeSixtyDegreeMediaEdit16x16,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Replace Icon
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaReplace_32x32.png")]
        ThreeSixtyDegreeMediaReplace,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Replace Icon
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaReplace_16x16.png")]
        ThreeSixtyDegreeMediaReplace16x16,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Marker Icon Light
        /// </summary>
        [Resource("ThreeSixtyDegreeMarkerIconLight32x32.png")]
        ThreeSixtyDegreeMarkerIconLight,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Marker Icon Change
        /// </summary>
        [Resource("ThreeSixtyDegreeMarkerChangeIcon32x32.png")]
        ThreeSixtyDegreeMarkerChangeIcon,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Marker Type Change
        /// </summary>
        [Resource("ThreeSixtyDegreeMarkerChangeType32x32.png")]
        ThreeSixtyDegreeMarkerChangeType,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Marker Icon Dark
        /// </summary>
        [Resource("ThreeSixtyDegreeMarkerIconDark32x32.png")]
        ThreeSixtyDegreeMarkerIconDark,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Accent Color
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaAccentColor32x32.png")]
        ThreeSixtyDegreeMediaAccentColor,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Marker Theme color
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerTheme32x32.png")]
        ThreeSixtyDegreeMediaMarkerTheme,

        /// <summary>
        /// This image is a 64 x 64px 360 Degree Marker Theme Light
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerThemeLight64x64.png")]
        ThreeSixtyDegreeMediaMarkerThemeLight,

        /// <summary>
        /// This image is a 64 x 64px 360 Degree Marker Theme Dark
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerThemeDark64x64.png")]
        ThreeSixtyDegreeMediaMarkerThemeDark,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Marker Label
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerLabel32x32.png")]
        ThreeSixtyDegreeMediaMarkerLabel,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Marker trigger
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerTrigger32x32.png")]
        ThreeSixtyDegreeMediaMarkerTrigger,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Hotspot Hint
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaHotspotHint32x32.png")]
        ThreeSixtyDegreeMediaHotspotHint,
        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Tooltip
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaTooltip32x32.png")]
        ThreeSixtyDegreeMediaTooltip,
        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Marker Corners
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerCorners32x32.png")]
        ThreeSixtyDegreeMediaMarkerCorners,

        /// <summary>
        /// This image is a 64 x 64px 360 Degree Media Marker Corners with None feature
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerCornersNone64x64.png")]
        ThreeSixtyDegreeMediaMarkerCornersNone,

        /// <summary>
        /// This image is a 64 x 64px 360 Degree Media Marker Corners with Normal Feature
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerCornersNormal64x64.png")]
        ThreeSixtyDegreeMediaMarkerCornersNormal,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Insert Marker
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaInsertMarker32x32.png")]
        ThreeSixtyDegreeMediaInsertMarker,

        /// <summary>  
        /// This image is a 32 x 32px 360 Degree Media Insert Hotspot
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaInsertHotspot32x32.png")]
        ThreeSixtyDegreeMediaInsertHotspot,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Marker effects
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarkerEffects32x32.png")]
        ThreeSixtyDegreeMediaMarkerEffects,

        /// <summary>
        /// This image is a 32 x 32px 360 Degree Media Hotspot effects
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaHotspotEffects32x32.png")]
        ThreeSixtyDegreeMediaHotspotEffects,
        
        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Pulse Markers
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaPulseMarkers16x16.png")]
        ThreeSixtyDegreeMediaPulseMarkers,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Pulse Markers When Unvisited
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaPulseMarkersWhenUnvisited16x16.png")]
        ThreeSixtyDegreeMediaPulseMarkersWhenUnvisited,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Pulse Markers Dont Pulse
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaPulseMarkersDontPulse16x16.png")]
        ThreeSixtyDegreeMediaPulseMarkersDontPulse,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Reveal Hotspots
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaRevealHotspots16x16.png")]
        ThreeSixtyDegreeMediaRevealHotspots,

        /// <summary>
        /// This image is a 16 x 16px 360 Degree Media Dont reveal
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaHotspotDontReveal16x16.png")]
        ThreeSixtyDegreeMediaHotspotDontReveal,
        
        /// <summary>
        /// This image is a 32 x 32px Camera Heading
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaCameraHeading32x32.png")]
        ThreeSixtyDegreeMediaCameraHeading,

        /// <summary>
        /// This image is a 16 x 16px Hotspot
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaHotspot16x16.png")]
        ThreeSixtyDegreeMediaHotspot,

         /// <summary>
        /// This image is a 16 x 16px Marker
        /// </summary>
        [Resource("ThreeSixtyDegreeMediaMarker16x16.png")]
        ThreeSixtyDegreeMediaMarker,

        /// <summary>
        /// Image depicting a fill slide.
        /// </summary>
        [Resource("FillSlide_16x16.png")]
        FillSlide,

        /// <summary>
        /// This image is a Merge Slides icon.
        /// </summary>
        [Resource("Merge.png")]
        Merge,

        /// <summary>
        /// This image is a Star icon.
        /// </summary>
        [Resource("StarRating.png")]
        StarRating,

        /// <summary>
        /// This image is a Checkmark icon.
        /// </summary>
        [Resource("ReviewCheck.png")]
        ReviewCheck,

        /// <summary>
        /// This image is a Done icon.
        /// </summary>
        [Resource("Done.png")]
        Done,

        /// <summary>
        /// This image is a Edit icon.
        /// </summary>
        [Resource("Edit.png")]
        Edit,

        /// <summary>
        /// This image is a None icon.
        /// </summary>
        [Resource("NoTransition.png")]
        NoTransition,

        /// <summary>
        /// This image is a Fade Smoothly icon.
        /// </summary>
        [Resource("FadeSmoothly.png")]
        FadeSmoothly,

        /// <summary>
        /// This image is a Fade Cut icon.
        /// </summary>
        [Resource("FadeCut.png")]
        FadeCut,

        /// <summary>
        /// This image is a UncoverDown icon.
        /// </summary>
        [Resource("UncoverDown.png")]
        UncoverDown,

        /// <summary>
        /// This image is a UncoverLeft icon.
        /// </summary>
        [Resource("UncoverLeft.png")]
        UncoverLeft,

        /// <summary>
        /// This image is a UncoverRight icon.
        /// </summary>
        [Resource("UncoverRight.png")]
        UncoverRight,

        /// <summary>
        /// This image is a UncoverUp icon.
        /// </summary>
        [Resource("UncoverUp.png")]
        UncoverUp,

        /// <summary>
        /// This image is a UncoverLeftDown icon.
        /// </summary>
        [Resource("UncoverLeftDown.png")]
        UncoverLeftDown,

        /// <summary>
        /// This image is a UncoverLeftUp icon.
        /// </summary>
        [Resource("UncoverLeftUp.png")]
        UncoverLeftUp,

        /// <summary>
        /// This image is a UncoverRightDown icon.
        /// </summary>
        [Resource("UncoverRightDown.png")]
        UncoverRightDown,

        /// <summary>
        /// This image is a UncoverRightUp icon.
        /// </summary>
        [Resource("UncoverRightUp.png")]
        UncoverRightUp, 

        /// <summary>
        /// This image is a BoxIn icon.
        /// </summary>
        [Resource("BoxIn.png")]
        BoxIn,

        /// <summary>
        /// This image is a BoxOut icon.
        /// </summary>
        [Resource("BoxOut.png")]
        BoxOut,

        /// <summary>
        /// This image is a Newsflash icon.
        /// </summary>
        [Resource("Newsflash.png")]
        Newsflash,

        /// <summary>
        /// This image is a CoverDown icon.
        /// </summary>
        [Resource("CoverDown.png")]
        CoverDown,

        /// <summary>
        /// This image is a CoverLeft icon.
        /// </summary>
        [Resource("CoverLeft.png")]
        CoverLeft,

        /// <summary>
        /// This image is a CoverRight icon.
        /// </summary>
        [Resource("CoverRight.png")]
        CoverRight,

        /// <summary>
        /// This image is a CoverUp icon.
        /// </summary>
        [Resource("CoverUp.png")]
        CoverUp,

        /// <summary>
        /// This image is a CoverLeftDown icon.
        /// </summary>
        [Resource("CoverLeftDown.png")]
        CoverLeftDown,

        /// <summary>
        /// This image is a CoverLeftUp icon.
        /// </summary>
        [Resource("CoverLeftUp.png")]
        CoverLeftUp,

        /// <summary>
        /// This image is a CoverRightDown icon.
        /// </summary>
        [Resource("CoverRightDown.png")]
        CoverRightDown,

        /// <summary>
        /// This image is a CoverRightUp icon.
        /// </summary>
        [Resource("CoverRightUp.png")]
        CoverRightUp,

        /// <summary>
        /// This image is a Transition sound icon.
        /// </summary>
        [Resource("TransitionSound.png")]
        TransitionSound,

        /// <summary>
        /// This image is a Transition speed icon.
        /// </summary>
        [Resource("TransitionSpeed.png")]
        TransitionSpeed,

        /// <summary>
        /// This image is a Transition apply to all icon.
        /// </summary>
        [Resource("TransitionApplyToAll.png")]
        TransitionApplyToAll,

        /// <summary>
        /// This image is a transition icon.
        /// </summary>
        [Resource("Transition.png")]
        Transition,

        /// <summary>
        /// This image is a picture brightness thumbnail image.
        /// </summary>
        [Resource("PictureBrightness.png")]
        PictureBrightness,

        /// <summary>
        /// This image is a picture brightness preview image.
        /// </summary>
        [Resource("PictureBrightnessPreview.png")]
        PictureBrightnessPreview,

        /// <summary>
        /// This image is a picture contrast thumbnail image.
        /// </summary>
        [Resource("PictureContrast.png")]
        PictureContrast,

        /// <summary>
        /// This image is a picture contrast preview image.
        /// </summary>
        [Resource("PictureContrastPreview.png")]
        PictureContrastPreview,

        /// <summary>
        /// This image is a picture recolor thumbnail image.
        /// </summary>
        [Resource("PictureRecolor.png")]
        PictureRecolor,

        /// <summary>
        /// This image is a picture recolor preview image.
        /// </summary>
        [Resource("PictureRecolorPreview.png")]
        PictureRecolorPreview,

        /// <summary>
        /// This image is a picture compress icon.
        /// </summary>
        [Resource("PictureCompress.png")]
        PictureCompress,

        /// <summary>
        /// This image is a picture change icon.
        /// </summary>
        [Resource("PictureChange.png")]
        PictureChange,

        /// <summary>
        /// This image is a picture change icon.
        /// </summary>
        [Resource("PictureChange32x32.png")]
        PictureChange32x32,                   

        /// <summary>
        /// This image is a picture reset icon.
        /// </summary>
        [Resource("PictureReset.png")]
        PictureReset,

        /// <summary>
        /// This image is a picture crop icon.
        /// </summary>
        [Resource("PictureCrop.png")]
        PictureCrop,

        /// <summary>
        /// This image is a picture zoom icon.
        /// </summary>
        [Resource("PictureZoom.png")]
        PictureZoom,

        /// <summary>
        /// This image is a picture blend color icon.
        /// </summary>
        [Resource("PictureBlendColor.png")]
        PictureBlendColor,

        /// <summary>
        /// This image is a line compound icon.
        /// </summary>
        [Resource("LineCompoundType.png")]
        LineCompoundType,

        /// <summary>
        /// This image is a line dash type icon.
        /// </summary>
        [Resource("LineDashType.png")]
        LineDashType,

        /// <summary>
        /// This image is a line arrow start and end icon.
        /// </summary>
        [Resource("LineArrowStartEnd.png")]
        LineArrowStartEnd,

        /// <summary>
        /// This image is a line arrow size icon.
        /// </summary>
        [Resource("LineArrowSize.png")]
        LineArrowSize,

        /// <summary>
        /// This image is a add choice icon.
        /// </summary>
        [Resource("AddChoice.png")]
        AddChoice,
        
        /// <summary>
        /// This image is a delete choice icon.
        /// </summary>
        [Resource("RemoveChoice.png")]
        RemoveChoice,
        
        /// <summary>
        /// This image is a choice layout icon.
        /// </summary>
        [Resource("ChoiceLayout.png")]
        ChoiceLayout,

        /// <summary>
        /// This image is a Promote icon.
        /// </summary>
        [Resource("Promote.png")]
        Promote,

        /// <summary>
        /// This image is a Demote icon.
        /// </summary>
        [Resource("Demote.png")]
        Demote,

        /// <summary>
        /// This image is a Arrow up icon.
        /// </summary>
        [Resource("ArrowUp.png")]
        ArrowUp,

        /// <summary>
        /// This image is a Arrow down icon.
        /// </summary>
        [Resource("ArrowDown.png")]
        ArrowDown,

        /// <summary>
        /// This image is a Arrow left icon.
        /// </summary>
        [Resource("ArrowLeft.png")]
        ArrowLeft,

        /// <summary>
        /// This image is a Arrow left1 icon.
        /// </summary>
        [Resource("ArrowLeft1.png")]
        ArrowLeft1,

        /// <summary>
        /// This image is a Arrow right1 icon.
        /// </summary>
        [Resource("ArrowRight1.png")]
        ArrowRight1,

        /// <summary>
        /// This image is a Arrow right icon.
        /// </summary>
        [Resource("ArrowRight.png")]
        ArrowRight,

        /// <summary>
        /// This image is a Text pane icon.
        /// </summary>
        [Resource("TextPane.png")]
        TextPane,

        /// <summary>
        /// This image is a Star icon.
        /// </summary>
        [Resource("Star.png")]
        Star,

        /// <summary>
        /// This image is a Shield icon.
        /// </summary>
        [Resource("Shield.png")]
        Shield,

        /// <summary>
        /// This image is a OK icon.
        /// </summary>
        [Resource("OK.png")]
        OK,

        /// <summary>
        /// ok with 22x22 dimens
        /// </summary>
        [Resource("Ok22x22.png")]
        Ok22x22,

        /// <summary>
        /// ok flat
        /// </summary>
        [Resource("OkFlat.png")]
        OkFlat,

        /// <summary>
        /// This image is a Cancel icon.
        /// </summary>
        [Resource("Cancel.png")]
        Cancel,

        /// <summary>
        /// This image is a Cancel icon.
        /// </summary>
        [Resource("Cancel16x16.png")]
        Cancel16x16,

        /// <summary>
        /// This image is a SaveAndClose icon.
        /// </summary>
        [Resource("SaveAndClose.png")]
        SaveAndClose,

        /// <summary>
        /// This image is a SaveAndClose icon.
        /// </summary>
        [Resource("SaveAndClose16x16.png")]
        SaveAndClose16x16, 
        /// <summary>
        /// This image is a DecisionFeedback icon.
        /// </summary>
        [Resource("DecisionFeedback.png")]
        DecisionFeedback,

        /// <summary>
        /// This image is a Shuffle icon.
        /// </summary>
        [Resource("Shuffle.png")]
        Shuffle,

        /// <summary>
        /// This image is a Shuffle 32 icon.
        /// </summary>
        [Resource("Shuffle32.png")]
        Shuffle32,

        /// <summary>
        /// This image is a PTBColors icon.
        /// </summary>
        [Resource("PTBColors.png")]
        PTBColors,
        
        /// <summary>
        /// This image is a PTBLayout icon.
        /// </summary>
        [Resource("PTBLayout.png")]
        PTBLayout,
        
        /// <summary>
        /// This image is a PTBNavigation icon.
        /// </summary>
        [Resource("PTBNavigation.png")]
        PTBNavigation,
        
        /// <summary>
        /// This image is a PTBProperties icon.
        /// </summary>
        [Resource("PTBProperties.png")]
        PTBProperties,
        
        /// <summary>
        /// This image is a PTBTextLabels icon.
        /// </summary>
        [Resource("PTBTextLabels.png")]
        PTBTextLabels,

        /// <summary>
        /// This image is a url icon.
        /// </summary>
        [Resource("url.png")]
        Url,

        /// <summary>
        /// This image is a paper clip icon.
        /// </summary>
        [Resource("Paperclip32x32.png")]
        PaperClip32x32,

        /// <summary>
        /// This image is a glossary icon.
        /// </summary>
        [Resource("Glossary32x32.png")]
        Glossary32x32,



        /// <summary>
        /// This image is a speacker icon.
        /// </summary>
        [Resource("Speaker.png")]
        Speaker,

        /// <summary>
        /// The large speaker icon of the screen recording controls' sound source.
        /// </summary>
        [Resource("Speaker_Large.png")]
        speaker_large,

        /// <summary>
        /// The light gray (5 percent) backdrop the screen recording combos paint while they are busy.
        /// </summary>
        [Resource("CaptureWindow5PercentLightGray.png")]
        CaptureWindow5PercentLightGray,

        /// <summary>
        /// The ribbon's application button.
        /// </summary>
        [Resource("Ribbon_ApplicationButton.png")]
        Ribbon_ApplicationButton,

        /// <summary>
        /// The application's name as the licence client's dialogs show it.
        /// </summary>
        [Resource("FireballApplication.png")]
        FireballApplication,

        /// <summary>
        /// This image is a speacker with cc icon.
        /// </summary>
        [Resource("SpeakerWithCc.png")]
        SpeakerWithCc,

        /// <summary>
        /// This image is a media with preview icon.
        /// </summary>
        [Resource("MediaPreview.png")]
        MediaPreview,

        /// <summary>
        /// This image is a media with preview 16x16 icon.
        /// </summary>
        [Resource("MediaPreview16x16.png")]
        MediaPreview16x16,

        /// <summary>
        /// This image is a sound volume icon.
        /// </summary>
        [Resource("SoundVolume.png")]
        SoundVolume,

        /// <summary>
        /// This image is a play sound image.
        /// </summary>
        [Resource("PlaySound.png")]
        PlaySound,

        /// <summary>
        /// This image is a stop sound image.
        /// </summary>
        [Resource("StopSound.png")]
        StopSound,

        /// <summary>
        /// This image is a change sound image.
        /// </summary>
        [Resource("SoundChange.png")]
        ChangeSound,

        /// <summary>
        /// This image is a export sound image.
        /// </summary>
        [Resource("ExportSound.png")]
        ExportSound,

        /// <summary>
        /// This image is a reset sound image.
        /// </summary>
        [Resource("SoundReset.png")]
        ResetSound,

        /// <summary>
        /// This image is a sound thumbnail icon.
        /// </summary>
        [Resource("SoundThumbnail.png")]
        SoundThumbnail,

        /// <summary>
        /// This image is a play movie image.
        /// </summary>
        [Resource("PlayMovie.png")]
        PlayMovie,

        /// <summary>
        /// This image is a show movie image.
        /// </summary>
        [Resource("ShowMovie.png")]
        ShowMovie,

        /// <summary>
        /// This image is a bring to front image.
        /// </summary>
        [Resource("BringToFront.png")]
        BringToFront,

        /// <summary>
        /// This image is a bring forward image.
        /// </summary>
        [Resource("BringForward.png")]
        BringForward,

        /// <summary>
        /// This image is a send to back image.
        /// </summary>
        [Resource("SendToBack.png")]
        SendToBack,

        /// <summary>
        /// This image is a send backward image.
        /// </summary>
        [Resource("SendBackward.png")]
        SendBackward,

        /// <summary>
        /// This image is a group image.
        /// </summary>
        [Resource("Group.png")]
        Group,

        /// <summary>
        /// This image is a regroup image.
        /// </summary>
        [Resource("Regroup.png")]
        Regroup,

        /// <summary>
        /// This image is a ungroup image.
        /// </summary>
        [Resource("Ungroup.png")]
        Ungroup,

        /// <summary>
        /// This image is a align left image.
        /// </summary>
        [Resource("AlignLeft.png")]
        AlignLeft,

        /// <summary>
        /// This image is a align center image.
        /// </summary>
        [Resource("AlignCenter.png")]
        AlignCenter,

        /// <summary>
        /// This image is a align right image.
        /// </summary>
        [Resource("AlignRight.png")]
        AlignRight,

        /// <summary>
        /// This image is a align top image.
        /// </summary>
        [Resource("AlignTop.png")]
        AlignTop,

        /// <summary>
        /// This image is a align middle image.
        /// </summary>
        [Resource("AlignMiddle.png")]
        AlignMiddle,

        /// <summary>
        /// This image is a align bottom image.
        /// </summary>
        [Resource("AlignBottom.png")]
        AlignBottom,

        /// <summary>
        /// This image is a distribute horizontally image.
        /// </summary>
        [Resource("DistributeHorizontally.png")]
        DistributeHorizontally,

        /// <summary>
        /// This image is a distribute vertically image.
        /// </summary>
        [Resource("DistributeVertically.png")]
        DistributeVertically,

        /// <summary>
        /// This image is a toggle gridlines image.
        /// </summary>
        [Resource("Grid.png")]
        Grid,

        /// <summary>
        /// This image is a rotate right image.
        /// </summary>
        [Resource("RotateRight.png")]
        RotateRight,

        /// <summary>
        /// This image is a rotate left image.
        /// </summary>
        [Resource("RotateLeft.png")]
        RotateLeft,

        /// <summary>
        /// This image is a flip vertical image.
        /// </summary>
        [Resource("FlipVertical.png")]
        FlipVertical,

        /// <summary>
        /// This image is a flip horizontal image.
        /// </summary>
        [Resource("FlipHorizontal.png")]
        FlipHorizontal,

        /// <summary>
        /// This image is a bring to front image.
        /// </summary>
        [Resource("BringToFront32x32.png")]
        BringToFront32x32,

        /// <summary>
        /// This image is a send to back image.
        /// </summary>
        [Resource("SendToBack32x32.png")]
        SendToBack32x32,

        /// <summary>
        /// This image is a selection pane image.
        /// </summary>
        [Resource("SelectionPane32x32.png")]
        SelectionPane32x32,

        /// <summary>
        /// This image is a align image.
        /// </summary>
        [Resource("Align32x32.png")]
        Align32x32,

        /// <summary>
        /// This image is a group image.
        /// </summary>
        [Resource("Group32x32.png")]
        Group32x32,

        /// <summary>
        /// This image is a rotate image.
        /// </summary>
        [Resource("Rotate32x32.png")]
        Rotate32x32,

        /// <summary>
        /// This image is a height image.
        /// </summary>
        [Resource("Height.png")]
        Height,

        /// <summary>
        /// This image is a width image.
        /// </summary>
        [Resource("Width.png")]
        Width,

        /// <summary>
        /// This image is a same width image.
        /// </summary>
        [Resource("MakeSameWidth.png")]
        MakeSameWidth,

        /// <summary>
        /// This image is a same height image.
        /// </summary>
        [Resource("MakeSameHeight.png")]
        MakeSameHeight,

        /// <summary>
        /// This image is a same size image.
        /// </summary>
        [Resource("MakeSameSize.png")]
        MakeSameSize,

        /// <summary>
        /// This image is a grow to largest image.
        /// </summary>
        [Resource("GrowToLargest.png")]
        GrowToLargest,

        /// <summary>
        /// This image is a shrink to smallest image.
        /// </summary>
        [Resource("ShrinkToSmallest.png")]
        ShrinkToSmallest,

        /// <summary>
        /// This image is a position image.
        /// </summary>
        [Resource("Position.png")]
        Position,

        /// <summary>
        /// This image is a project size image.
        /// </summary>
        [Resource("ProjectSize32x32.png")]
        ProjectSize32x32,

        /// <summary>
        /// This image is a replay image.
        /// </summary>
        [Resource("Replay.png")]
        Replay,

        /// <summary>
        /// This image is a replay image.
        /// </summary>
        [Resource("Replay16x16.png")]
        Replay16x16,

        /// <summary>
        /// This image is a preview select slide image.
        /// </summary>
        [Resource("PreviewSelectSlide.png")]
        PreviewSelectSlide,


        /// <summary>
        /// This image is a edit slide image.
        /// </summary>
        [Resource("EditSlide.png")]
        EditSlide,

        /// <summary>
        /// This image is a Dev tools image.
        /// </summary>
        [Resource("DevToolsConsole.png")]
        DevToolsConsole,

        /// <summary>
        /// This image is a Eye image.
        /// </summary>
        [Resource("eye.png")]
        Eye,


        /// <summary>
        /// This image is the left end-cap of a TimeLayer in unselected state
        /// </summary>
        [Resource("TimeLayerUnselectedLeft.png")]
        TimeLayerUnselectedLeft,

        /// <summary>
        /// This image is the middle section of a TimeLayer in unselected state
        /// </summary>
        [Resource("TimeLayerUnselectedMiddle.png")]
        TimeLayerUnselectedMiddle,

        /// <summary>
        /// This image is the right end-cap of a TimeLayer in unselected state
        /// </summary>
        [Resource("TimeLayerUnselectedRight.png")]
        TimeLayerUnselectedRight,

        /// <summary>
        /// This image is the icon of a TimeLayer in unselected state and used to indicate the start of a layer.  It appears at the left of the TimeLayer's left end-cap
        /// </summary>
        [Resource("TimeLayerUnselectedHandle.png")]
        TimeLayerUnselectedHandle,

        /// <summary>
        /// This image is the left end-cap of a TimeLayer in selected state
        /// </summary>
        [Resource("TimeLayerSelectedLeft.png")]
        TimeLayerSelectedLeft,

        /// <summary>
        /// This image is the middle section of a TimeLayer in selected state
        /// </summary>
        [Resource("TimeLayerSelectedMiddle.png")]
        TimeLayerSelectedMiddle,

        /// <summary>
        /// This image is the right end-cap of a TimeLayer in selected state
        /// </summary>
        [Resource("TimeLayerSelectedRight.png")]
        TimeLayerSelectedRight,

        /// <summary>
        /// This image is the icon of a TimeLayer in selected state and used to indicate the start of a layer. It appears at the left of the TimeLayer's left end-cap.
        /// </summary>
        [Resource("TimeLayerSelectedHandle.png")]
        TimeLayerSelectedHandle,

        /// <summary>
        /// This image is the left end-cap of a TimeLayer in hover state
        /// </summary>
        [Resource("TimeLayerHoverLeft.png")]
        TimeLayerHoverLeft,

        /// <summary>
        /// This image is the middle section of a TimeLayer in hover state
        /// </summary>
        [Resource("TimeLayerHoverMiddle.png")]
        TimeLayerHoverMiddle,

        /// <summary>
        /// This image is the right end-cap of a TimeLayer in hover state
        /// </summary>
        [Resource("TimeLayerHoverRight.png")]
        TimeLayerHoverRight,

        /// <summary>
        /// This image is the icon of a TimeLayer in hover state and used to indicate the start of a layer.  It appears at the left of the TimeLayer's left end-cap
        /// </summary>
        [Resource("TimeLayerHoverHandle.png")]
        TimeLayerHoverHandle,

        /// <summary>
        /// This image is for a Button (graphical)
        /// </summary>
        [Resource("Timelayer_Button.png")]
        TimeLayerButtonIcon,

        /// <summary>
        /// This image is for a Caption (graphical)
        /// </summary>
        [Resource("Timelayer_Caption.png")]
        TimeLayerCaptionIcon,

        /// <summary>
        /// This image is for a Click Box (graphical)
        /// </summary>
        [Resource("Timelayer_click.png")]
        TimeLayerClickIcon,

        /// <summary>
        /// This image is for a Miscellaneous (graphical)
        /// </summary>
        [Resource("TimeLayer_Default.png")]
        TimeLayerDefaultIcon,

        /// <summary>
        /// This image is for a Highlight (graphical)
        /// </summary>
        [Resource("Timelayer_HighlightBox.png")]
        TimeLayerHighlightBoxIcon,

        /// <summary>
        /// This image is for a Image (graphical)
        /// </summary>
        [Resource("Timelayer_Image.png")]
        TimeLayerImageIcon,

        /// <summary>
        /// This image is for a Flash Clip (graphical)
        /// </summary> 
        [Resource("Timelayer_Swf.png")]
        TimeLayerSwfIcon,

        /// <summary>
        /// This image is for a General Text (graphical)
        /// </summary>
        [Resource("Timelayer_Text.png")]
        TimeLayerTextIcon,

        /// <summary>
        /// This image is for a Text Entry Box (graphical)
        /// </summary>
        [Resource("Timelayer_TextEntry.png")]
        TimeLayerTextEntryIcon,

        /// <summary>
        /// This image is for a Video (graphical)
        /// </summary>
        [Resource("Timelayer_Video.png")]
        TimeLayerVideoIcon,

        /// <summary>
        /// This image is for a Timeline Visibility column.
        /// </summary>
        [Resource("TimelineVisibilityOn.png")]
        TimelineVisibilityOn,
        /// <summary>
        /// This image is for the Timeline visiable column.  Instead of a dark eye, this has a lighter version for a light background.
        /// </summary>
        [Resource("TimelineVisibilityOnLight.png")]
        TimelineVisibilityOnLight,

        /// <summary>
        /// This image is for a Timeline Visibility column.
        /// </summary>
        [Resource("TimelineVisibilityOff.png")]
        TimelineVisibilityOff,

        /// <summary>
        /// This image is for a TimelineLocked column.
        /// </summary>
        [Resource("TimelineLockedOn.png")]
        TimelineLockedOn,

        /// <summary>
        /// This image is for a TimelineLocked column.
        /// </summary>
        [Resource("TimelineLockedOff.png")]
        TimelineLockedOff,

        /// <summary>
        /// This image is a play button small.
        /// </summary>
        [Resource("TimelinePlayButton.png")]
        TimelinePlayButton,

        /// <summary>
        /// This image is a pause button small.
        /// </summary>
        [Resource("TimelinePauseButton.png")]
        TimelinePauseButton,

        /// <summary>
        /// This image is a stop button small.
        /// </summary>
        [Resource("TimelineStopButton.png")]
        TimelineStopButton,

        /// <summary>
        /// This image is a choice column
        /// </summary>
        [Resource("Choice-16.png")]
        Choice16,

        /// <summary>
        /// This image is a align playhead to start icon.
        /// </summary>
        [Resource("AlignPlayheadToStart.png")]
        AlignPlayheadToStart,

        /// <summary>
        /// This image is a align playhead to end icon.
        /// </summary>
        [Resource("AlignPlayheadToEnd.png")]
        AlignPlayheadToEnd,

        /// <summary>
        /// This image is a align to playhead icon.
        /// </summary>
        [Resource("AlignToPlayhead.png")]
        AlignToPlayhead,

        /// <summary>
        /// This image is a timeline paragraph line icon.
        /// </summary>
        [Resource("ParagraphLine.png")]
        ParagraphLine,

        /// <summary>
        /// This image is a Plus icon.
        /// </summary>
        [Resource("plus.png")]
        Plus,

        /// <summary>
        /// This image is a Minus icon.
        /// </summary>
        [Resource("minus.png")]
        Minus,

        /// <summary>
        /// This image is a Question Title group icon.
        /// </summary>
        [Resource("QuestionTitleShape.png")]
        QuestionTitleShape,

        /// <summary>
        /// This image is a Answer Group group icon.
        /// </summary>
        [Resource("AnswerGroupShape.png")]
        AnswerGroupShape,

        /// <summary>
        /// Drag and Drop Interaction Icon
        /// </summary>
        [Resource("DragAndDrop32x32.png")]
        DragAndDrop32x32,

        /// <summary>
        /// Export Asset Image
        /// </summary>
        [Resource("ExportAsset.png")]
        ExportAsset,

        /// <summary>
        /// Timeline Selection Pane Icon
        /// </summary>
        [Resource("SelectionPane.png")]
        SelectionPane,

        /// <summary>
        /// Drawing chunk icon.
        /// </summary>
        [Resource("DrawingChunk.png")]
        DrawingChunk,

        /// <summary>
        /// This image is a Options icon.
        /// </summary>
        [Resource("Options.png")]
        Options,

        /// <summary>
        /// This image is a Exit icon.
        /// </summary>
        [Resource("Exit.png")]
        Exit,

        /// <summary>
        /// This image is a spelling 32x32 icon.
        /// </summary>
        [Resource("Spelling32x32.png")]
        Spelling32x32,

        /// <summary>
        /// This image is a new icon.
        /// </summary>
        [Resource("NewItem32x32.png")]
        NewItem32x32,

        /// <summary>
        /// This image is a open icon.
        /// </summary>
        [Resource("MenuOpenItem32x32.png")]
        MenuOpenItem32x32,

        /// <summary>
        /// This image is a import icon.
        /// </summary>
        [Resource("ImportItem33x33.png")]
        ImportItem33x33,

        /// <summary>
        /// This image is a save icon.
        /// </summary>
        [Resource("SaveItem33x33.png")]
        SaveItem33x33,

        /// <summary>
        /// This image is a save as icon.
        /// </summary>
        [Resource("SaveAsItem33x33.png")]
        SaveAsItem33x33,

        /// <summary>
        /// This image is a library icon.
        /// </summary>
        [Resource("LibraryItem32x32.png")]
        LibraryItem32x32,

        /// <summary>
        /// This image is a save as library icon.
        /// </summary>
        [Resource("SaveAsLibraryItem32x32.png")]
        SaveAsLibraryItem32x32,

        /// <summary>
        /// This image is a print image.
        /// </summary>
        [Resource("PrintItem32x32.png")]
        PrintItem32x32,

        /// <summary>
        /// This image is a prepare icon.
        /// </summary>
        [Resource("PrepareItem32x32.png")]
        PrepareItem32x32,

        /// <summary>
        /// This image is a send icon.
        /// </summary>
        [Resource("SendItem32x32.png")]
        SendItem32x32,

        /// <summary>
        /// This image is a publish icon.
        /// </summary>
        [Resource("PublishItem32x32.png")]
        PublishItem32x32,

        /// <summary>
        /// This image is a close icon for Powerpoint toolbar.
        /// </summary>
        [Resource("CloseItem32x32.png")]
        CloseItem32x32,

        /// <summary>
        /// This image is a close project image.
        /// </summary>
        [Resource("CloseProjectItem33x33.png")]
        CloseProjectItem33x33,

        /// <summary>
        /// This image is a translate image.
        /// </summary>
        [Resource("TranslateItem33x33.png")]
        TranslateItem33x33,

        /// <summary>
        /// This image is a effect glow image.
        /// </summary>
        [Resource("EffectGlow.png")]
        EffectGlow,

        /// <summary>
        /// This image is a effect preset image.
        /// </summary>
        [Resource("EffectPreset.png")]
        EffectPreset,

        /// <summary>
        /// This image is a effect reflection image.
        /// </summary>
        [Resource("EffectReflection.png")]
        EffectReflection,

        /// <summary>
        /// This image is a effect shadow image.
        /// </summary>
        [Resource("EffectShadow.png")]
        EffectShadow,

        /// <summary>
        /// This image is a effect soft edges image.
        /// </summary>
        [Resource("EffectSoftEdges.png")]
        EffectSoftEdges,

        /// <summary>
        /// This image is a cut image.
        /// </summary>
        [Resource("Cut.png")]
        Cut,

        /// <summary>
        /// This image is a copy image.
        /// </summary>
        [Resource("Copy.png")]
        Copy,

        /// <summary>
        /// This image is a copy link image.
        /// </summary>
        [Resource("CopyLink.png")]
        CopyLink,

        /// <summary>
        /// This image is a duplicate image.
        /// </summary>
        [Resource("Duplicate16x16.png")]
        Duplicate,

        /// <summary>
        /// This image is a duplicate slide image.
        /// </summary>
        [Resource("DuplicateSlide16x16.png")]
        DuplicateSlide16x16,

        /// <summary>
        /// This image is a paste image.
        /// </summary>
        [Resource("Paste.png")]
        Paste,

        /// <summary>
        /// This image is a paste without theme image.
        /// </summary>
        [Resource("PasteNoTheme.png")]
        PasteNoTheme,

        /// <summary>
        /// This image is a paste withh theme image.
        /// </summary>
        [Resource("PasteWithTheme.png")]
        PasteWithTheme,

        /// <summary>
        /// This image is a paste as picture image.
        /// </summary>
        [Resource("PasteAsPicture.png")]
        PasteAsPicture,

        /// <summary>
        /// This image is a paste as text image.
        /// </summary>
        [Resource("PasteAsText.png")]
        PasteAsText,

        /// <summary>
        /// This image is a paste clip image.
        /// </summary>
        [Resource("PasteClip.png")]
        PasteClip,

        /// <summary>
        /// This image is a paste image.
        /// </summary>
        [Resource("Paste32x32.png")]
        Paste32x32,

        /// <summary>
        /// This image is a format painter image.
        /// </summary>
        [Resource("FormatPainter.png")]
        FormatPainter,

        /// <summary>
        /// This image is a move image.
        /// </summary>
        [Resource("Move16x16.png")]
        Move16x16,

        /// <summary>
        /// This image is a format shape image.
        /// </summary>
        [Resource("FormatShape16x16.png")]
        FormatShape16x16,

        /// <summary>
        /// This image is a preserve image.
        /// </summary>
        [Resource("Preserve.png")]
        Preserve,

        /// <summary>
        /// This image is a theme thumbnail image.
        /// </summary>
        [Resource("ThemeThumbnail.png")]
        ThemeThumbnail,

        /// <summary>
        /// This image is a new slide image.
        /// </summary>
        [Resource("NewSlideBig.png")]
        NewSlideBig,

        /// <summary>
        /// This image is a new scene image.
        /// </summary>
        [Resource("NewScene.png")]
        NewScene,
        /// <summary>
        /// This image is a scene images
        /// </summary>
        [Resource("Scene_16.png")]
        Scene_16,
        /// <summary>
        /// This image is the 32x32 scene image that pairs with Scene_16. Its value is implicit, so
        /// inserting a member above it shifts the number of every later member.
        /// </summary>
        [Resource("Scene_32.png")]
        Scene_32,


        /// <summary>
        /// This image is a AeroCursor 32 image.
        /// </summary>
        [Resource("AeroCursor32.png")]
        AeroCursor32,

        /// <summary>
        /// This image is a aero font bold image.
        /// </summary>
        [Resource("FontBold.png")]
        FontBold,

        /// <summary>
        /// This image is a aero font italic image.
        /// </summary>
        [Resource("FontItalic.png")]
        FontItalic,
        
        /// <summary>
        /// This image is a aero font underline image.
        /// </summary>
        [Resource("FontUnderline.png")]
        FontUnderline,

        /// <summary>
        /// This image is a aero font strike out image.
        /// </summary>
        [Resource("FontStrikeOut.png")]
        FontStrikeOut,

        /// <summary>
        /// This image is a aero font subscript image.
        /// </summary>
        [Resource("FontSubscript.png")]
        FontSubscript,

        /// <summary>
        /// This image is a aero font superscript image.
        /// </summary>
        [Resource("FontSuperscript.png")]
        FontSuperscript,

        /// <summary>
        /// This image is a aero font change case image.
        /// </summary>
        [Resource("FontChangeCase.png")]
        FontChangeCase,

        /// <summary>
        /// This image is a aero font shadow image.
        /// </summary>
        [Resource("FontShadow.png")]
        FontShadow,

        /// <summary>
        /// This image is a aero font highlight image.
        /// </summary>
        [Resource("FontHighlight.png")]
        FontHighlight,

        /// <summary>
        /// This image is a aero font color image.
        /// </summary>
        [Resource("FontColor.png")]
        FontColor,

        /// <summary>
        /// This image is a aero font more color image.
        /// </summary>
        [Resource("MoreColors.png")]
        MoreColors,

        /// <summary>
        /// This image is a aero font set transparent color image.
        /// </summary>
        [Resource("SetTransparentColor.png")]
        SetTransparentColor,

        /// <summary>
        /// This image is a aero paragraph left justify image.
        /// </summary>
        [Resource("ParagraphLeftJustify.png")]
        ParagraphLeftJustify,

        /// <summary>
        /// This image is a aero paragraph center justify image.
        /// </summary>
        [Resource("ParagraphCenterJustify.png")]
        ParagraphCenterJustify,

        /// <summary>
        /// This image is a aero paragraph right justify image.
        /// </summary>
        [Resource("ParagraphRightJustify.png")]
        ParagraphRightJustify,

        /// <summary>
        /// This image is a aero paragraph full justify image.
        /// </summary>
        [Resource("ParagraphFullJustify.png")]
        ParagraphFullJustify,

        /// <summary>
        /// This image is a aero paragraph left to right image.
        /// </summary>
        [Resource("ParagraphLeftToRight.png")]
        ParagraphLeftToRight,

        /// <summary>
        /// This image is a aero paragraph right to left image.
        /// </summary>
        [Resource("ParagraphRightToLeft.png")]
        ParagraphRightToLeft,

        /// <summary>
        /// This image is a aero font grow image.
        /// </summary>
        [Resource("FontGrow.png")]
        FontGrow,

        /// <summary>
        /// This image is a aero font shrink image.
        /// </summary>
        [Resource("FontShrink.png")]
        FontShrink,

        /// <summary>
        /// This image is a aero clear formatting image.
        /// </summary>
        [Resource("ClearFormatting.png")]
        FontClearFormatting,

        /// <summary>
        /// This image is a aero line spacing image.
        /// </summary>
        [Resource("LineSpacing.png")]
        LineSpacing,

        /// <summary>
        /// This image is a aero align text image.
        /// </summary>
        [Resource("AlignText.png")]
        AlignText,

        /// <summary>
        /// This image is a aero paragraph bullet image.
        /// </summary>
        [Resource("ParagraphBullet.png")]
        ParagraphBullet,

        /// <summary>
        /// This image is a aero paragraph numbering image.
        /// </summary>
        [Resource("ParagraphNumbering.png")]
        ParagraphNumbering,

        /// <summary>
        /// This image is a aero paragraph bullet rtl image.
        /// </summary>
        [Resource("ParagraphBulletRTL.png")]
        ParagraphBulletRTL,

        /// <summary>
        /// This image is a aero paragraph numbering rtl image.
        /// </summary>
        [Resource("ParagraphNumberingRTL.png")]
        ParagraphNumberingRTL,

        /// <summary>
        /// This image is a aero paragraph decreate indent image.
        /// </summary>
        [Resource("ParagraphDecreaseIndent.png")]
        ParagraphDecreaseIndent,

        /// <summary>
        /// This image is a aero paragraph increate indent image.
        /// </summary>
        [Resource("ParagraphIncreaseIndent.png")]
        ParagraphIncreaseIndent,

        /// <summary>
        /// This image is a drawing ribbon image.
        /// </summary>
        [Resource("Drawing.png")]
        Drawing,

        /// <summary>
        /// This image is a drawing 16x16 image.
        /// </summary>
        [Resource("Drawing16x16.png")]
        Drawing16x16,

        /// <summary>
        /// This image is a drawing arrange image.
        /// </summary>
        [Resource("Arrange.png")]
        Arrange,

        /// <summary>
        /// This image is a picture style image.
        /// </summary>
        [Resource("PictureStyle.png")]
        PictureStyle,

        /// <summary>
        /// This image is a quick styles image.
        /// </summary>
        [Resource("QuickStyles.png")]
        QuickStyles,

        /// <summary>
        /// This image is a quick styles 16x16 image.
        /// </summary>
        [Resource("QuickStyles16x16.png")]
        QuickStyles16x16,

        /// <summary>
        /// This image is a shape fill image.
        /// </summary>
        [Resource("ShapeFill.png")]
        ShapeFill,

        /// <summary>
        /// This image is a shape outline image.
        /// </summary>
        [Resource("ShapeOutline.png")]
        ShapeOutline,

        /// <summary>
        /// This image is a shape effects image.
        /// </summary>
        [Resource("ShapeEffects.png")]
        ShapeEffects,

        /// <summary>
        /// This image is a shape outline weights image.
        /// </summary>
        [Resource("OutlineWeights.png")]
        OutlineWeights,

        /// <summary>
        /// This image is a shape outline dashes image.
        /// </summary>
        [Resource("OutlineDashes.png")]
        OutlineDashes,

        /// <summary>
        /// This image is a picture 16 x 16 image.
        /// </summary>
        [Resource("Picture16x16.png")]
        Picture16x16,

        /// <summary>
        /// This image is a picture from file 16 x 16 image.
        /// </summary>
        [Resource("PictureFromFile16x16.png")]
        PictureFromFile16x16,

        /// <summary>
        /// This image is a picture grey and white 16 x 16 image.
        /// </summary>
        [Resource("PictureGreyAndWhite16x16.png")]
        PictureGreyAndWhite16x16,

        /// <summary>
        /// This image is a web object image.
        /// </summary>
        [Resource("WebObject.png")]
        WebObject,

        /// <summary>
        /// This image is a web object image.
        /// </summary>
        [Resource("WebObjectDisplay.png")]
        WebObjectDisplay,

        /// <summary>
        /// This image is a web object image.
        /// </summary>
        [Resource("WebObjectEdit.png")]
        WebObjectEdit,

        /// <summary>
        /// This image is a browser size icon, loaded from BrowserSize.png.
        /// </summary>
        [Resource ("BrowserSize.png")]
        BrowserSize,
              
        /// <summary>
        /// This image is a save as Template image.
        /// </summary>
        [Resource("WidgetSaveAsTemplate.png")]
        WidgetSaveAsTemplate,

        /// <summary>
        /// This image is a edit data image.
        /// </summary>
        [Resource("WidgetEditData.png")]
        WidgetEditData,

        /// <summary>
        /// This image is a actions image.
        /// </summary>
        [Resource("WidgetActions.png")]
        WidgetActions,

        /// <summary>
        /// This image is a reset data image.
        /// </summary>
        [Resource("WidgetResetData.png")]
        WidgetResetData,

        /// <summary>
        /// This image is a no color image.
        /// </summary>
        [Resource("NoColor.png")]
        NoColor,

        /// <summary>
        /// This image is a gradient fill image.
        /// </summary>
        [Resource("GradientFill.png")]
        GradientFill,

        /// <summary>
        /// This image is a texture fill image.
        /// </summary>
        [Resource("TextureFill.png")]
        TextureFill,

        /// <summary>
        /// This image is a publish image.
        /// </summary>
        [Resource("Publish.png")]
        Publish,

        /// <summary>
        /// This image is a publish 24x24 image.
        /// </summary>
        [Resource("Publish24x24.png")]
        Publish24x24,

        /// <summary>
        /// This image is a publish 16x16 image.
        /// </summary>
        [Resource("Publish16x16.png")]
        Publish16x16,

        /// <summary>
        /// This image is a preview menu image.
        /// </summary>
        [Resource("PreviewBig.png")]
        PreviewBig,

        /// <summary>
        /// This image is a preview Stop image.
        /// </summary>
        [Resource("PreviewStop.png")]
        PreviewStop,

        /// <summary>
        /// This image is a preview media image.
        /// </summary>
        [Resource("PreviewMedia.png")]
        PreviewMedia,

        /// <summary>
        /// This image is a Publish Success image.
        /// </summary>
        [Resource("PublishSuccess.png")]
        PublishSuccess,


        /// <summary>
        /// This image is a Publish Success image.
        /// </summary>
        [Resource("PublishSuccessCsat.png")]
        PublishSuccessCsat,


        /// <summary>
        /// This image is a Publish Failure image.
        /// </summary>
        [Resource("PublishFailure.png")]
        PublishFailure,

        /// <summary>
        /// This image block shapes icon image.
        /// </summary>
        [Resource("BlockShapes.png")]
        BlockShapes,

        /// <summary>
        /// This image callout icon image.
        /// </summary>
        [Resource("Callout.png")]
        Callout,

        /// <summary>
        /// This image button icon image.
        /// </summary>
        [Resource("Button.png")]
        Button,

        /// <summary>
        /// This image Clickbox icon image.
        /// </summary>
        [Resource("Clickbox.png")]
        Clickbox,

        /// <summary>
        /// This image hyperlink icon.
        /// </summary>
        [Resource("Hyperlink.png")]
        Hyperlink,

        /// <summary>
        /// This image hyperlink 16 x 16 icon.
        /// </summary>
        [Resource("Hyperlink16x16.png")]
        Hyperlink16x16,

        /// <summary>
        /// This image remove hyperlink icon.
        /// </summary>
        [Resource("RemoveHyperlink.png")]
        RemoveHyperlink,

        /// <summary>
        /// This image actions icon.
        /// </summary>
        [Resource("Action.png")]
        Action,

        /// <summary>
        /// This image actions 16x16 icon.
        /// </summary>
        [Resource("Action16x16.png")]
        Action16x16,

        /// <summary>
        /// This image trigger 32x32 icon.
        /// </summary>
        [Resource("Trigger32x32.png")]
        Trigger32x32,

        /// <summary>
        /// This image trigger 16x16 icon.
        /// </summary>
        [Resource("Trigger16x16.png")]
        Trigger16x16,

        /// <summary>
        /// This image function 16x16 icon.
        /// </summary>
        [Resource("Function16x16.png")]
        Function16x16,       

        /// <summary>
        /// This image textbox icon.
        /// </summary>
        [Resource("Textbox.png")]
        Textbox,

        /// <summary>
        /// This image textbox 16x16 icon.
        /// </summary>
        [Resource("TextBox16x16.png")]
        Textbox16x16,

        /// <summary>
        /// This image text entry icon.
        /// </summary>
        [Resource("TextEntry.png")]
        TextEntry,

        /// <summary>
        /// This image text entry 16x16 icon.
        /// </summary>
        [Resource("TextEntry16x16.png")]
        TextEntry16x16,

        /// <summary>
        /// This image text edit icon.
        /// </summary>
        [Resource("TextEdit.png")]
        TextEdit,

        /// <summary>
        /// This image text edit 16x16 icon.
        /// </summary>
        [Resource("TextEdit16x16.png")]
        TextEdit16x16,

        /// <summary>
        /// This image text styles 32x32 icon.
        /// </summary>
        [Resource("TextStyles32x32.png")]
        TextStyles32x32,

        /// <summary>
        /// This image text styles 16x16 icon.
        /// </summary>
        [Resource("TextStylesCheck16x16.png")]
        TextStylesCheck16x16,

        /// <summary>
        /// This image text styles 16x16 icon.
        /// </summary>
        [Resource("TextStylesCheckModified16x16.png")]
        TextStylesCheckModified16x16,

        /// <summary>
        /// This image text styles notes 32x32 icon.
        /// </summary>
        [Resource("TextStylesNotes32x32.png")]
        TextStylesNotes32x32,
        
         /// <summary>
        /// This image symbol icon.
        /// </summary>
        [Resource("Symbol.png")]
        Symbol,

        /// <summary>
        /// This image symbol 16x16 icon.
        /// </summary>
        [Resource("Symbol16x16.png")]
        Symbol16x16,

        /// <summary>
        /// This image movie 32x32 icon.
        /// </summary>
        [Resource("Movie32x32.png")]
        Movie32x32,
        
        /// <summary>
        /// This image video function 16x16 icon.
        /// </summary>
        [Resource("Video.png")]
        Video,

        /// <summary>
        /// This image video change 16x16 icon.
        /// </summary>
        [Resource("VideoChange.png")]
        VideoChange,

        /// <summary>
        /// This image sound 16x16 icon.
        /// </summary>
        [Resource("Sound.png")]
        Sound,

        /// <summary>
        /// This image replace audio 16x16 icon.
        /// </summary>
        [Resource("ReplaceAudio.png")]
        ReplaceAudio,

        /// <summary>
        /// This image replace character 16x16 icon.
        /// </summary>
        [Resource("ReplaceCharacter.png")]
        ReplaceCharacter,

        /// <summary>
        /// This image replace tts 16x16 icon.
        /// </summary>
        [Resource("ReplaceTextToSpeech.png")]
        ReplaceTextToSpeech,

        /// <summary>
        /// This image flash gray 16x16 icon.
        /// </summary>
        [Resource("FlashGray16x16.png")]
        FlashGray16x16,

        /// <summary>
        /// This image flash gray 32x32 icon.
        /// </summary>
        [Resource("FlashGray32x32.png")]
        FlashGray32x32,





        /// <summary>
        /// This image video 16x16 icon.
        /// </summary>
        [Resource("Video16x16.png")]
        Video16x16,        

        /// <summary>
        /// This image video 32x32 icon.
        /// </summary>
        [Resource("Video32x32.png")]
        Video32x32,


        /// <summary>
        /// This image normal view icon.
        /// </summary>
        [Resource("NormalView.png")]
        NormalView,

        /// <summary>
        /// This image slide master view icon.
        /// </summary>
        [Resource("SlideMasterView.png")]
        SlideMasterView,

        /// <summary>
        /// This image zoom 32x32 icon.
        /// </summary>
        [Resource("Zoom32x32.png")]
        Zoom32x32,

        /// <summary>
        /// This image zoom fit 32x32 icon.
        /// </summary>
        [Resource("ZoomFit32x32.png")]
        ZoomFit32x32,
        
        /// <summary>
        /// Deletes a slide layout
        /// </summary>
        [Resource("DeleteSlideLayout.png")]
        DeleteSlideLayout,
                
        /// <summary>
        /// Insert new layout icon.
        /// </summary>
        [Resource("InsertLayout.png")]
        InsertLayout,

        /// <summary>
        /// Insert slide master icon.
        /// </summary>
        [Resource("InsertSlideMaster.png")]
        InsertSlideMaster,
        
        /// <summary>
        /// Show layout.
        /// </summary>
        [Resource("MasterLayout.png")]
        MasterLayout,
        
        /// <summary>
        /// Preserve master.
        /// </summary>
        [Resource("PreserveMaster.png")]
        PreserveMaster,

        /// <summary>
        /// Rename layout icon.
        /// </summary>
        [Resource("RenameLayout.png")]
        RenameLayout,

        /// <summary>
        /// Primary icon.
        /// </summary>
        [Resource("Primary.png")]
        Primary,

        /// <summary>
        /// OpenItem icon.
        /// </summary>
        [Resource("OpenItem32x32.png")]
        OpenItem32x32,

        /// <summary>
        /// Character icon.
        /// </summary>
        [Resource("Character.png")]
        Character,

        /// <summary>
        /// Clip Art icon.
        /// </summary>
        [Resource("Clipart.png")]
        Clipart,

        /// <summary>
        /// Decision control icon.
        /// </summary>
        [Resource("Decision.png")]
        Decision,

        /// <summary>
        /// Movie icon.
        /// </summary>
        [Resource("Movie.png")]
        Movie,

        /// <summary>
        /// Movie alternate icon.
        /// </summary>
        [Resource("Movie2.png")]
        Movie2,

        /// <summary>
        /// Movie with captions icon.
        /// </summary>
        [Resource("MovieCc16x16.png")]
        MovieCc16x16,

        /// <summary>
        /// Movie from file icon.
        /// </summary>
        [Resource("MovieFromFile16x16.png")]
        MovieFromFile16x16,

        /// <summary>
        /// Movie poster frame icon.
        /// </summary>
        [Resource("SetPosterFrame16x16.png")]
        SetPosterFrame16x16,

        /// <summary>
        /// Insert character icon.
        /// </summary>
        [Resource("InsertCharacter.png")]
        InsertCharacter,

        /// <summary>
        /// Character placeholder icon.
        /// </summary>
        [Resource("CharacterPlaceHolderButton.png")]
        CharacterButton,

        /// <summary>
        /// Clip art placeholder icon.
        /// </summary>
        [Resource("ClipartPlaceHolderButton.png")]
        ClipartButton,

        /// <summary>
        /// Decision placeholder icon.
        /// </summary>
        [Resource("DecisionPlaceHolderButton.png")]
        DecisionButton,

        /// <summary>
        /// Picture placeholder icon.
        /// </summary>
        [Resource("PicturePlaceHolderButton.png")]
        PictureButton,

        /// <summary>
        /// Text placeholder icon.
        /// </summary>
        [Resource("TextPlaceHolder.png")]
        TextPlaceholder,

        /// <summary>
        /// Character placeholder icon.
        /// </summary>
        [Resource("CharacterPlaceHolder.png")]
        CharacterPlaceholder,

        /// <summary>
        /// Clip art placeholder icon.
        /// </summary>
        [Resource("ClipArtPlaceHolder.png")]
        ClipArtPlaceholder,

        /// <summary>
        /// Content placeholder icon.
        /// </summary>
        [Resource("ContentPlaceHolder.png")]
        ContentPlaceholder,

        /// <summary>
        /// Decision placeholder icon.
        /// </summary>
        [Resource("DecisionPlaceHolder.png")]
        DecisionPlaceholder,

        /// <summary>
        /// Media placeholder icon.
        /// </summary>
        [Resource("MediaPlaceHolder.png")]
        MediaPlaceholder,

        /// <summary>
        /// Flash placeholder icon.
        /// </summary>
        [Resource("MediaPlaceHolder.png")]
        FlashPlaceholder,

        /// <summary>
        /// Web picture placeholder.
        /// </summary>
        [Resource("WebPicturePlaceHolderButton.png")]
        WebPicturePlaceHolderButton,

        /// <summary>
        /// Web object placeholder.
        /// </summary>
        [Resource("MediaPlaceHolder.png")]
        WebObjectPlaceholder,

        /// <summary>
        /// Picture placeholder.
        /// </summary>
        [Resource("PicturePlaceHolder.png")]
        PicturePlaceholder,

        /// <summary>
        /// Icon for down state of toolbar button
        /// </summary>
        [Resource("PlaceHolderButtonDown.png")]
        PlaceholderButtonDown,

        /// <summary>
        /// Icon for hover state of toolbar button
        /// </summary>
        [Resource("PlaceHolderButtonHover.png")]
        PlaceholderButtonHover,


        /// <summary>
        /// Standard ToolButton image from Zaldaren.Windows.Forms.Resources
        /// </summary>
        [Resource("Zaldaren.Windows.Forms.Resources.ToolButton.png", "Zaldaren.Windows.Forms")]
        ToolButton,

        /// <summary>
        /// Ribbon Numbering Icon
        /// </summary>
        [Resource("RibbonNumbering.png")]
        RibbonNumbering,

        /// <summary>
        /// Numbered List Icon
        /// </summary>
        [Resource("Numbering.png")]
        Numbering,

        /// <summary>
        /// Text Align Window Icon
        /// </summary>
        [Resource("TextAlign.png")]
        TextAlign,

        /// <summary>
        /// Text Direction Icon
        /// </summary>
        [Resource("TextDirection.png")]
        TextDirection,
        
        /// <summary>
        /// Text Direction Icon 16x16
        /// </summary>
        [Resource("TextDirection16x16.png")]
        TextDirection16x16,

        /// <summary>
        /// Item Selected Icon
        /// </summary>
        [Resource("ItemSelected.png")]
        ItemSelected,

        /// <summary>
        /// Master Strip Icon
        /// </summary>
        [Resource("MasterStrip.png")]
        MasterStrip,

        /// <summary>
        /// Save Theme Icon
        /// </summary>
        [Resource("SaveTheme.png")]
        SaveTheme,

        /// <summary>
        /// Open Theme Icon
        /// </summary>
        [Resource("OpenTheme.png")]
        OpenTheme,
                
        /// <summary>
        /// All Buttons Resource Type
        /// </summary>
        [Resource("ResourceAll.png")]
        ResourceAll,

        /// <summary>
        /// Buttons Resource Type Icon
        /// </summary>
        [Resource("ResourceButton.png")]
        ResourceButton,

        /// <summary>
        /// Checkbox Resource Type Icon
        /// </summary>
        [Resource("ResourceCheckbox.png")]
        ResourceCheckbox,

        /// <summary>
        /// Radio button Resource Type Icon
        /// </summary>
        [Resource("ResourceRadio.png")]
        ResourceRadio,

        /// <summary>
        /// Droplist Resource Type Icon
        /// </summary>
        [Resource("ResourceDropList.png")]
        ResourceDropList,

        /// <summary>
        /// Text Resource Type
        /// </summary>
        [Resource("ResourceText.png")]
        ResourceText,

        /// <summary>
        /// Text Input Resource Type
        /// </summary>
        [Resource("ResourceTextInput.png")]
        ResourceTextInput,

        /// <summary>
        /// Callout Resource Type
        /// </summary>
        [Resource("ResourceCallout.png")]
        ResourceCallout,

        /// <summary>
        /// Freeform Hotspot Icon
        /// </summary>
        [Resource("HotspotFreeform32x32.png")]
        HotspotFreeform32x32,

        /// <summary>
        /// Oval Hotspot Icon
        /// </summary>
        [Resource("HotspotOval32x32.png")]
        HotspotOval32x32,

        /// <summary>
        /// Rectangle Hotspot Icon
        /// </summary>
        [Resource("HotspotRectangle32x32.png")]
        HotspotRectangle32x32,

        /// <summary>
        /// Shape Freeform Icon
        /// </summary>
        [Resource("FreeformShape.png")]
        FreeformShape,

        /// <summary>
        /// Shape Scribble Icon
        /// </summary>
        [Resource("ScribbleShape.png")]
        ScribbleShape,

        /// <summary>
        /// Shape Curve Icon
        /// </summary>
        [Resource("CurveShape.png")]
        CurveShape,

        /// <summary>
        /// Shape Right Triangle Icon
        /// </summary>
        [Resource("RightTriangleShape.png")]
        RightTriangleShape,

        /// <summary>
        /// Shape Line Icon
        /// </summary>
        [Resource("LineShape.png")]
        LineShape,

        /// <summary>
        /// Arrow Icon
        /// </summary>
        [Resource("ArrowShape.png")]
        ArrowShape,

        /// <summary>
        /// Double Arrow Icon
        /// </summary>
        [Resource("DoubleArrowShape.png")]
        DoubleArrowShape,

        /// <summary>
        /// Shape Triangle Icon
        /// </summary>
        [Resource("TriangleShape.png")]
        TriangleShape,

        /// <summary>
        /// Shape Folded Corner Icon
        /// </summary>
        [Resource("FoldedCornerShape.png")]
        FoldedCornerShape,

        /// <summary>
        /// Shape Rectangle Icon
        /// </summary>
        [Resource("RectangleShape.png")]
        RectangleShape,
        
        /// <summary>
        /// Rounded corners 16x16 icon
        /// </summary>
        [Resource("RoundedCorners16x16.png")]
        RoundedCorners16x16,

        /// <summary>
        /// Shape Rounded Rectangle Icon
        /// </summary>
        [Resource("RoundedRectangleShape.png")]
        RoundedRectangleShape,

        /// <summary>
        /// Shape Snip single Corner Rectangle Icon
        /// </summary>
        [Resource("SnipSingleCornerRectangleShape.png")]
        SnipSingleCornerRectangleShape,

        /// <summary>
        /// Shape Snip same side Corner Rectangle Icon
        /// </summary>
        [Resource("SnipSameSideCornerRectangleShape.png")]
        SnipSameSideCornerRectangleShape,

        /// <summary>
        /// Shape Snip diagonal Corner Rectangle Icon
        /// </summary>
        [Resource("SnipDiagonalCornerRectangleShape.png")]
        SnipDiagonalCornerRectangleShape,

        /// <summary>
        /// Shape Snip and round Single Corner Rectangle Icon
        /// </summary>
        [Resource("SnipAndRoundSingleCornerRectangleShape.png")]
        SnipAndRoundSingleCornerRectangleShape,

        /// <summary>
        /// Shape round Single Corner Rectangle Icon
        /// </summary>
        [Resource("RoundSingleCornerRectangleShape.png")]
        RoundSingleCornerRectangleShape,

        /// <summary>
        /// Shape round same side Corner Rectangle Icon
        /// </summary>
        [Resource("RoundSameSideCornerRectangleShape.png")]
        RoundSameSideCornerRectangleShape,

        /// <summary>
        /// Shape Round diagonal Corner Rectangle Icon
        /// </summary>
        [Resource("RoundDiagonalCornerRectangleShape.png")]
        RoundDiagonalCornerRectangleShape,

        /// <summary>
        /// Shape Oval Icon
        /// </summary>
        [Resource("OvalShape.png")]
        OvalShape,

        /// <summary>
        /// Shape Diamond Icon
        /// </summary>
        [Resource("DiamondShape.png")]
        DiamondShape,

        /// <summary>
        /// Shape No symbol Icon
        /// </summary>
        [Resource("NoSymbolShape.png")]
        NoSymbolShape,

        /// <summary>
        /// Shape Donut Icon
        /// </summary>
        [Resource("DonutShape.png")]
        DonutShape,

        /// <summary>
        /// Shape Frame Icon
        /// </summary>
        [Resource("FrameShape.png")]
        FrameShape,

        /// <summary>
        /// Shape Cross Icon
        /// </summary>
        [Resource("CrossShape.png")]
        CrossShape,

        /// <summary>
        /// Shape Plaque Icon
        /// </summary>
        [Resource("PlaqueShape.png")]
        PlaqueShape,

        /// <summary>
        /// Shape Cube Icon
        /// </summary>
        [Resource("CubeShape.png")]
        CubeShape,

        /// <summary>
        /// Shape Bevel Icon
        /// </summary>
        [Resource("BevelShape.png")]
        BevelShape,

        /// <summary>
        /// Shape Parallelogram Icon
        /// </summary>
        [Resource("ParallelogramShape.png")]
        ParallelogramShape,

        /// <summary>
        /// Shape Trapezoid Icon
        /// </summary>
        [Resource("TrapezoidShape.png")]
        TrapezoidShape,

        /// <summary>
        /// Shape Pentagon Icon
        /// </summary>
        [Resource("PentagonShape.png")]
        PentagonShape,

        /// <summary>
        /// Shape Hexagon Icon
        /// </summary>
        [Resource("HexagonShape.png")]
        HexagonShape,

        /// <summary>
        /// Shape Heptagon Icon
        /// </summary>
        [Resource("HeptagonShape.png")]
        HeptagonShape,

        /// <summary>
        /// Shape Octagon Icon
        /// </summary>
        [Resource("OctagonShape.png")]
        OctagonShape,

        /// <summary>
        /// Shape Decagon Icon
        /// </summary>
        [Resource("DecagonShape.png")]
        DecagonShape,

        /// <summary>
        /// Shape Dodecagon Icon
        /// </summary>
        [Resource("DodecagonShape.png")]
        DodecagonShape,
        
        /// <summary>
        /// Shape Explosion 1 Icon
        /// </summary>
        [Resource("Explosion1Shape.png")]
        Explosion1Shape,

        /// <summary>
        /// Shape Explosion 2 Icon
        /// </summary>
        [Resource("Explosion2Shape.png")]
        Explosion2Shape,

        /// <summary>
        /// Shape 4 Point Star Icon
        /// </summary>
        [Resource("4PointStarShape.png")]
        Point4StarShape,

        /// <summary>
        /// Shape 5 Point Star Icon
        /// </summary>
        [Resource("5PointStarShape.png")]
        Point5StarShape,

        /// <summary>
        /// Shape 6 Point Star Icon
        /// </summary>
        [Resource("6PointStarShape.png")]
        Point6StarShape,

        /// <summary>
        /// Shape 7 Point Star Icon
        /// </summary>
        [Resource("7PointStarShape.png")]
        Point7StarShape,

        /// <summary>
        /// Shape 8 Point Star Icon
        /// </summary>
        [Resource("8PointStarShape.png")]
        Point8StarShape,

        /// <summary>
        /// Shape 10 Point Star Icon
        /// </summary>
        [Resource("10PointStarShape.png")]
        Point10StarShape,

        /// <summary>
        /// Shape 12 Point Star Icon
        /// </summary>
        [Resource("12PointStarShape.png")]
        Point12StarShape,

        /// <summary>
        /// Shape 16 Point Star Icon
        /// </summary>
        [Resource("16PointStarShape.png")]
        Point16StarShape,

        /// <summary>
        /// Shape 24 Point Star Icon
        /// </summary>
        [Resource("24PointStarShape.png")]
        Point24StarShape,

        /// <summary>
        /// Shape 32 Point Star Icon
        /// </summary> 
        [Resource("32PointStarShape.png")]
        Point32StarShape,

        /// <summary>
        /// Shape Diagonal Stripe Icon
        /// </summary>
        [Resource("DiagonalStripeShape.png")]
        DiagonalStripeShape,

        /// <summary>
        /// Shape Can Icon
        /// </summary>
        [Resource("CanShape.png")]
        CanShape,

        /// <summary>
        /// Shape Half frame Icon
        /// </summary>
        [Resource("HalfFrameShape.png")]
        HalfFrameShape,

        /// <summary>
        /// Shape L-shape Icon
        /// </summary>
        [Resource("L-Shape.png")]
        LShape,

        /// <summary>
        /// Shape check mark Icon
        /// </summary>
        [Resource("CheckMark.png")]
        CheckMarkShape,

        /// <summary>
        /// Shape check mark Icon gray
        /// </summary>
        [Resource("CheckMarkGray14x14.png")]
        CheckMarkGray,

        /// <summary>
        /// Shape Moon Icon
        /// </summary>
        [Resource("MoonShape.png")]
        MoonShape,

        /// <summary>
        /// Shape smiley Icon
        /// </summary>
        [Resource("SmileyFaceShape.png")]
        SmileyFaceShape,

        /// <summary>
        /// Shape Lightning bolt Icon
        /// </summary>
        [Resource("LightningBoltShape.png")]
        LightningBoltShape,

        /// <summary>
        /// Shape Right arrow Icon
        /// </summary>
        [Resource("RightArrowShape.png")]
        RightArrowShape,

        /// <summary>
        /// Shape Left arrow Icon
        /// </summary>
        [Resource("LeftArrowShape.png")]
        LeftArrowShape,

        /// <summary>
        /// Shape Up arrow Icon
        /// </summary>
        [Resource("UpArrowShape.png")]
        UpArrowShape,

        /// <summary>
        /// Shape Down arrow Icon
        /// </summary>
        [Resource("DownArrowShape.png")]
        DownArrowShape,
        
        /// <summary>
        /// Shape Left right arrow Icon
        /// </summary>
        [Resource("LeftRightArrowShape.png")]
        LeftRightArrowShape,
        
        /// <summary>
        /// Shape Up down arrow Icon
        /// </summary>
        [Resource("UpDownArrowShape.png")]
        UpDownArrowShape,

        /// <summary>
        /// Shape Striped right arrow Icon
        /// </summary>
        [Resource("StripedRightArrowShape.png")]
        StripedRightArrowShape,

        /// <summary>
        /// Shape Notched right arrow Icon
        /// </summary>
        [Resource("NotchedRightArrowShape.png")]
        NotchedRightArrowShape,

        /// <summary>
        /// Shape Pentagon arrow Icon
        /// </summary>
        [Resource("PentagonArrowShape.png")]
        PentagonArrowShape,

        /// <summary>
        /// Shape Chevron arrow Icon
        /// </summary>
        [Resource("ChevronShape.png")]
        ChevronShape,

        /// <summary>
        /// Shape Plus Icon
        /// </summary>
        [Resource("PlusShape.png")]
        PlusShape,

        /// <summary>
        /// Shape Minus Icon
        /// </summary>
        [Resource("MinusShape.png")]
        MinusShape,

        /// <summary>
        /// Shape Multiply Icon
        /// </summary>
        [Resource("MultiplyShape.png")]
        MultiplyShape,

        /// <summary>
        /// Shape Division Icon
        /// </summary>
        [Resource("DivisionShape.png")]
        DivisionShape,

        /// <summary>
        /// Shape Equal Icon
        /// </summary>
        [Resource("EqualShape.png")]
        EqualShape,

        /// <summary>
        /// Shape Not equal Icon
        /// </summary>
        [Resource("NotEqualShape.png")]
        NotEqualShape,

        /// <summary>
        /// Shape Arc Icon
        /// </summary>
        [Resource("ArcShape.png")]
        ArcShape,

        /// <summary>
        /// Shape Pie Icon
        /// </summary>
        [Resource("PieShape.png")]
        PieShape,

        /// <summary>
        /// Shape Chord Icon
        /// </summary>
        [Resource("ChordShape.png")]
        ChordShape,

        /// <summary>
        /// Shape Teardrop Icon
        /// </summary>
        [Resource("TeardropShape.png")]
        TeardropShape,

        /// <summary>
        /// Shape Block Arc Icon
        /// </summary>
        [Resource("BlockArcShape.png")]
        BlockArcShape,

        /// <summary>
        /// Character 16x16 icon.
        /// </summary>
        [Resource("Character16x16.png")]
        Character16,

        /// <summary>
        /// Checkbox 16x16 icon.
        /// </summary>
        [Resource("Checkbox16x16.png")]
        Checkbox16,

        /// <summary>
        /// Mouse 16x16 icon.
        /// </summary>
        [Resource("Mouse16.png")]
        Mouse16,

        /// <summary>
        /// Shape Square Callout Icon
        /// </summary>
        [Resource("RectangularCalloutShape.png")]
        RectangularCalloutShape,

        /// <summary>
        /// Shape Rounded Square Callout Icon
        /// </summary>
        [Resource("RoundedRectangularCalloutShape.png")]
        RoundedRectangularCalloutShape,

        /// <summary>
        /// Shape Circle Callout Icon
        /// </summary>
        [Resource("OvalCalloutShape.png")]
        OvalCalloutShape,

        /// <summary>
        /// Shape Cloud Callout Icon
        /// </summary>
        [Resource("CloudCalloutShape.png")]
        CloudCalloutShape,

        /// <summary>
        /// Shape Line Callout 1 Icon
        /// </summary>
        [Resource("LineCallout1Shape.png")]
        LineCallout1Shape,

        /// <summary>
        /// Shape Line Callout 2 Icon
        /// </summary>
        [Resource("LineCallout2Shape.png")]
        LineCallout2Shape,

        /// <summary>
        /// Shape Line Callout 3 Icon
        /// </summary>
        [Resource("LineCallout3Shape.png")]
        LineCallout3Shape,

        /// <summary>
        /// Shape Line Callout 1 No Border Icon
        /// </summary>
        [Resource("LineCallout1NoBorderShape.png")]
        LineCallout1NoBorderShape,

        /// <summary>
        /// Shape Line Callout 2 No Border Icon
        /// </summary>
        [Resource("LineCallout2NoBorderShape.png")]
        LineCallout2NoBorderShape,

        /// <summary>
        /// Shape Line Callout 3 No Border Icon
        /// </summary>
        [Resource("LineCallout3NoBorderShape.png")]
        LineCallout3NoBorderShape,

        /// <summary>
        /// Shape Line Callout 1 Accent Bar Icon
        /// </summary>
        [Resource("LineCallout1AccentBarShape.png")]
        LineCallout1AccentBarShape,

        /// <summary>
        /// Shape Line Callout 2 Accent Bar Icon
        /// </summary>
        [Resource("LineCallout2AccentBarShape.png")]
        LineCallout2AccentBarShape,

        /// <summary>
        /// Shape Line Callout 3 Accent Bar Icon
        /// </summary>
        [Resource("LineCallout3AccentBarShape.png")]
        LineCallout3AccentBarShape,

        /// <summary>
        /// Shape Line Callout 1 Border and Accent Bar Icon
        /// </summary>
        [Resource("LineCallout1BorderAndAccentBarShape.png")]
        LineCallout1BorderAndAccentBarShape,

        /// <summary>
        /// Shape Line Callout 2 Border and Accent Bar Icon
        /// </summary>
        [Resource("LineCallout2BorderAndAccentBarShape.png")]
        LineCallout2BorderAndAccentBarShape,

        /// <summary>
        /// Shape Line Callout 3 Border and Accent Bar Icon
        /// </summary>
        [Resource("LineCallout3BorderAndAccentBarShape.png")]
        LineCallout3BorderAndAccentBarShape,

        /// <summary>
        /// Shape Change Icon
        /// </summary>
        [Resource("ShapeChange.png")]
        ShapeChange,

        /// <summary>
        /// Shapes Icon
        /// </summary>
        [Resource("Shapes.png")]
        Shapes,

        /// <summary>
        /// This icon is a wordart icon.
        /// </summary>
        [Resource("WordArt16x16.png")]
        WordArt16x16,
        
        /// <summary>
        /// This icon is a sub slide icon.
        /// </summary>
        [Resource("Subslide.png")]
        Subslide,

        /// <summary>
        /// This icon is a panel icon.
        /// </summary>
        [Resource("Panel.png")]
        Panel,

        /// <summary>
        /// This icon is a panel.
        /// </summary>
        [Resource("Panel16x16.png")]
        Panel16x16,

        /// <summary>
        /// This icon is a panel in list.
        /// </summary>
        [Resource("PanelVert16x16.png")]
        PanelVert16x16,
        
        /// <summary>
        /// This icon is a office list item
        /// </summary>
        [Resource("OfficeListItem.png")]
        OfficeListItem,

        /// <summary>
        /// This icon is a office list item close button
        /// </summary>
        [Resource("PaneClose.png")]
        PaneClose,

        /// <summary>
        /// This icon is a Timeline Tabs icon.
        /// </summary>
        [Resource("TimelineTabs.png")]
        TimelineTabs,

        /// <summary>
        /// This icon is a Tabs icon.
        /// </summary>
        [Resource("Tabs.png")]
        Tabs,

        /// <summary>
        /// This icon is a Tab close icon.
        /// </summary>
        [Resource("TabClose.png")]
        TabClose,
        
        /// <summary>
        /// This icon is the bottom border for a tab group
        /// </summary>
        [Resource("TabBottomEdge.png")]
        TabBottomEdge,

        /// <summary>
        /// This icon is a Quick Tabs icon.
        /// </summary>
        [Resource("QuickTabs.png")]
        QuickTabs,

        /// <summary>
        /// This icon is overlayed with trigger shapes on slides when they are displayed in editor or playback
        /// </summary>
        [Resource("Trigger.png")]
        TriggerOverlay,

        /// <summary>
        /// This icon is a timing icon.
        /// </summary>
        [Resource("timing.png")]
        Timing,

        /// <summary>
        /// This icon is a notes icon
        /// </summary>
        [Resource("Notes.png")]
        Notes,

        /// <summary>
        /// This icon is a timing duration icon.
        /// </summary>
        [Resource("TimingDuration.png")]
        TimingDuration,

        /// <summary>
        /// This icon is a Branching icon.
        /// </summary>
        [Resource("Branching.png")]
        Branching,
        
        /// <summary>
        /// This icon is a Layout icon.
        /// </summary>
        [Resource("Layout.png")]
        Layout,

        /// <summary>
        /// This icon is a Audio icon.
        /// </summary>
        [Resource("Audio.png")]
        Audio,

        /// <summary>
        /// This icon is a Audio16x16.png icon.
        /// </summary>
        [Resource("Audio16x16.png")]
        Audio16x16,

        /// <summary>
        /// This icon is a AudioCc16x16.png icon.
        /// </summary>
        [Resource("AudioCc16x16.png")]
        AudioCc16x16,

        /// <summary>
        /// This icon is a Tab order icon.
        /// </summary>
        [Resource("TabOrder.png")]
        TabOrder,

        /// <summary>
        /// This icon is a Branching icon.
        /// </summary>
        [Resource("Branching2.png")]
        Branching2,

        /// <summary>
        /// This icon is a BranchingWithAudio icon.
        /// </summary>
        [Resource("BranchingWithAudio.png")]
        BranchingWithAudio,

        /// <summary>
        /// This icon is a Branch from icon.
        /// </summary>
        [Resource("Branch.png")]
        Branch,

        /// <summary>
        /// This icon is a Branch to 1 icon.
        /// </summary>
        [Resource("BranchTo1.png")]
        BranchTo1,

        /// <summary>
        /// This icon is a Branch to 2 icon.
        /// </summary>
        [Resource("BranchTo2.png")]
        BranchTo2,

        /// <summary>
        /// This icon is a Branch to 3 icon.
        /// </summary>
        [Resource("BranchTo3.png")]
        BranchTo3,
        
        /// <summary>
        /// This icon is a Branch to 4 icon.
        /// </summary>
        [Resource("BranchTo4.png")]
        BranchTo4,
        
        /// <summary>
        /// This icon is a Branch to default icon.
        /// </summary>
        [Resource("BranchToDefault.png")]
        BranchToDefault,
        
        /// <summary>
        /// This icon is a Branch to end icon.
        /// </summary>
        [Resource("BranchToEnd.png")]
        BranchToEnd,
        
        /// <summary>
        /// This icon is a Branch to custom icon.
        /// </summary>
        [Resource("BranchToCustom.png")]
        BranchToCustom,

        /// <summary>
        /// This icon is a pop up window overlay icon.
        /// </summary>
        [Resource("PopUpWindow.png")]
        PopUpWindow,

        /// <summary>
        /// This icon is a feedback icon.
        /// </summary>
        [Resource("FeedBack.png")]
        FeedBack,

        /// <summary>
        /// This icon is a delete 16x16 icon.
        /// </summary>
        [Resource("Delete16x16.png")]
        Delete16x16,
        
        /// <summary>
        /// This icon is a deletevariable icon.
        /// </summary>
        [Resource("DeleteUnusedVariables16x16.png")]
        DeleteUnusedVariables16x16,

        /// <summary>
        /// Delete Picture icon
        /// </summary>
        [Resource("DeletePicture32x32.png")]
        DeletePicture32x32,

        /// <summary>
        /// Accessibility icon.
        /// </summary>
        [Resource("Accessibility32x32.png")]
        Accessibility32x32,
        
        /// <summary>
        /// Edit media icon.
        /// </summary>
        [Resource("EditMedia32x32.png")]
        EditMedia32x32,

        /// <summary>
        /// Bad image icon.
        /// </summary>
        [Resource("BadImage.png")]
        BadImage,
        
        /// <summary>
        /// This icon is a character expression
        /// </summary>
        [Resource("CharacterExpression.png")]
        CharacterExpression,

        /// <summary>
        /// This icon is a character perspective
        /// </summary>
        [Resource("CharacterPerspective.png")]
        CharacterPerspective,

        /// <summary>
        /// This icon is a character pose
        /// </summary>
        [Resource("CharacterPose.png")]
        CharacterPose,

        /// <summary>
        /// This icon is a tab icon.
        /// </summary>
        [Resource("ProjectTab.png")]
        ProjectTab,        

        /// <summary>
        /// Project quick tab icon.
        /// </summary>
        [Resource("ProjectQuickTab.png")]
        ProjectQuickTab,

        /// <summary>
        /// Silver clock of the start page's recent projects title.
        /// </summary>
        [Resource("ClockSilver.png")]
        ClockSilver,

        /// <summary>
        /// This icon is a style icon.
        /// </summary>
        [Resource("Style.png")]
        Style,

        /// <summary>
        /// Close button state if not hovered or disabled
        /// </summary>
        [Resource("CloseNormal.png")]
        CloseNormal,
        /// <summary>
        /// Close button state if hovered
        /// </summary>
        [Resource("CloseHover.png")]
        CloseHover,
        /// <summary>
        /// Close button state if its down/clicked
        /// </summary>
        [Resource("CloseDown.png")]
        CloseDown,
        /// <summary>
        /// Close button state if its disabled.
        /// </summary>
        [Resource("CloseDisabled.png")]
        CloseDisabled,

        /// <summary>
        /// This icon is a toolbar icon.
        /// </summary>
        [Resource("toolbar.png")]
        ToolBar,

        /// <summary>
        /// This icon is a toolbar separator icon.
        /// </summary>
        [Resource("toolbarseparator.png")]
        Separator,

        /// <summary>
        /// This icon is a New Master icon.
        /// </summary>
        [Resource("NewMaster.png")]
        NewMaster,



        /// <summary>
        /// This icon is a New Layout icon.
        /// </summary>
        [Resource("NewLayout.png")]
        NewLayout,


        /// <summary>
        /// This icon is a Reset Layout icon.
        /// </summary>
        [Resource("ResetLayout.png")]
        ResetLayout,


        /// <summary>
        /// This icon is a Delete Layout icon.
        /// </summary>
        [Resource("DeleteLayout.png")]
        DeleteLayout,



        /// <summary>
        /// This icon is a InsertPlaceholder icon.
        /// </summary>
        [Resource("InsertPlaceholder.png")]
        InsertPlaceholder,


        /// <summary>
        /// This icon is a Background Style icon.
        /// </summary>
        [Resource("BackgroundStyle.png")]
        BackgroundStyle,

        /// <summary>
        /// This icon is a Color icon.
        /// </summary>
        [Resource("Color.png")]
        Color,

        /// <summary>
        /// Colors and Effects icon.
        /// </summary>
        [Resource("ColorsAndEffects32x32.png")]
        ColorsAndEffects,

        /// <summary>
        /// This icon is a Fonts icon.
        /// </summary>
        [Resource("Fonts.png")]
        Fonts,   

        /// <summary>
        /// This icon is a Effects icon.
        /// </summary>
        [Resource("Effects.png")]
        Effects,

        /// <summary>
        /// This icon is a add icon.
        /// </summary>
        [Resource("Add2.png")]
        Add2,

        /// <summary>
        /// This icon is a cog icon.
        /// </summary>
        [Resource("Cog.png")]
        Cog,

        /// <summary>
        /// This icon is a cog 48x48 icon.
        /// </summary>
        [Resource("Cog48.png")]
        Cog48,

        /// <summary>
        /// This icon is a add metro icon.
        /// </summary>
        [Resource("AddMetro16x16.png")]
        AddMetro16X16,

        /// <summary>
        /// This icon is a edit item metro icon.
        /// </summary>
        [Resource("EditItemMetro16x16.png")]
        EditItemMetro16X16,

        /// <summary>
        /// This icon is a edit item metro 32x32 icon.
        /// </summary>
        [Resource("EditItemMetro32x32.png")]
        EditItemMetro32x32,

        /// <summary>
        /// This icon is a audio 2 icon.
        /// </summary>
        [Resource("Audio2.png")]
        Audio2,
        /// <summary>
        /// This icon is a chainlink icon.
        /// </summary>
        [Resource("linked.png")]
        Linked,
        /// <summary>
        /// This icon is a chainlink broken icon.
        /// </summary>
        [Resource("Unlink.png")]
        Unlink,


        /// <summary>
        /// This icon is a zoom in icon.
        /// </summary>
        [Resource("ZoomIn.png")]
        ZoomIn,

        /// <summary>
        /// This icon is a zoom out icon.
        /// </summary>
        [Resource("ZoomOut.png")]
        ZoomOut,

        /// <summary>
        /// This icon is a zoom fit icon.
        /// </summary>
        [Resource("ZoomFit.png")]
        ZoomFit,
        /// <summary>
        /// This icon is a zoom fit icon.
        /// </summary>
        [Resource("ZoomFit16x16.png")]
        ZoomFit16x16,
        /// <summary>
        /// Zoom thumb icon.
        /// </summary>
        [Resource("ZoomThumb.png")]
        ZoomThumb,

        /// <summary>
        /// This icon is a Project Shortcut icon.
        /// </summary>
        [Resource("ProjectShortcut.png")]
        ProjectShortcut,
        /// <summary>
        /// This icon is a Project Shortcut 16 icon.
        /// </summary>
        [Resource("ProjectShortcut16x16.png")]
        ProjectShortcut16x16,

        /// <summary>
        /// This icon is a Slide Shortcut icon.
        /// </summary>
        [Resource("SlideShortcut.png")]
        SlideShortcut,

        /// <summary>
        /// This icon is a Slide Shortcut 16 icon.
        /// </summary>
        [Resource("SlideShortcut16x16.png")]
        SlideShortcut16x16,

        /// <summary>
        /// This icon is a Preview Shortcut icon.
        /// </summary>
        [Resource("PreviewShortcut.png")]
        PreviewShortcut,

        /// <summary>
        /// This icon is a Preview Shortcut 16 icon.
        /// </summary>
        [Resource("PreviewShortcut16x16.png")]
        PreviewShortcut16x16,

        /// <summary>
        /// This icon is a status bar button icon.
        /// </summary>
        [Resource("StatusbarButton.png")]
        StatusBarButton,

        /// <summary>
        /// This icon is status bar image.
        /// </summary>
        [Resource("StatusBar2.png")]
        StatusBar2,

        /// <summary>
        /// This icon is a new 16 x 16 icon.
        /// </summary>
        [Resource("New16x16.png")]
        New16x16,

        /// <summary>
        /// This icon is a new slide (ppt) 16 x 16 icon.
        /// </summary>
        [Resource("NewSlide16x16.png")]
        NewSlide16x16,

        /// <summary>
        /// This icon is a open 16 x 16 icon.
        /// </summary>
        [Resource("Open16x16.png")]
        Open16x16,

        /// <summary>
        /// This icon is a save 16 x 16 icon.
        /// </summary>
        [Resource("Save16x16.png")]
        Save16x16,

        /// <summary>
        /// This icon is used to indicate sharing to the cloud
        /// </summary>
        [Resource("SaveToCloud16x16.png")]
        SaveToCloud16x16,

        /// <summary>
        /// This icon is used to indicate sharing to the cloud
        /// </summary>
        [Resource("SavedToCloud16x16.png")]
        SavedToCloud16x16,

        /// <summary>
        /// This icon is used to indicate sharing to the cloud
        /// </summary>
        [Resource("UploadingToCloud16x16.png")]
        UploadingToCloud16x16,

        /// <summary>
        /// This icon is used to indicate sharing to the cloud was a failure
        /// </summary>
        [Resource("CloudUploadFailed16x16.png")]
        CloudUploadFailed16x16,

        /// <summary>
        /// This icon is used to indicate the Attachment button
        /// </summary>
        [Resource("EmailAttachment.png")]
        EmailAttachment,

        /// <summary>
        /// This icon is used to indicate the fullscreen
        /// </summary>
        [Resource("Fullscreen.png")]
        Fullscreen,

        /// <summary>
        /// This icon is a undo 16 x 16 icon.
        /// </summary> 
        [Resource("Undo16x16.png")]
        Undo16x16,

        /// <summary>
        /// This icon is a redo 16 x 16 icon.
        /// </summary>        
        [Resource("Redo16x16.png")]
        Redo16x16,

        /// <summary>
        /// This icon is a reset 16 x 16 icon.
        /// </summary>
        [Resource("Reset16x16.png")]
        Reset16x16,

        /// <summary>
        /// This icon is a find icon.
        /// </summary>
        [Resource("Find.png")]
        Find,

        /// <summary>
        /// This icon is a spelling 16x16 icon.
        /// </summary>
        [Resource("Spelling16x16.png")]
        Spelling16x16,

        /// <summary>
        /// This icon is a help icon.
        /// </summary>
        [Resource("Help.png")]
        Help,

        /// <summary>
        /// This icon is a help icon.
        /// </summary>
        [Resource("Help48.png")]
        Help48,

        /// <summary>
        /// This icon is a help icon.
        /// </summary>
        [Resource("Help32x32.png")]
        Help32x32,  

        /// <summary>
        /// This icon is a preview icon.
        /// </summary>
        [Resource("Preview.png")]
        Preview,

        /// <summary>
        /// This icon is a resources 16x16 icon.
        /// </summary>
        [Resource("Resources16x16.png")]
        Resources16x16,

        /// <summary>
        /// This icon is a import questionnaire 32x32 icon.
        /// </summary>
        [Resource("ImportQuestions32x32.png")]
        ImportQuestions32x32,

        /// <summary>
        /// This icon is a remove logo 24x24 icon.
        /// </summary>
        [Resource("RemoveLogo24x24.png")]
        RemoveLogo24x24,

        /// <summary>
        /// This icon is a new 24 x 24px icon.
        /// </summary>
        [Resource("New24x24.png")]
        New24x24,

        /// <summary>
        /// This icon is a open 24 x 24px icon.
        /// </summary>
        [Resource("Open24x24.png")]
        Open24x24,

        /// <summary>
        /// This icon is a save 24 x 24px icon.
        /// </summary>
        [Resource("Save24x24.png")]
        Save24x24,

        /// <summary>
        /// This icon is a undo 24 x 24px icon.
        /// </summary> 
        [Resource("Undo24x24.png")]
        Undo24x24,

        /// <summary>
        /// This icon is a Redo 24 x 24px icon.
        /// </summary>        
        [Resource("Redo24x24.png")]
        Redo24x24,

        /// <summary>
        /// This icon is a spelling 24x24 icon.
        /// </summary>
        [Resource("Spelling24x24.png")]
        Spelling24x24,

        /// <summary>
        /// This icon is a properties 24x24 icon.
        /// </summary>
        [Resource("Properties24x24.png")]
        Properties24x24,
        
        /// <summary>
        /// This icon is a preview 24x24 icon.
        /// </summary>
        [Resource("Preview24x24.png")]
        Preview24x24,
        
        /// <summary>
        /// This icon is a preview 32x32 icon.
        /// </summary>
        [Resource("PreviewMedia_32x32.png")]
        PreviewMedia32x32,

        /// <summary>
        /// This icon is a toolbar close button icon.
        /// </summary>
        [Resource("CloseMaster24x24.png")]
        CloseMaster24x24,

        /// <summary>
        /// This icon is a player templates icon.
        /// </summary>
        [Resource("PlayerTemplates.png")]
        PlayerTemplates,

        /// <summary>
        /// This icon is TOC icon.
        /// </summary>
        [Resource("TocIcon.png")]
        TocIcon,

        /// <summary>
        /// This icon is audio tree view buttons icon.
        /// </summary>
        [Resource("TreeViewButtons.png")]
        TreeViewButtons,

        /// <summary>
        /// This icon is a trash icon.
        /// </summary>
        [Resource("Trash.png")]
        Trash,

        /// <summary>
        /// This icon is a trash line icon.
        /// </summary>
        [Resource("TrashLine.png")]
        TrashLine,
               
        /// <summary>
        /// cog states 24X24.
        /// </summary>
        [Resource("CogStates.png")]
        CogStates,

        /// <summary>
        /// Audio Delete 16X16.
        /// </summary>
        [Resource("Audio_Delete_16X16.png")]
        Audio_Delete_16X16,

        /// <summary>
        /// Audio Pause 16X16.
        /// </summary>
        [Resource("Audio_Pause_16X16.png")]
        Audio_Pause_16X16,

        /// <summary>
        /// Audio Play 16X16.
        /// </summary>
        [Resource("Audio_Play_16X16.png")]
        Audio_Play_16X16,

        /// <summary>
        /// Audio Record 16X16.
        /// </summary>
        [Resource("Audio_Record_16X16.png")]
        Audio_Record_16X16,

        /// <summary>
        /// Audio rewind 16x16 image
        /// </summary>
        [Resource("Audio_Rewind16x16.png")]
        Audio_Rewind_16X16,

        /// <summary>
        /// Audio stop 16X16.
        /// </summary>
        [Resource("Audio_Stop_16X16.png")]
        Audio_Stop_16X16,

        /// <summary>
        /// Audio Choose Import File 16X16.
        /// </summary>
        [Resource("Audio_Import_From_File16x16.png")]
        Audio_Import_From_File16x16,

        /// <summary>
        /// Audio edit 16X16.
        /// </summary>
        [Resource("Audio_Edit_16X16.png")]
        Audio_Edit_16X16,

        /// <summary>
        /// Audio Editor 32x32.
        /// </summary>
        [Resource("AudioEditor32x32.png")]
        AudioEditor32x32,

        /// <summary>
        /// Audio Microphone 16x16.
        /// </summary>
        [Resource("Audio_Microphone16x16.png")]
        AudioMicrophone16x16,

        /// <summary>
        /// Audio Microphone 32x32.
        /// </summary>
        [Resource("Audio_Microphone32x32.png")]
        AudioMicrophone32x32,


        /// <summary>
        /// This icon is Reset Slide Background.
        /// </summary>
        [Resource("ResetSlideBackground.png")]
        ResetSlideBackground,

        /// <summary>
        /// Audio Record icon.
        /// </summary>
        [Resource("AudioRecord22X22.png")]
        AudioRecord22X22,

        /// <summary>
        /// Audio Stop icon.
        /// </summary>
        [Resource("AudioStop22X22.png")]
        AudioStop22X22,

        /// <summary>
        /// Audio rewind 22x22 image
        /// </summary>
        [Resource("AudioRewind22X22.png")]
        AudioRewind22X22,

        /// <summary>
        /// Audio narration 22x22 image
        /// </summary>
        [Resource("AudioNarration22x22.png")]
        AudioNarration22x22,

        /// <summary>
        /// Audio import icon.
        /// </summary>
        [Resource("AudioImport22X22.png")]
        AudioImport22X22,

        /// <summary>
        /// Audio delete icon.
        /// </summary>
        [Resource("AudioDelete22X22.png")]
        AudioDelete22X22,

        /// <summary>
        /// Audio edit icon.
        /// </summary>
        [Resource("AudioEdit22X22.png")]
        AudioEdit22X22,

        /// <summary>
        /// Audio library icon 22x22.
        /// </summary>
        [Resource("AudioLibrary22x22.png")]
        AudioLibrary22x22,

        /// <summary>
        /// Audio pause icon.
        /// </summary>
        [Resource("AudioPause22X22.png")]
        AudioPause22X22,

        /// <summary>
        /// Audio play icon.
        /// </summary>
        [Resource("AudioPlay22x22.png")]
        AudioPlay22X22,

        /// <summary>
        /// Audio volume  22x22 image
        /// </summary>
        [Resource("AudioVolume22x22.png")]
        AudioVolume22x22,

        /// <summary>
        /// E-Mail Icon
        /// </summary>
        [Resource("email.png")]
        Email24x24,

        /// <summary>
        /// Ftp Icon
        /// </summary>
        [Resource("ftp.png")]
        Ftp24x24,

        /// <summary>
        /// Zip Icon
        /// </summary>
        [Resource("zip.png")]
        Zip24x24,

        /// <summary>
        /// Publish to Email button image
        /// </summary>
        [Resource("icon-btn-email.png")]
        PublishEmailIcon,

        /// <summary>
        /// Publish to Ftp button image
        /// </summary>
        [Resource("icon-btn-ftp.png")]
        PublishFtpIcon,

        /// <summary>
        /// Publish to Link button image
        /// </summary>
        [Resource("icon-btn-link.png")]
        PublishLinkIcon,

        /// <summary>
        /// Publish to Open button image
        /// </summary>
        [Resource("icon-btn-open.png")]
        PublishOpenIcon,

        /// <summary>
        /// Publish to Zip button image
        /// </summary>
        [Resource("icon-btn-zip.png")]
        PublishZipIcon,

        /// <summary>
        /// Pause control.
        /// </summary>
        [Resource("Pause.png")]
        Pause,

        /// <summary>
        /// No pause control.
        /// </summary>
        [Resource("NoPause.png")]
        NoPause,

        /// <summary>
        /// Timeline Pause control.
        /// </summary>
        [Resource("TimelinePause.png")]
        TimelinePause,

        /// <summary>
        /// Splash screen image that shows up in the splash window when we restart the application.
        /// </summary>
        [Resource("Splash.png")]
        Splash,

        /// <summary>
        /// ABOUT x64 image.
        /// </summary>
        [Resource("AboutX64.png")]
        AboutX64,

        /// <summary>
        /// Start page product name image
        /// </summary>
        [Resource("StartPageProductName.png")]
        StartPageProductName,

        /// <summary>
        /// Working image.
        /// </summary>
        [Resource("Working.png")]
        Working,

        /// <summary>
        /// Completed image.
        /// </summary>
        [Resource("tick.png")]
        Checkmark,

        /// <summary>
        /// Keyboard recording action image.
        /// </summary>
        [Resource("Keyboard.png")]
        RecordingActionKeyboard,

        /// <summary>
        /// Mouse Drag recording action image.
        /// </summary>
        [Resource("MouseDrag.png")]
        RecordingActionMouseDrag,

        /// <summary>
        /// Mouse Left Click recording action image.
        /// </summary>
        [Resource("MouseL1.png")]
        RecordingActionLeftClick,

        /// <summary>
        /// Mouse Left Double Click recording action image.
        /// </summary>
        [Resource("MouseL2.png")]
        RecordingActionLeftDoubleClick,

        /// <summary>
        /// Mouse Right Click recording action image.
        /// </summary>
        [Resource("MouseR1.png")]
        RecordingActionRightClick,

        /// <summary>
        /// Mouse Right Double Click recording action image.
        /// </summary>
        [Resource("MouseR2.png")]
        RecordingActionRightDoubleClick,

        /// <summary>
        /// Tutorials image.
        /// </summary>
        [Resource("Tutorials.png")]
        tutorials,

        /// <summary>
        /// Forums image.
        /// </summary>
        [Resource("Forums.png")]
        forums,

        /// <summary>
        /// Forums image.
        /// </summary>
        [Resource("Forums16x16.png")]
        Forums16x16,

        /// <summary>
        /// Rss Feed image.
        /// </summary>
        [Resource("RssFeed.png")]
        rssfeed,

        /// <summary>
        /// Blog image.
        /// </summary>
        [Resource("Blog.png")]
        blog,

        /// <summary>
        /// Buy image.
        /// </summary>
        [Resource("buynow.png")]
        buynow,

        /// <summary>
        /// Buy Now 16x16 image.
        /// </summary>
        [Resource("Buy_Now16x16.png")]
        buynow16x16,

        /// <summary>
        /// Check for updates image.
        /// </summary>
        [Resource("CheckForUpdates.png")]
        checkforupdates,

        /// <summary>
        /// Activation 16x16 image.
        /// </summary>
        [Resource("Activate16x16.png")]
        active16x16,


        /// <summary>
        /// Web image small.
        /// </summary>
        [Resource("web16x16.png")]
        web16x16,


        /// <summary>
        /// Globe with a white background 16x16
        /// </summary>
        [Resource("globe16x16.png")]
        globe16x16,


        /// <summary>
        /// globe with a dot in the middle 16x16
        /// </summary>
        [Resource("globeWithDot16x16.png")]
        globeWithDot16x16,


        /// <summary>
        /// custom support badge image
        /// </summary>
        [Resource("productsupport.png")]
        productsupport,

        /// <summary>
        /// Image to delete a scene.
        /// </summary>
        [Resource("deleteSceneBig.png")]
        deleteSceneBig,

        /// <summary>
        /// Marker icon
        /// </summary>
        [Resource("Marker.png")]
        Marker,
        /// <summary>
        /// Marker Large icon
        /// </summary>
        [Resource("Marker_Large.png")]
        MarkerLarge,
        /// <summary>
        /// Marker icon strip
        /// </summary>
        [Resource("MarkerIcons.png")]
        MarkerIcons,
        /// <summary>
        /// Marker Mask icon
        /// </summary>
        [Resource("MarkerMask.png")]
        MarkerMask,
        /// <summary>
        /// Marker options icon
        /// </summary>
        [Resource("MarkerOptions16x16.png")]
        MarkerOptions16x16,
        /// <summary>
        /// Marker style icon
        /// </summary>
        [Resource("MarkerStyles16x16.png")]
        MarkerStyles16x16,
        /// <summary>
        /// Marker swirl icon
        /// </summary>
        [Resource("MarkerSwirl.png")]
        MarkerSwirl,
        /// <summary>
        /// Marker zoom icon
        /// </summary>
        [Resource("MarkerZoom.png")]
        MarkerZoom,

        /// <summary>
        /// This icon is a state button icon.
        /// </summary>
        [Resource("Buttons.png")]
        Buttons,

        /// <summary>
        /// This icon is a cogs icon.
        /// </summary>
        [Resource("Cogs.png")]
        Cogs,

        /// <summary>
        /// This icon is a small cogs icon.
        /// </summary>
        [Resource("CogsSmall.png")]
        CogsSmall,

        /// <summary>
        /// This icon is a diagnostics icon.
        /// </summary>
        [Resource("Diagnostics32x32.png")]
        Diagnostics32x32,

        /// <summary>
        /// This icon is a diagnostics cache icon.
        /// </summary>
        [Resource("DiagnosticsCacheIcon.png")]
        DiagnosticsCacheIcon,

        /// <summary>
        /// This icon is a diagnostics internal tools icon.
        /// </summary>
        [Resource("DiagnosticsInternalToolsIcon.png")]
        DiagnosticsInternalToolsIcon,

        /// <summary>
        /// This icon is a diagnostics logs icon.
        /// </summary>
        [Resource("DiagnosticsLogsIcon.png")]
        DiagnosticsLogsIcon,

        /// <summary>
        /// This icon is a diagnostics status icon.
        /// </summary>
        [Resource("DiagnosticsStatusIcon.png")]
        DiagnosticsStatusIcon,

        /// <summary>
        /// This icon is a dock open arrow icon.
        /// </summary>
        [Resource("DockOpenArrow.png")]
        DockOpenArrow,

        /// <summary>
        /// This icon is a dock close arrow icon.
        /// </summary>
        [Resource("DockCloseArrow.png")]
        DockCloseArrow,

        /// <summary>
        /// This icon is a collapse arrow down icon.
        /// </summary>
        [Resource("CollapseArrowDown.png")]
        CollapseArrowDown,

        /// <summary>
        /// This icon is a collapse arrow right icon.
        /// </summary>
        [Resource("CollapseArrowRight.png")]
        CollapseArrowRight,

        /// <summary>
        /// This icon is a group title bar hot image.
        /// </summary>
        [Resource("GroupTitleBarHot.png")]
        GroupTitleBarHot,

        /// <summary>
        /// This icon is a group title bar selected image.
        /// </summary>
        [Resource("GroupTitleBarSelected.png")]
        GroupTitleBarSelected,

        /// <summary>
        /// This icon is a pointer styles icon.
        /// </summary>
        [Resource("PointerStyles16x16.png")]
        PointerStyles16x16 ,       

        /// <summary>
        /// This icon is a slider styles icon.
        /// </summary>
        [Resource("SliderStyles16x16.png")]
        SliderStyles16x16,

        /// <summary>
        /// This icon is a check styles icon.
        /// </summary>
        [Resource("CheckStyles16x16.png")]
        CheckStyles16x16,

        /// <summary>
        /// This icon is a dial styles icon.
        /// </summary>
        [Resource("DialStyles16x16.png")]
        DialStyles16x16,              

        /// <summary>
        /// This icon is a slide icon.
        /// </summary>
        [Resource("SlideHot.png")]
        SlideHot,

        /// <summary>
        /// Slide normal keyframe icon.
        /// </summary>
        [Resource("SlideNormal.png")]
        SlideNormal,

        /// <summary>
        /// Slide selected keyframe icon.
        /// </summary>
        [Resource("SlideSelected.png")]
        SlideSelected,

        /// <summary>
        /// This icon is a slide icon.
        /// </summary>
        [Resource("SlideHotNoBorder.png")]
        SlideHotNoBorder,

        /// <summary>
        /// Slide normal keyframe icon.
        /// </summary>
        [Resource("SlideNormalNoBorder.png")]
        SlideNormalNoBorder,

        /// <summary>
        /// Slide selected keyframe icon.
        /// </summary>
        [Resource("SlideSelectedNoBorder.png")]
        SlideSelectedNoBorder,

        /// <summary>
        /// Variables
        /// </summary>
        [Resource("variables.png")]
        Variables,

        /// <summary>
        /// This icon is a Origin lock on icon.
        /// </summary>
        [Resource("OriginLocked.png")]
        OriginLocked,
        
        /// <summary>
        /// This icon is a Origin lock off icon.
        /// </summary>
        [Resource("OriginUnlocked.png")]
        OriginUnlocked,

        /// <summary>
        /// This icon is a reverse path direction icon 32x32.
        /// </summary>
        [Resource("ReversePathDirection.png")]
        ReversePathDirection,

        /// <summary>
        /// This icon is a reverse path direction icon 16x16.
        /// </summary>
        [Resource("ReversePathDirection16x16.png")]
        ReversePathDirection16x16,

        /// <summary>
        /// This icon is a easing direction icon 32x32.
        /// </summary>
        [Resource("EasingDirection32x32.png")]
        EasingDirection32x32,

        /// <summary>
        /// This icon is a easing direction none icon 32x32.
        /// </summary>
        [Resource("EasingDirectionNone32x32.png")]
        EasingDirectionNone32x32,

        /// <summary>
        /// This icon is a easing direction in icon 32x32.
        /// </summary>
        [Resource("EasingDirectionIn32x32.png")]
        EasingDirectionIn32x32,

        /// <summary>
        /// This icon is a easing direction in out icon 32x32.
        /// </summary>
        [Resource("EasingDirectionInOut32x32.png")]
        EasingDirectionInOut32x32,

        /// <summary>
        /// This icon is a easing direction out icon 32x32.
        /// </summary>        
        [Resource("EasingDirectionOut32x32.png")]
        EasingDirectionOut32x32,

        /// <summary>
        /// This icon is a easing speed 32x32.
        /// </summary>
        [Resource("EasingSpeed32x32.png")]
        EasingSpeed32x32,       
        
        /// <summary>
        /// This icon is a speed slow icon 32x32.
        /// </summary>
        [Resource("EasingSpeedSlow32x32.png")]
        EasingSpeedSlow32x32,

        /// <summary>
        /// This icon is a speed medium icon 32x32.
        /// </summary>
        [Resource("EasingSpeedMedium32x32.png")]
        EasingSpeedMedium32x32,

        /// <summary>
        /// This icon is a speed fast icon 32x32.
        /// </summary>
        [Resource("EasingSpeedFast32x32.png")]
        EasingSpeedFast32x32,

        /// <summary>
        /// This icon is a speed very fast icon 32x32.
        /// </summary>
        [Resource("EasingSpeedVeryFast32x32.png")]
        EasingSpeedVeryFast32x32,
       
        /// <summary>
        /// This icon is a speed bounce icon 32x32.
        /// </summary>
        [Resource("EasingSpeedBounce32x32.png")]
        EasingSpeedBounce32x32,

        /// <summary>
        /// This icon is a dialog warning icon.
        /// </summary>
        [Resource("DialogWarningIcon32x32.png")]
        DialogWarningIcon32x32,

        /// <summary>
        /// This icon is a dialog question icon.
        /// </summary>
        [Resource("DialogQuestionIcon32x32.png")]
        DialogQuestionIcon32x32,

        /// <summary>
        /// This icon is a dialog information icon.
        /// </summary>
        [Resource("DialogInformationIcon32x32.png")]
        DialogInformationIcon32x32,

        /// <summary>
        /// This icon is a dialog error icon.
        /// </summary>
        [Resource("DialogErrorIcon32x32.png")]
        DialogErrorIcon32x32,
        /// <summary>
        /// This icon is for the New Slide "Use Variable" feature. It turns a slide
        /// into a navigation flag object by adding it to the slide's Navigation
        /// Flag stack.
        /// </summary>
        [Resource("NavigationFlag.png")]
        NavigationFlag,

        /// <summary>
        /// This icon is for Linear slide animations which move in a linear path.
        /// </summary>
        [Resource("AnimationLeft.png")]
        AnimationLeft,

        /// <summary>
        /// This icon is for Non-Linear slide animations which move in a slide or step
        /// wise direction.
        /// </summary>
        [Resource("AnimationRight.png")]
        AnimationRight,

        /// <summary>
        /// This icon indicates whether an object has variable states.
        /// </summary>
        [Resource("RedFlag.png")]
        RedFlag,

        /// <summary>
        /// Eye Dropper icon.
        /// </summary> 
        [Resource("Eyedropper.png")]
        EyeDropper,

        /// <summary>
        /// Eye Dropper icon 16x16.
        /// </summary>               
        [Resource("EyedropperModern16x16.png")]
        EyeDropperModern16x16,

        /// <summary>
        /// Color swatch icon.
        /// </summary>
        [Resource("ColorSwatch.png")]
        ColorSwatch,

        /// <summary>
        /// Icon for the Crop Next command in the Picture menu.
        /// </summary> 
        [Resource("CropNext.png")]
        CropNext,

        /// <summary>
        /// Icon for the Crop Previous command in the Picture menu.
        /// </summary> 
        [Resource("CropPrevious.png")]
        CropPrevious,

        /// <summary>
        /// Icon for the Paint Bucket command in the revert text menu.
        /// </summary> 
        [Resource("ColorBucket.png")]
        ColorBucket,

        /// <summary>
        /// Texture fill icon.
        /// </summary> 
        [Resource("TextureFill2.png")]
        TextureFill2,

        /// <summary>
        /// Ftp connection succesfull icon.
        /// </summary> 
        [Resource("FtpConnectionSuccess.png")]
        FtpConnectionSuccess,

        /// <summary>
        /// Icon for the replace font with preview menu item
        /// </summary>
        [Resource("FontReplace.png")]
        FontReplace,


        /// <summary>
        /// Icon for the playlists 16px menu item
        /// </summary>
        [Resource("Playlists_16px.png")]
        Playlists,


        /// <summary>
        /// Icon for the Preview screen desktop.
        /// </summary>
        [Resource("PreviewDesktop_16x16.png")]
        PreviewDesktop,


        /// <summary>
        /// Icon for the Preview screen phone landscape.
        /// </summary>
        [Resource("PreviewPhoneLandscape_16x16.png")]
        PreviewPhoneLandscape,


        /// <summary>
        /// Icon for the Preview screen phone portrait.
        /// </summary>
        [Resource("PreviewPhonePortrait_16x16.png")]
        PreviewPhonePortrait,


        /// <summary>
        /// Icon for the Preview screen tablet landscape.
        /// </summary>
        [Resource("PreviewTabletLandscape_16x16.png")]
        PreviewTabletLandscape,


        /// <summary>
        /// Icon for the Preview screen tablet portrait.
        /// </summary>
        [Resource("PreviewTabletPortrait_16x16.png")]
        PreviewTabletPortrait,

        /// <summary>
        /// Icon for the Preview screen switcher desktop.
        /// </summary>
        [Resource("PreviewSwitcherDesktop_32x32.png")]
        PreviewSwitcherDesktop,


        /// <summary>
        /// Icon for the Preview screen switcher phone landscape.
        /// </summary>
        [Resource("PreviewSwitcherPhoneLandscape_32x32.png")]
        PreviewSwitcherPhoneLandscape,


        /// <summary>
        /// Icon for the Preview screen switcher phone portrait.
        /// </summary>
        [Resource("PreviewSwitcherPhonePortrait_32x32.png")]
        PreviewSwitcherPhonePortrait,


        /// <summary>
        /// Icon for the Preview screen switcher tablet landscape.
        /// </summary>
        [Resource("PreviewSwitcherTabletLandscape_32x32.png")]
        PreviewSwitcherTabletLandscape,


        /// <summary>
        /// Icon for the Preview screen switcher tablet portrait.
        /// </summary>
        [Resource("PreviewSwitcherTabletPortrait_32x32.png")]
        PreviewSwitcherTabletPortrait,

        /// <summary>
        /// Icon for the Preview responsive playback settings, 32x32, next to the Preview screen
        /// switcher icons.
        /// </summary>
        [Resource("PreviewResponsivePlaybackSettings_32x32.png")]
        PreviewResponsivePlaybackSettings,

        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryIcons16x16.png")]
        ContentLibraryIcons16x16,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryIcons32x32.png")]
        ContentLibraryIcons32x32,

        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryIllustrations32x32.png")]
        ContentLibraryIllustrations32x32,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryPhotos16x16.png")]
        ContentLibraryPhotos16x16,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryPhotos32x32.png")]
        ContentLibraryPhotos32x32,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryVideos16x16.png")]
        ContentLibraryVideos16x16,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryVideos32x32.png")]
        ContentLibraryVideos32x32,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryCharactersPlaceholder32x32.png")]
        ContentLibraryCharactersPlaceholder32x32,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryMediaPlaceholder32x32.png")]
        ContentLibraryMediaPlaceholder32x32,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryPhotosPlaceholder32x32.png")]
        ContentLibraryPhotosPlaceholder32x32,


        /// <summary>
        /// Icon for the Zaldaren content libraries
        /// </summary>
        [Resource("ContentLibraryVideosPlaceholder32x32.png")]
        ContentLibraryVideosPlaceholder32x32,


        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("EditCaptions32x32.png")]
        EditCaptions32x32,


        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("AddAiCaptions16x16.png")]
        AddAiCaptions16x16,
        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("AddAiCaptionsError16x16.png")]
        AddAiCaptionsError16x16,
        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("AddAiCaptionsError24x26.png")]
        AddAiCaptionsError24x26,

        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("AddAiCaptions32x32.png")]
        AddAiCaptions32x32,
        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("AddAiCaptionsError36x34.png")]
        AddAiCaptionsError36x34,


        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("AddCaptions32x32.png")]
        AddCaptions32x32,


        /// <summary>
        /// Icon for the Zaldaren captions
        /// </summary>
        [Resource("CaptionsMenuItem16x16.png")]
        CaptionsMenuItem16x16,


        /// <summary>
        /// grids and guides
        /// </summary>
        [Resource("GridsAndGuides32x32.png")]
        GridsAndGuides32x32,

        /// <summary>
        /// Icon for text to speech at 16x16.
        /// </summary>
        [Resource("TextToSpeech16x16.png")]
        TextToSpeech16x16,


        /// <summary>
        /// Icon for text to speech at 32x32.
        /// </summary>
        [Resource("TextToSpeech32x32.png")]
        TextToSpeech32x32,


        /// <summary>
        /// Icon for the media library at 16x16.
        /// </summary>
        [Resource("MediaLibrary16x16.png")]
        MediaLibrary16x16,


        /// <summary>
        /// Icon for the media library at 32x32.
        /// </summary>
        [Resource("MediaLibrary32x32.png")]
        MediaLibrary32x32,


        /// <summary>
        /// Icon for the labs feature
        /// </summary>
        [Resource("StorylineLabs32x32.png")]
        StorylineLabs32x32,

        /// <summary>
        /// Icon for importing a glossary at 16x16.
        /// </summary>
        [Resource("GlossaryImport16x16.png")]
        GlossaryImport16x16,

        /// <summary>
        /// Icon for exporting a glossary at 16x16.
        /// </summary>
        [Resource("GlossaryExport16x16.png")]
        GlossaryExport16x16,

        /// <summary>
        /// Image for a blank glossary at 64x64.
        /// </summary>
        [Resource("GlossaryBlank64x64.png")]
        GlossaryBlank64x64,
        /// <summary>
        /// Tab icon for the LMS settings page
        /// </summary>
        [Resource ("TabLMSIcon.png")]
        TabLMSIcon,

        /// <summary>
        /// Icon for the results timer: Custom
        /// </summary>
        [Resource ("custom-24x24.png")]
        Custom24x24,

        /// <summary>
        /// Icon for a results type: Custom
        /// </summary>
        [Resource ("custom-32x32.png")]
        Custom32x32,

        /// <summary>
        /// Icon for the results timer: Elapsed of total
        /// </summary>
        [Resource ("elapsedoftotal-24x24.png")]
        ElapsedOfTotal24x24,

        /// <summary>
        /// Icon for the results timer: Elapsed time
        /// </summary>
        [Resource ("elapsedtime-24x24.png")]
        ElapsedTime24x24,

        /// <summary>
        /// Icon for the results type: Final Assessment
        /// </summary>
        [Resource ("finalassessment-24x24.png")]
        FinalAssessment24x24,

        /// <summary>
        /// Icon for a results type: Final Assessment
        /// </summary>
        [Resource ("finalassessment-32x32.png")]
        FinalAssessment32x32,

        /// <summary>
        /// Icon for the results type: Knowledge Check
        /// </summary>
        [Resource ("knowledgecheck-24x24.png")]
        KnowledgeCheck24x24,

        /// <summary>
        /// Icon for a results type: Knowledge Check
        /// </summary>
        [Resource ("knowledgecheck-32x32.png")]
        KnowledgeCheck32x32,

        /// <summary>
        /// Icon for LMS tracking at 32x32, kept with the results icons.
        /// </summary>
        [Resource ("lmstracking-32x32.png")]
        LmsTracking32x32,

        /// <summary>
        /// Icon for the results timer: None
        /// </summary>
        [Resource ("none-24x24.png")]
        None24x24,

        /// <summary>
        /// Icon for the results type: Pre Check
        /// </summary>
        [Resource ("precheck-24x24.png")]
        PreCheck24x24,

        /// <summary>
        /// Icon for a results type: Pre Check
        /// </summary>
        [Resource ("precheck-32x32.png")]
        PreCheck32x32,

        /// <summary>
        /// Icon for the results question group type
        /// </summary>
        [Resource ("quiztype-32x32.png")]
        QuizType32x32,

        /// <summary>
        /// Icon for the results timer: Remaining time
        /// </summary>
        [Resource ("remainingtime-24x24.png")]
        RemainingTime24x24,

        /// <summary>
        /// Icon for the results timer options at 32x32.
        /// </summary>
        [Resource ("timeroptions-32x32.png")]
        TimerOptions32x32,

        /// <summary>
        /// Icon for the results email section: With first question
        /// </summary>
        [Resource ("withfirstquestion-24x24.png")]
        WithFirstQuestion24x24,

        /// <summary>
        /// Icon for the results email section: With first slide
        /// </summary>
        [Resource ("withfirstslide-24x24.png")]
        WithFirstSlide24x24,

        /// <summary>
        /// Ribbon icon for the empty star
        /// </summary>
        [Resource("FavoriteStarEmpty-16x16.png")]
        FavoriteStarEmpty,

        /// <summary>
        /// Ribbon icon for the full star
        /// </summary>
        [Resource("FavoriteStarFilled-16x16.png")]
        FavoriteStarFilled,

        /// <summary>
        /// Normal state icon
        /// </summary>
        [Resource("StateNormal16x16.png")]
        StateNormal16x16,

        /// <summary>
        /// Trigger state icon
        /// </summary>
        [Resource("StateTrigger16x16.png")]
        StateTrigger16x16,

        /// <summary>
        /// Timeline option only show objects at now
        /// </summary>
        [Resource("OnlyShowObjectsAtPlayhead16x16.png")]
        OnlyShowObjectsAtPlayhead16x16,

        /// <summary>
        /// Scene Index
        /// </summary>
        [Resource("SceneIndex32x32.png")]
        SceneIndex,

        /// <summary>
        /// Icon for the third party notice at 32x32.
        /// </summary>
        [Resource("ThirdPartyNotice32x32.png")]
        ThirdPartyNotice32x32,

        /// <summary>
        /// Menu Check
        /// </summary>
        [Resource("MenuItemCheckBoxChecked16x16.png")]
        MenuItemCheckBoxChecked16x16,
        /// <summary>
        /// Menu UnCheck
        /// </summary>
        [Resource("MenuItemCheckBoxUnchecked16x16.png")]
        MenuItemCheckBoxUnchecked16x16,

        /// <summary>
        /// Icon for exporting Engage content, loaded from EngageExport.png.
        /// </summary>
        [Resource("EngageExport.png")]
        EngageExport,

        /// <summary>
        /// This image is a 16x16px white Engage icon
        /// </summary>
        [Resource("EngageReplace.png")]
        EngageReplace,



        /// <summary>
        /// Language icon
        /// </summary>
        [Resource("Language.png")]
        Language,
        
        /// <summary>
        /// Localization icon
        /// </summary>
        [Resource("Localization.png")]
        Localization,

        /// <summary>
        /// Localization icon with scientists
        /// </summary>
        [Resource("LocalizationUserResearch30x30.png")]
        LocalizationUserResearch30x30,

        /// <summary>
        /// Back Arrow icon
        /// </summary>
        [Resource("BackArrow.png")]
        BackArrow,
        
        /// <summary>
        /// Back Arrow icon
        /// </summary>
        [Resource("BackArrowAiGray5.png")]
        BackArrowAiGray5,

        /// <summary>
        /// Forward Arrow icon
        /// </summary>
        [Resource("ForwardArrow.png")]
        ForwardArrow,

        /// <summary>
        /// Favorite icon
        /// </summary>
        [Resource("Favorite.png")]
        Favorite,  
        
        /// <summary>
        /// Not favorite icon
        /// </summary>
        [Resource("NotFavorite.png")]
        NotFavorite,

        /// <summary>
        /// Import Change Requests Icon
        /// </summary>
        [Resource("ImportChangeRequests28x28.png")]
        ImportChangeRequests28x28,

        /// <summary>
        /// Translate Course icon
        /// </summary>
        [Resource("TranslateCourse32x32.png")]
        TranslateCourse32x32,

        /// <summary>
        /// Pin button image for the pinned state; PinButtonUnpinned is its unpinned pair.
        /// </summary>
        [Resource("PinButtonPinned.png")]
        PinButtonPinned,

        /// <summary>
        /// Pin button image for the unpinned state.
        /// </summary>
        [Resource("PinButtonUnpinned.png")]
        PinButtonUnpinned,

        /// <summary>
        /// Translate Course Request icon 
        /// </summary>
        [Resource("TranslateCourse.png")]
        TranslateCourse,

        /// <summary>
        /// Icon for the layout issue finder.
        /// </summary>
        [Resource("LayoutIssueFinder.png")]
        LayoutIssueFinder, 

        /// <summary>
        /// Import Updates Icon
        /// </summary>
        [Resource ("ImportUpdates.png")]
        ImportUpdates,

        /// <summary>
        /// Math Expression Icon
        /// </summary>
        [Resource("MathExpression.png")]
        MathExpression,

        /// <summary>
        /// Green circle with checkmark Icon
        /// </summary>
        [Resource ("GreenCircleWithCheckmark24x16.png")]
        GreenCircleWithCheckmark24x16,

        /// <summary>
        /// This icon is for the slide equation
        /// </summary>
        [Resource("TimelineEquation.png")]
        TimelineEquation,

        /// <summary>
        /// This icon is for the stage edit objects
        /// </summary>
        [Resource("StageEditIcon.png")]
        StageEditIcon,

        /// <summary>
        /// This icon is a download arrow
        /// </summary>
        [Resource("DownloadArrow.png")]
        DownloadArrow,

        /// <summary>
        /// This icon is an upload arrow
        /// </summary>
        [Resource("UploadArrow.png")]
        UploadArrow, 
        
        /// <summary>
        /// This icon is a 14x14 forward arrow
        /// </summary>
        [Resource("ForwardArrow14x14.png")]
        ForwardArrow14x14,


        /// <summary>
        /// This icon is a 12x12 Ai icon
        /// </summary>
        [Resource("Ai12x12.png")]
        Ai12x12,

        /// <summary>
        /// This icon is an exclamation circle icon
        /// </summary>
        [Resource("ExclamationCircleIcon.png")]
        ExclamationCircleIcon,

        /// <summary>
        /// This icon is a 16x16 warning triangle icon
        /// </summary>
        [Resource("WarningTriangle16x16.png")]
        WarningTriangle16x16,

        /// <summary>
        /// Waiting icon
        /// </summary>
        [Resource("Waiting32x32.png")]
        Waiting,

        /// <summary>
        /// File import error icon
        /// </summary>
        [Resource("FileImportError.png")]
        FileImportError,

        /// <summary>
        /// Merge shapes exclude icon
        /// </summary>
        [Resource("MergeShapesExclude16x16.png")]
        MergeShapesExclude16x16,

        /// <summary>
        /// Merge shapes fragment icon
        /// </summary>
        [Resource("MergeShapesFragment16x16.png")]
        MergeShapesFragment16x16,

        /// <summary>
        /// Merge shapes subtract icon
        /// </summary>
        [Resource("MergeShapesSubtract16x16.png")]
        MergeShapesSubtract16x16,

        /// <summary>
        /// Merge shapes union icon
        /// </summary>
        [Resource("MergeShapesUnion16x16.png")]
        MergeShapesUnion16x16,

        /// <summary>
        /// Merge shapes intersect icon
        /// </summary>
        [Resource("MergeShapesIntersect16x16.png")]
        MergeShapesIntersect16x16,

        /// <summary>
        /// A11yAccessibilityControlsEnabled_English image.
        /// </summary>
        [Resource("A11y_AccessibilityControlsEnabled_English.png")]
        A11yAccessibilityControlsEnabledEnglish,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabled_English image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabled_English.png")]
        A11yAccessibleVideoControlsEnabledEnglish,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabledLegacy_English image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabledLegacy_English.png")]
        A11yAccessibleVideoControlsEnabledLegacyEnglish,

        /// <summary>
        /// A11yBackgroundAudioPausesWhenVideoPlays_English image.
        /// </summary>
        [Resource("A11y_BackgroundAudioPausesWhenVideoPlays_English.png")]
        A11yBackgroundAudioPausesWhenVideoPlaysEnglish,

        /// <summary>
        /// A11yBackgroundAudioVolumeLowersWhenSlideAudioPlays_English image.
        /// </summary>
        [Resource("A11y_BackgroundAudioVolumeLowersWhenSlideAudioPlays_English.png")]
        A11yBackgroundAudioVolumeLowersWhenSlideAudioPlaysEnglish,

        /// <summary>
        /// A11yCaptionsAdded_English image.
        /// </summary>
        [Resource("A11y_CaptionsAdded_English.png")]
        A11yCaptionsAddedEnglish,

        /// <summary>
        /// A11yClickableObjects24PixelsOrLarger_English image.
        /// </summary>
        [Resource("A11y_ClickableObjects24PixelsOrLarger_English.png")]
        A11yClickableObjects24PixelsOrLargerEnglish,

        /// <summary>
        /// A11yMarkerAnimationsDisabled_English image.
        /// </summary>
        [Resource("A11y_MarkerAnimationsDisabled_English.png")]
        A11yMarkerAnimationsDisabledEnglish,

        /// <summary>
        /// A11yPlayPauseButtonEnabled_English image.
        /// </summary>
        [Resource("A11y_PlayPauseButtonEnabled_English.png")]
        A11yPlayPauseButtonEnabledEnglish,

        /// <summary>
        /// A11yPlaybackOrientationUnrestricted_English image.
        /// </summary>
        [Resource("A11y_PlaybackOrientationUnrestricted_English.png")]
        A11yPlaybackOrientationUnrestrictedEnglish,

        /// <summary>
        /// A11ySkipNavigationShortcutEnabled_English image.
        /// </summary>
        [Resource("A11y_SkipNavigationShortcutEnabled_English.png")]
        A11ySkipNavigationShortcutEnabledEnglish,

        /// <summary>
        /// A11ySlideAdvancedByUser_English image.
        /// </summary>
        [Resource("A11y_SlideAdvancedByUser_English.png")]
        A11ySlideAdvancedByUserEnglish,

        /// <summary>
        /// A11yTextStylesDefined_English image.
        /// </summary>
        [Resource("A11y_TextStylesDefined_English.png")]
        A11yTextStylesDefinedEnglish,

        /// <summary>
        /// A11yTextUpgraded_English image.
        /// </summary>
        [Resource("A11y_TextUpgraded_English.png")]
        A11yTextUpgradedEnglish,

        /// <summary>
        /// A11yVideoAutoplayDisabled_English image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabled_English.png")]
        A11yVideoAutoplayDisabledEnglish,

        /// <summary>
        /// A11yVideoAutoplayDisabledLegacy_English image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabledLegacy_English.png")]
        A11yVideoAutoplayDisabledLegacyEnglish,

        /// <summary>
        /// A11yFont12OrLarger_English image.
        /// </summary>
        [Resource("A11y_Font12OrLarger_English.png")]
        A11yFont12OrLargerEnglish,

        /// <summary>
        /// A11yPlaybackSpeedControlEnabled_English image.
        /// </summary>
        [Resource("A11y_PlaybackSpeedControlEnabled_English.png")]
        A11yPlaybackSpeedControlEnabledEnglish,

        /// <summary>
        /// A11yAccessibilityControlsEnabled_French image.
        /// </summary>
        [Resource("A11y_AccessibilityControlsEnabled_French.png")]
        A11yAccessibilityControlsEnabledFrench,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabled_French image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabled_French.png")]
        A11yAccessibleVideoControlsEnabledFrench,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabledLegacy_French image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabledLegacy_French.png")]
        A11yAccessibleVideoControlsEnabledLegacyFrench,

        /// <summary>
        /// A11yBackgroundAudioPausesWhenVideoPlays_French image.
        /// </summary>
        [Resource("A11y_BackgroundAudioPausesWhenVideoPlays_French.png")]
        A11yBackgroundAudioPausesWhenVideoPlaysFrench,

        /// <summary>
        /// A11yBackgroundAudioVolumeLowersWhenSlideAudioPlays_French image.
        /// </summary>
        [Resource("A11y_BackgroundAudioVolumeLowersWhenSlideAudioPlays_French.png")]
        A11yBackgroundAudioVolumeLowersWhenSlideAudioPlaysFrench,

        /// <summary>
        /// A11yCaptionsAdded_French image.
        /// </summary>
        [Resource("A11y_CaptionsAdded_French.png")]
        A11yCaptionsAddedFrench,

        /// <summary>
        /// A11yClickableObjects24PixelsOrLarger_French image.
        /// </summary>
        [Resource("A11y_ClickableObjects24PixelsOrLarger_French.png")]
        A11yClickableObjects24PixelsOrLargerFrench,

        /// <summary>
        /// A11yMarkerAnimationsDisabled_French image.
        /// </summary>
        [Resource("A11y_MarkerAnimationsDisabled_French.png")]
        A11yMarkerAnimationsDisabledFrench,

        /// <summary>
        /// A11yPlayPauseButtonEnabled_French image.
        /// </summary>
        [Resource("A11y_PlayPauseButtonEnabled_French.png")]
        A11yPlayPauseButtonEnabledFrench,

        /// <summary>
        /// A11yPlaybackOrientationUnrestricted_French image.
        /// </summary>
        [Resource("A11y_PlaybackOrientationUnrestricted_French.png")]
        A11yPlaybackOrientationUnrestrictedFrench,

        /// <summary>
        /// A11ySkipNavigationShortcutEnabled_French image.
        /// </summary>
        [Resource("A11y_SkipNavigationShortcutEnabled_French.png")]
        A11ySkipNavigationShortcutEnabledFrench,

        /// <summary>
        /// A11ySlideAdvancedByUser_French image.
        /// </summary>
        [Resource("A11y_SlideAdvancedByUser_French.png")]
        A11ySlideAdvancedByUserFrench,

        /// <summary>
        /// A11yTextStylesDefined_French image.
        /// </summary>
        [Resource("A11y_TextStylesDefined_French.png")]
        A11yTextStylesDefinedFrench,

        /// <summary>
        /// A11yTextUpgraded_French image.
        /// </summary>
        [Resource("A11y_TextUpgraded_French.png")]
        A11yTextUpgradedFrench,

        /// <summary>
        /// A11yVideoAutoplayDisabled_French image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabled_French.png")]
        A11yVideoAutoplayDisabledFrench,

        /// <summary>
        /// A11yVideoAutoplayDisabledLegacy_French image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabledLegacy_French.png")]
        A11yVideoAutoplayDisabledLegacyFrench,

        /// <summary>
        /// A11yFont12OrLarger_French image.
        /// </summary>
        [Resource("A11y_Font12OrLarger_French.png")]
        A11yFont12OrLargerFrench,

        /// <summary>
        /// A11yPlaybackSpeedControlEnabled_French image.
        /// </summary>
        [Resource("A11y_PlaybackSpeedControlEnabled_French.png")]
        A11yPlaybackSpeedControlEnabledFrench,

        /// <summary>
        /// A11yAccessibilityControlsEnabled_German image.
        /// </summary>
        [Resource("A11y_AccessibilityControlsEnabled_German.png")]
        A11yAccessibilityControlsEnabledGerman,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabled_German image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabled_German.png")]
        A11yAccessibleVideoControlsEnabledGerman,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabledLegacy_German image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabledLegacy_German.png")]
        A11yAccessibleVideoControlsEnabledLegacyGerman,

        /// <summary>
        /// A11yBackgroundAudioPausesWhenVideoPlays_German image.
        /// </summary>
        [Resource("A11y_BackgroundAudioPausesWhenVideoPlays_German.png")]
        A11yBackgroundAudioPausesWhenVideoPlaysGerman,

        /// <summary>
        /// A11yBackgroundAudioVolumeLowersWhenSlideAudioPlays_German image.
        /// </summary>
        [Resource("A11y_BackgroundAudioVolumeLowersWhenSlideAudioPlays_German.png")]
        A11yBackgroundAudioVolumeLowersWhenSlideAudioPlaysGerman,

        /// <summary>
        /// A11yCaptionsAdded_German image.
        /// </summary>
        [Resource("A11y_CaptionsAdded_German.png")]
        A11yCaptionsAddedGerman,

        /// <summary>
        /// A11yClickableObjects24PixelsOrLarger_German image.
        /// </summary>
        [Resource("A11y_ClickableObjects24PixelsOrLarger_German.png")]
        A11yClickableObjects24PixelsOrLargerGerman,

        /// <summary>
        /// A11yMarkerAnimationsDisabled_German image.
        /// </summary>
        [Resource("A11y_MarkerAnimationsDisabled_German.png")]
        A11yMarkerAnimationsDisabledGerman,

        /// <summary>
        /// A11yPlayPauseButtonEnabled_German image.
        /// </summary>
        [Resource("A11y_PlayPauseButtonEnabled_German.png")]
        A11yPlayPauseButtonEnabledGerman,

        /// <summary>
        /// A11yPlaybackOrientationUnrestricted_German image.
        /// </summary>
        [Resource("A11y_PlaybackOrientationUnrestricted_German.png")]
        A11yPlaybackOrientationUnrestrictedGerman,

        /// <summary>
        /// A11ySkipNavigationShortcutEnabled_German image.
        /// </summary>
        [Resource("A11y_SkipNavigationShortcutEnabled_German.png")]
        A11ySkipNavigationShortcutEnabledGerman,

        /// <summary>
        /// A11ySlideAdvancedByUser_German image.
        /// </summary>
        [Resource("A11y_SlideAdvancedByUser_German.png")]
        A11ySlideAdvancedByUserGerman,

        /// <summary>
        /// A11yTextStylesDefined_German image.
        /// </summary>
        [Resource("A11y_TextStylesDefined_German.png")]
        A11yTextStylesDefinedGerman,

        /// <summary>
        /// A11yTextUpgraded_German image.
        /// </summary>
        [Resource("A11y_TextUpgraded_German.png")]
        A11yTextUpgradedGerman,

        /// <summary>
        /// A11yVideoAutoplayDisabled_German image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabled_German.png")]
        A11yVideoAutoplayDisabledGerman,

        /// <summary>
        /// A11yVideoAutoplayDisabledLegacy_German image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabledLegacy_German.png")]
        A11yVideoAutoplayDisabledLegacyGerman,

        /// <summary>
        /// A11yFont12OrLarger_German image.
        /// </summary>
        [Resource("A11y_Font12OrLarger_German.png")]
        A11yFont12OrLargerGerman,

        /// <summary>
        /// A11yPlaybackSpeedControlEnabled_German image.
        /// </summary>
        [Resource("A11y_PlaybackSpeedControlEnabled_German.png")]
        A11yPlaybackSpeedControlEnabledGerman,

        /// <summary>
        /// A11yAccessibilityControlsEnabled_Spanish image.
        /// </summary>
        [Resource("A11y_AccessibilityControlsEnabled_Spanish.png")]
        A11yAccessibilityControlsEnabledSpanish,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabled_Spanish image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabled_Spanish.png")]
        A11yAccessibleVideoControlsEnabledSpanish,

        /// <summary>
        /// A11yAccessibleVideoControlsEnabledLegacy_Spanish image.
        /// </summary>
        [Resource("A11y_AccessibleVideoControlsEnabledLegacy_Spanish.png")]
        A11yAccessibleVideoControlsEnabledLegacySpanish,

        /// <summary>
        /// A11yBackgroundAudioPausesWhenVideoPlays_Spanish image.
        /// </summary>
        [Resource("A11y_BackgroundAudioPausesWhenVideoPlays_Spanish.png")]
        A11yBackgroundAudioPausesWhenVideoPlaysSpanish,

        /// <summary>
        /// A11yBackgroundAudioVolumeLowersWhenSlideAudioPlays_Spanish image.
        /// </summary>
        [Resource("A11y_BackgroundAudioVolumeLowersWhenSlideAudioPlays_Spanish.png")]
        A11yBackgroundAudioVolumeLowersWhenSlideAudioPlaysSpanish,

        /// <summary>
        /// A11yCaptionsAdded_Spanish image.
        /// </summary>
        [Resource("A11y_CaptionsAdded_Spanish.png")]
        A11yCaptionsAddedSpanish,

        /// <summary>
        /// A11yClickableObjects24PixelsOrLarger_Spanish image.
        /// </summary>
        [Resource("A11y_ClickableObjects24PixelsOrLarger_Spanish.png")]
        A11yClickableObjects24PixelsOrLargerSpanish,

        /// <summary>
        /// A11yMarkerAnimationsDisabled_Spanish image.
        /// </summary>
        [Resource("A11y_MarkerAnimationsDisabled_Spanish.png")]
        A11yMarkerAnimationsDisabledSpanish,

        /// <summary>
        /// A11yPlayPauseButtonEnabled_Spanish image.
        /// </summary>
        [Resource("A11y_PlayPauseButtonEnabled_Spanish.png")]
        A11yPlayPauseButtonEnabledSpanish,

        /// <summary>
        /// A11yPlaybackOrientationUnrestricted_Spanish image.
        /// </summary>
        [Resource("A11y_PlaybackOrientationUnrestricted_Spanish.png")]
        A11yPlaybackOrientationUnrestrictedSpanish,

        /// <summary>
        /// A11ySkipNavigationShortcutEnabled_Spanish image.
        /// </summary>
        [Resource("A11y_SkipNavigationShortcutEnabled_Spanish.png")]
        A11ySkipNavigationShortcutEnabledSpanish,

        /// <summary>
        /// A11ySlideAdvancedByUser_Spanish image.
        /// </summary>
        [Resource("A11y_SlideAdvancedByUser_Spanish.png")]
        A11ySlideAdvancedByUserSpanish,

        /// <summary>
        /// A11yTextStylesDefined_Spanish image.
        /// </summary>
        [Resource("A11y_TextStylesDefined_Spanish.png")]
        A11yTextStylesDefinedSpanish,

        /// <summary>
        /// A11yTextUpgraded_Spanish image.
        /// </summary>
        [Resource("A11y_TextUpgraded_Spanish.png")]
        A11yTextUpgradedSpanish,

        /// <summary>
        /// A11yVideoAutoplayDisabled_Spanish image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabled_Spanish.png")]
        A11yVideoAutoplayDisabledSpanish,

        /// <summary>
        /// A11yVideoAutoplayDisabledLegacy_Spanish image.
        /// </summary>
        [Resource("A11y_VideoAutoplayDisabledLegacy_Spanish.png")]
        A11yVideoAutoplayDisabledLegacySpanish,

        /// <summary>
        /// A11yFont12OrLarger_Spanish image.
        /// </summary>
        [Resource("A11y_Font12OrLarger_Spanish.png")]
        A11yFont12OrLargerSpanish,

        /// <summary>
        /// A11yPlaybackSpeedControlEnabled_Spanish image.
        /// </summary>
        [Resource("A11y_PlaybackSpeedControlEnabled_Spanish.png")]
        A11yPlaybackSpeedControlEnabledSpanish,

        /// <summary>
        /// HTML file icon
        /// </summary>
        [Resource("HtmlFile.png")]
        HtmlFile,

        /// <summary>
        /// Replace file icon
        /// </summary>
        [Resource("ReplaceFile.png")]
        ReplaceFile,
        /// <summary>
        /// Info icon
        /// </summary>
        [Resource("InfoIcon.png")]
        InfoIcon,
        /// <summary>
        /// Learn more icon
        /// </summary>
        [Resource("LearnMoreIcon.png")]
        LearnMoreIcon,

        /// <summary>
        /// Info  icon purple
        /// </summary>
        [Resource("InfoPurple.png")]
        InfoPurple,

        /// <summary>
        /// Ballot icon
        /// </summary>
        [Resource("Ballot24x24.png")]
        Ballot24x24,

        /// <summary>
        /// Convert template icon (the complex gear).
        /// </summary>
        [Resource("GearComplex24x24.png")]
        GearComplex24x24,

        /// <summary>
        /// Scrub Brush
        /// </summary>
        [Resource("ScrubBrush32x32.png")]
        ScrubBrush32x32,

        // Named images that the program asks for; each is looked up by its name.
        ActionCopy16x16,
        AddFile16,
        AddObject,
        AiSparkle,
        ArrowDownLarge,
        ArrowLeftLarge,
        ArrowRightLarge,
        ArrowUpLarge,
        BooleanExpression,
        ColorPicker16,
        Copy16,
        CrossSmall,
        CurrentMediaClosedCaptions,
        Cursor,
        Cut16,
        Delete,
        Delete16,
        DeleteUnusedVariables,
        Design_DragDropPanel,
        Design_LabelDropDown,
        Disconnected,
        Download,
        Email16X16,
        EntranceBounce,
        EntranceFade,
        EntranceFloatIn,
        EntranceFly,
        EntranceGrowShrink,
        EntranceRandom,
        EntranceShape,
        EntranceSpin,
        EntranceSpinAndGrow,
        EntranceSplit,
        EntranceSwivel,
        EntranceWheel,
        EntranceWipe,
        EntranceZoom,
        ExitBounce,
        ExitFade,
        ExitFloat,
        ExitFly,
        ExitGrowShrink,
        ExitRandom,
        ExitShape,
        ExitShrinkAndTurn,
        ExitSpin,
        ExitSpinAndShrink,
        ExitSplit,
        ExitSwivel,
        ExitWheel,
        ExitWipe,
        ExitZoom,
        EyeMute,
        EyeWrite,
        File16X16,
        Flag,
        FolderOpen16,
        GrowAndTurn,
        HappyFace,
        IconComboBox16,
        Icons600_123_WebObject,
        Icons600_157_TextInsertStock,
        Icons600_177_MovieStock,
        Icons600_183_FlashStock,
        Icons600_190_ImageStock,
        Icons600_273_MediaGalleryInserted2,
        Icons600_309_CharacterStock,
        Icons600_310_StockMediaAdded,
        Icons600_311_StockPhotoAdded,
        Icons600_312_StockMovieAdded,
        InsertFromProject,
        Landscape_picture,
        LikertScale,
        Line,
        MATH_FORMULA_16X16,
        MagicWand,
        ManageVariables,
        MotionPathShapeSquare,
        MotionPathShapeTrapezoid,
        MotionPathShapeTriangle,
        MotionPathTurnView,
        New,
        NewElement16,
        Open16X16,
        Paragraphs,
        Paste16,
        Play,
        PreferencesActionButton,
        ReplaceFlash,
        ReplaceMovie,
        ReplacePicture,
        ReplaceText,
        ReplaceWebObject,
        Reset,
        SMALLML2MUSIC,
        Settings,
        Shapes16_textBox,
        Shapes16_textBox_title,
        SignOnArrow,
        Stop,
        SwapCharacter,
        SwapImage,
        Threesixty,
        Timeline,
        TimelineThreeSixtyDegreeImage,
        Timing_16x16,
        Toc,
        URL_Document_Icon_256,
        VariableAddFull,
        VectorShapeGroup,
        VideoCC,
        VideoFileFormat,
        XApiButtonImage,
        ZaldarenAiLogo,
        Zip16X16,
        _16X16_eye_redEye,
        elapsedTime16,
        icons600_006_shape_InsertAI_Avatar,
        icons600_012_shape_AddImage,
        icons600_018_sizzleReel_insertOutline,
        none16,
        timeRemaining16,
        totalElapsedTime16,
        Videoplayerstart16,
        Videoplayerpause16,
        Videoplayerstop16,
        OptionB,
        WinMediaPlayerAdd,
        BrightnessSaveTransparent,
        MessageBoxError,
        PersonFigure,
        StatisticsRedo,
        Undo,
        iPod,
        LocalizeableMenu_16x,
        EditVideoIcon16,
        InsertChartC,
        ImageFileName,
        Link,
        OpenText,
        AccountManagement,
        ExtendMovieLength_16x,
        _772_Text_Spell_16xLG,
        [Resource("TextToSpeech16x16.png")]
        TextToSpeechMenuItem,
        LBR,
        INPR_Silverlight,
        INPR_WPF,
        EMR_Program_16x,
        INPR_AttachText,
        ERM_Power_BI_16x,
        EMR_Picture,
        OSM_Tblet_16x,
        ImageFillShapeColor28x28,
        ImagePicture28x28,
        PaintPalette,
        Mask,
        StarWFT,
        ColorPicker,
        ToolbarMediaPictureIcon,
        FormatObjectBackgroundFormatIcon,
        ImageRecolorGray,
        RestoreToFolder,
        Save,
        RotateFlipCropVid,
        MediaVolumeFull,
        ImagesColorChange,
        RedEyeCorrectionLarge,
        AccentColor,
        AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32,
        AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32DE,
        AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32ES,
        AccessibilityCheckerA11yIssueBackgroundAudioNotPaused32FR,
        AccessibilityCheckerA11yIssueBackgroundAudioVolume32,
        AccessibilityCheckerA11yIssueBackgroundAudioVolume32DE,
        AccessibilityCheckerA11yIssueBackgroundAudioVolume32ES,
        AccessibilityCheckerA11yIssueBackgroundAudioVolume32FR,
        AccessibilityCheckerA11yIssueDisabledAccessibilityControls32,
        AccessibilityCheckerA11yIssueDisabledAccessibilityControls32DE,
        AccessibilityCheckerA11yIssueDisabledAccessibilityControls32ES,
        AccessibilityCheckerA11yIssueDisabledAccessibilityControls32FR,
        AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32,
        AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32DE,
        AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32ES,
        AccessibilityCheckerA11yIssueDisabledPlaybackSpeed32FR,
        AccessibilityCheckerA11yIssueDisabledSkipNav32,
        AccessibilityCheckerA11yIssueDisabledSkipNav32DE,
        AccessibilityCheckerA11yIssueDisabledSkipNav32ES,
        AccessibilityCheckerA11yIssueDisabledSkipNav32FR,
        AccessibilityCheckerA11yIssueDisabledVideoControlBar32,
        AccessibilityCheckerA11yIssueDisabledVideoControlBar32DE,
        AccessibilityCheckerA11yIssueDisabledVideoControlBar32ES,
        AccessibilityCheckerA11yIssueDisabledVideoControlBar32FR,
        AccessibilityCheckerA11yIssueMarkerAnimations32,
        AccessibilityCheckerA11yIssueMarkerAnimations32DE,
        AccessibilityCheckerA11yIssueMarkerAnimations32ES,
        AccessibilityCheckerA11yIssueMarkerAnimations32FR,
        AccessibilityCheckerA11yIssueMinimumFontSize32,
        AccessibilityCheckerA11yIssueMinimumFontSize32DE,
        AccessibilityCheckerA11yIssueMinimumFontSize32ES,
        AccessibilityCheckerA11yIssueMinimumFontSize32FR,
        AccessibilityCheckerA11yIssueMissingCaptions32,
        AccessibilityCheckerA11yIssueMissingCaptions32DE,
        AccessibilityCheckerA11yIssueMissingCaptions32ES,
        AccessibilityCheckerA11yIssueMissingCaptions32FR,
        AccessibilityCheckerA11yIssueMissingModernText32,
        AccessibilityCheckerA11yIssueMissingModernText32DE,
        AccessibilityCheckerA11yIssueMissingModernText32ES,
        AccessibilityCheckerA11yIssueMissingModernText32FR,
        AccessibilityCheckerA11yIssueMissingPlayPause32,
        AccessibilityCheckerA11yIssueMissingPlayPause32DE,
        AccessibilityCheckerA11yIssueMissingPlayPause32ES,
        AccessibilityCheckerA11yIssueMissingPlayPause32FR,
        AccessibilityCheckerA11yIssueMissingTextStyles32,
        AccessibilityCheckerA11yIssueMissingTextStyles32DE,
        AccessibilityCheckerA11yIssueMissingTextStyles32ES,
        AccessibilityCheckerA11yIssueMissingTextStyles32FR,
        AccessibilityCheckerA11yIssueRestrictedOrientation32,
        AccessibilityCheckerA11yIssueRestrictedOrientation32DE,
        AccessibilityCheckerA11yIssueRestrictedOrientation32ES,
        AccessibilityCheckerA11yIssueRestrictedOrientation32FR,
        AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32,
        AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32DE,
        AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32ES,
        AccessibilityCheckerA11yIssueSlideAdvancesAutomatically32FR,
        AccessibilityCheckerA11yIssueTargetSize32,
        AccessibilityCheckerA11yIssueTargetSize32DE,
        AccessibilityCheckerA11yIssueTargetSize32ES,
        AccessibilityCheckerA11yIssueTargetSize32FR,
        AccessibilityCheckerA11yIssueVideoSetToAutoplay32,
        AccessibilityCheckerA11yIssueVideoSetToAutoplay32DE,
        AccessibilityCheckerA11yIssueVideoSetToAutoplay32ES,
        AccessibilityCheckerA11yIssueVideoSetToAutoplay32FR,
        Activate,
        Add16,
        AddButtonImage,
        Alert,
        AlignHorizontalCenter,
        AlignStyle_16x,
        AlignVerticalCenter,
        AlignmentMixedCenter,
        AlignmentMixedRight,
        AndButtonSprite,
        Arc,
        Arrow,
        ArrowClockwise,
        AudioDelete,
        AudioPlay,
        AudioStop,
        Bevel,
        Blank,
        BlankGold20,
        BlankWindow_16x,
        BlockArc,
        Bold,
        BoundingBox,
        BoxShrink,
        Bridgewater_Resources_Report_A_Bug16,
        Bug,
        BulletedList16,
        BuyNow,
        Camera_Gif_Small,
        CanImage,
        Caption_Add_Generate_48x48,
        Caption_Add_Generate_Red_48x48,
        CenterJustifyText16,
        ChangeCase,
        CharacterId,
        CheckBoxChecked,
        CheckForUpdates,
        CheckImage,
        Checkmark_20_21856,
        ChevronImage,
        ChordImage,
        CircleAndLine,
        ClassPlay,
        ClearAllFormatting,
        Click_48x48,
        ClipArt,
        Clipboard_copy,
        Clock,
        Clock16,
        CloseArea,
        Close_48x48,
        ClosedCaptionWizard,
        CloudCalloutImage,
        ColorNo,
        ControlVolumeWave,
        CopyDocument_16,
        Crop_Picture_32x,
        CrossImage,
        CubeImage,
        CurveImage,
        CustomEntranceEffect,
        CustomMotionPath,
        DecreaseIndent16,
        DeleteDocument_16,
        DeleteNormal,
        Delete_16x,
        Delete_16x16,
        Delete_48x48,
        DesignBrush,
        DesignDuplicateSlide,
        DesignerDuplicate,
        DesktopForm,
        DevicePhoneLandscape,
        DevicePhonePortrait,
        DeviceTabletLandscape,
        DeviceTabletPortrait,
        DiagonalStripeImage,
        DiamondImage,
        DismissCircle,
        DistributeHorizontally16x16,
        DistributeVertically16x16,
        DivisionImage,
        DocumentGroupHs,
        DocumentListNumberedHs,
        DocumentRotateHs,
        Document_Definition_32x,
        DonutImage,
        DoubleArrowImage,
        DownArrowImage,
        DurationMotionPath,
        ELearningBlog,
        EasingImage,
        Edit16,
        EditObjectTimeline,
        EditOrder_48x48,
        EditString16,
        EmailContent_16x16_72,
        EqualImage,
        ExitGreen,
        Explosion1Image,
        Explosion2Image,
        ExpoInEasingImage,
        ExpoInOutEasingImage,
        ExpoOutEasingImage,
        ExportNormalSmall,
        ExportVideo,
        FaceWink,
        FileSave_16x16_72,
        FillColor,
        FillColor_32x,
        FillRed_16x16_72,
        FindAndReplace,
        FindMMenuImage,
        FindTextCommand,
        FitToSize,
        FitToSlideMerge,
        FlipHorizontalShape32,
        FoldedCornerImage,
        Font,
        FontHighLight,
        FormatTextDemote,
        FormatTextLineSpacing,
        FormatTextPromote,
        FormatTextStrikethrough,
        FormatTextSubscript,
        FormatTextSuperscript,
        FormatTextUnderline,
        FormattingInsertImageGallery,
        Forums,
        FreeformCommand,
        FullJustifyText16,
        Gamepad,
        Gear,
        GridGuidesDialog,
        Heptagon,
        Hexagon,
        HoverSelectionBackground,
        HyperLink16x16,
        IconInsertSlide,
        IconNotEqual,
        IconOctagon,
        IconOval,
        IconOvalCallout,
        IconParallelogram,
        IconPentagon,
        IconPentagonArrow,
        IconPie,
        IconPlaque,
        IconPlus,
        IconRectangle,
        IconRectangleCallout,
        IconRightArrow,
        IconRightTriangle,
        IconRoundDiagonalCornerRectangle,
        IconRoundSameSiderCornerRectangle,
        IconRoundSingleCornerRectangle,
        IconRoundedRectangle,
        IconRoundedRectangleCallout,
        IconScribble,
        IconShape,
        IconSparkle16,
        ImageBlack16,
        ImageBrightnessDown_16x,
        ImageBrightnessMultiplyCH,
        ImageBrightnessMultiplyHS,
        ImageColor_16x,
        ImageCompress_16x,
        ImageContrast_16x,
        ImageFile,
        ImageLibrary,
        ImageMask_20_53117,
        ImportNormalSmall,
        IncreaseIndent16,
        InsertHyperlink,
        InsertPictureFromFileIcon16,
        InsertShape,
        InsertSlideNewLineMasterLarge,
        Insert_Characters,
        Insert_VideoCommand,
        Italic,
        Landara,
        LayoutMissing,
        LayoutsTypeFrame,
        LeftJustifyText16,
        LeftToRight16,
        LeftToRightPartialTextAlternating,
        LegacyOvalCallout,
        LegacyRectangularCallout,
        LegacyRoundedRectangularCallout,
        LibraryMenuItem,
        LightningBolt,
        LineCallout1,
        LineCallout1AccentBar,
        LineCallout1BorderAndAccentBar,
        LineCallout1NoBorder,
        LineCallout2,
        LineCallout2AccentBar,
        LineCallout2BorderAndAccentBar,
        LineCallout2NoBorder,
        LineCallout3,
        LineCallout3AccentBar,
        LineCallout3BorderAndAccentBar,
        LineCallout3NoBorder,
        LineDash_16x16_72,
        LineSpacing16,
        LineType_16x16_72,
        LinearEasingImage,
        MailClient,
        MapPinSolid,
        MasterPreserved,
        MediaSettingsDotpng,
        MediaSettingspng,
        MergeShapesCommandImage,
        MergeShapesExcludeCommandImage,
        MergeShapesFragmentCommandImage,
        MergeShapesSubtractCommandImage,
        MergeShapesUnionCommandImage,
        MinusOutline,
        MoreShapes,
        MotionEasingAcceleration,
        MotionEasingDirectionIn,
        MotionEasingDirectionInOut,
        MotionEasingDirectionNone,
        MotionEasingDirectionOut,
        MotionEasingSpeed,
        MotionEasingSpeedElastic,
        MotionEasingSpeedFast,
        MotionEasingSpeedFaster,
        MotionEasingSpeedMedium,
        MotionEasingSpeedSlow,
        MotionPathArcDown,
        MotionPathCustomScribble,
        MotionPathDown,
        MotionPathEnter,
        MoveDown,
        MoveUp,
        MovieOrderBackImageMso,
        MovieOrderCommandImageMso,
        Muted,
        NDecagonImage,
        NDodecagonImage,
        NewDocumentImage,
        NewLineSlide16,
        NewNormalSmall,
        NewTab,
        NextButtonActive,
        NoSymbol,
        NormalView16,
        NumberedList16,
        ObjectAlignLeftDown,
        ObjectRotateRight,
        Open,
        OpenFolderHorizontalFilled,
        OpenSoundFile,
        OrientShapeToPath,
        OutlineFieldPictureRight,
        PageVideoMedium,
        PaintCan_16x16,
        Palette,
        PasteClipboard_32x,
        PasteHtml,
        PasteIcon16,
        PasteNoFormattingIcon16,
        PasteWithFormattingIcon16,
        Picture,
        PlusOutline,
        PlusWindows,
        PositionAndSize2_16x16_72,
        PrepareDocument,
        Preview32,
        PreviewAudio,
        PreviewLayoutFlow,
        ProductSupport,
        Project,
        PropertiesNormal,
        PublishTranslationRibbonPart,
        Q4,
        RBT,
        RadioColor,
        RadioFill,
        Recolor,
        Region,
        RemoveHyperlink_16x,
        ReplaySlide,
        ReplayVideo,
        Reset24,
        ResetPicture,
        ResetPicture_16x,
        ResetSlideLayout,
        Resources_Images1_Group,
        Resources_Images3_Group,
        Resources_Images5_Group,
        Resources_Images_Group,
        Responsive,
        ReverseDirectionPathDirection,
        RibbonDrawingToolTextbox,
        RightJustifyText16,
        RightToLeftBulletedList16,
        RightToLeftNumberedList16,
        RightToLeft_32x,
        RocketTakeOff,
        Rotate_16x16,
        RoundedCorners,
        RtlLeftToRight,
        RtlRightToLeft,
        SameHeight,
        SameSize,
        SameWidth,
        SaveAs_16x16_72,
        SaveCurrentTheme,
        SaveImage,
        Save_16x16,
        Save_16x16_72,
        Settings16,
        ShadowShift,
        Shape,
        ShapeBorderColor,
        ShapesPolygon,
        ShowCaptionButtons16,
        ShowConsole,
        SizeMediumGroup,
        Slide,
        SlideBackgrounds16,
        SlideLayout,
        SlideMaster,
        SlideProperties,
        SlideSHow,
        SlideSticker,
        SliderSettings,
        Smiley,
        SnipAndRoundSingleCornerRectangle,
        SnipDiagonalCornerRectangle,
        SnipSameSideCornerRectangle,
        SnipSingleCornerRectangle,
        SoftwareUpdate,
        SolidCayenne,
        SoundCylinder,
        SparkleIcon,
        SparkleUpdateTranslations,
        SpeakerSettings_16x16_72,
        SpeechBubbleAnimatedSolid256xLg,
        Spellcheck,
        SpellingSmallpng,
        Star10Point,
        Star12Point,
        Star16Point,
        Star24Point,
        Star32Point,
        Star4Point,
        Star5Point,
        Star6Point,
        Star7Point,
        Star8Point,
        StarFill,
        Star_20_48639,
        StateButtonTime,
        StripedRightArrow,
        StyleGallery,
        Symbolpng,
        SystemAlarmClock,
        System_Emoji__2A,
        TabOrderpng,
        TabletPassword,
        Text,
        TextAlignCenter,
        TextEditorCaption,
        Textbox2png,
        TextboxMediumIcon32x32,
        Textentry2png,
        TextureFillCommandIcon20,
        Theme,
        ThemeColors,
        ThemeGeneric,
        TimerPlay,
        TimerStopwatch,
        TransitionDuration,
        Trapezoid,
        Triangle,
        Tutorial,
        UnCheckedGroupItem16x16,
        Underline,
        UnitStar,
        Unlink_16x,
        Unpin,
        UpArrow,
        UpDownArrow,
        UxThemeFile,
        VideoPlayerCommand,
        ViewFullScreen,
        WaterDrop,
        Web16x16,
        WebControl,
        WebPage16,
        WhiteFontDialogLauncher255,
        WhiteParagraphDialogLauncher255,
        WindowClose16,
        ZOrderSendForward,
        ZaldarenHome,
        ZaldarenPlayer,
        Zaldaren_BubbleNew,
        Zoom,
        ZoomToFitSlider_32x32_72,
        ZoomToFit_16x16_72,
        ZooomSlider_32x32_72,
        arrow_down_16,
        arrow_up_16,
        audioHS,
        audioRecord,
        back,
        blankAudio,
        customThemeXPTaskPane32x32,
        icon16x16_position,
        icon16x16_size,
        mouseCursor16x16,
        return16,
        Status,
        Logs,
        InternalTools,
        DeleteSmall,
        Wasteland40x40,
        FormatBackground,
        ActionFineTuning,
        Add24,
        PropertiesEdit24,
        Remove24,
        Rename24,
        Duplicate24,
        Add_16x16,
        Edit_16x16,
        Copy_blue_16x16,
        DeleteItem16,
        MultiCopyPaste16,
        RecordScreen,
        RecordingPause,
        LockClosed16,
        Next16,
        Refresh,
        InsertSequence,
        Add,
        HTMLCaptioningSettings16,
        Finish,
        GoUp,
        GoDown,
        AddLearningResource,
        Add_16,
        Addin,
        Ai16,
        AiCaptionFailed,
        AiCaptions,
        AiGeneratedSmall,
        AiIcon,
        AiImage,
        AiOrb_24,
        AiSpeech,
        ArrowRight16,
        AssetLibrary16,
        Audio16,
        AudioLarge,
        AudioPauseLarge,
        Background16,
        Base20,
        Base25,
        Base29,
        Base31,
        Base332,
        Base490,
        Base778,
        BigAddMath,
        CdDevice_16xLG,
        ChangeIndex,
        ChangeLearningResource,
        ChangeType16,
        Check,
        ClearAll16,
        ColorNone,
        CommandAddMovieFromFile,
        CommandAnchorActiveTextMenuItem,
        CommandAnchorTextMenuItem,
        CommandDeleteTextMenuItem,
        CommandMoveDownTextMenuItem,
        CommandMoveUpTextMenuItem,
        Crop,
        Cursor32,
        DataSpeaker_SpeakerOnly_24,
        DataUnSpeaker_SpeakerOnly_24,
        Delete24,
        Delete2_Alt2_16,
        Delete32,
        DeleteSmallPng,
        DialStyles32,
        DrawBorder16,
        Edit24,
        EditCaptions,
        EditSoundFile,
        Empty,
        Eraser,
        Export_16xLG,
        EyeSlash,
        Fill16,
        FillNone,
        Film,
        FilmXGreenBackground,
        Finish16,
        FormatBold16,
        FormatControlSizePng,
        FormatItalic16,
        FormatUnderline16,
        FreeForm_16,
        Globe,
        GreyInfo16,
        Help32,
        HotSpotInteractionInsert,
        HotspotOval16px,
        HotspotRectangle16px,
        Icon16,
        Icon56,
        IconColor16,
        IconStockImage16,
        Icon_About,
        Image16x16,
        Import,
        InteractiveObjects32,
        Label16,
        Label16x16,
        Library_16xLG,
        Library_24,
        Marker32,
        MarkerFreeFormHotspotXSmall,
        MarkerSkins32,
        Media,
        MediaLibraryOperation,
        MovieLibrary,
        Movie_Audio,
        Movie_Video,
        MultiLanguage32x32,
        Needle32,
        NewFile_16,
        NewFolder,
        NovaShieldAnimatedBlue,
        OpenFile16,
        OpenLibrary16,
        Option24New,
        Output,
        Oval_16,
        PaintBucketLabel16,
        ParagraphNumberingRtl,
        PictureAndScreenshotRibbon,
        PictureInsert,
        PictureMovie,
        Player,
        PowerPoint,
        QuestionMarkMedium16,
        Quizmaker,
        Rectangle_16,
        RegenerateAvatar,
        Rename,
        ResetToOriginXandY,
        Resources32,
        Result,
        RibbonAiWriter16x16,
        RibbonChunkAiGroup16x16,
        SaveAs16x16,
        SaveAsN16,
        SaveCaptionTranslation,
        SaveToCloud16x16One,
        SceneWithSimType_QuizScene_24,
        Scene_24,
        ScrollingPanelInsert,
        Settings32,
        ShapeBulletsInList,
        ShapeBulletsOrNumberingInListRtl,
        ShufflePng,
        SlideLayoutChangePng,
        SliderThumb32,
        SmallEditMath,
        SmallQB,
        SolidLine,
        SoundEditor,
        SpacePolygon,
        StockImagePowerPointExportDirectory32X32,
        StopBold,
        Storyline,
        SubSlideInsert,
        Submit16x16,
        TableBorderColor,
        TextHorizontalScrollHotTrackGn,
        ThreeDObject,
        Toolbar24_Delete24New,
        Trophy16x16,
        Unknown,
        UnsetBookmark16,
        Update16,
        UserResearch,
        VariablesMedium32,
        VideoAdd32,
        VideoScreen32Png,
        WebAccessibilityAltTextEmpty,
        ZaldarenColor16,
        ZaldarenEngage,
        _16x16_Arrange,
        _16x16_Delete,
        _16x16_Design,
        _16x16_Edit,
        _16x16_Replace,
        _16x16_ShapeTooltip,
        _16x16_Triggers,
        iLightningSmall16,
        iTimerAll16,
        iTimerRun16,
        iWebAudioCheckboxLarge32,
        Tts,
        [Resource("Bookmark.png")]
        Bookmark,
        [Resource("Storyboard_BrokenLink.png")]
        Storyboard_BrokenLink,
        Config16
    }
}
