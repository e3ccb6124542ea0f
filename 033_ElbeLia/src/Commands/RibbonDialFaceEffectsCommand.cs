/*
 * Effects drop-down for the face of a dial shape. Glow, reflection, shadow and soft-edge values
 * are read from and written to the dial-face properties of exFormatterContext, not the shape-wide
 * ones. GetAppearance hands the base class the dial face's appearance when the shape is a dial.
 * BeforePopup selects the dial face in the formatter context before the menu opens.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls.Dials;

namespace ElbeLia.Commands
{
    public class RibbonDialFaceEffectsCommand : RibbonShapeEffectsCommand
    {
        public override string Text
        {
            get { return Properties.Resources.FaceEffects; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.FaceEffectsToolTip; }
        }

        /// <summary>
        /// Each effect property below routes to its DialFace counterpart on exFormatterContext.
        /// </summary>
        public override GlowType GlowType
        {
            get { return exFormatterContext.DialFaceGlowType; }
            set { exFormatterContext.DialFaceGlowType = value; }
        }

        public override ReflectionType ReflectionType
        {
            get { return exFormatterContext.DialFaceReflectionType; }
            set { exFormatterContext.DialFaceReflectionType = value; }
        }

        public override ShadowPreset ShadowPreset
        {
            get { return exFormatterContext.DialFaceShadowPreset; }
            set { exFormatterContext.DialFaceShadowPreset = value; }
        }

        public override SoftEdgeType SoftEdgeType
        {
            get { return exFormatterContext.DialFaceSoftEdgeType; }
            set { exFormatterContext.DialFaceSoftEdgeType = value; }
        }

        protected RibbonDialFaceEffectsCommand()
        {
        }

        /// <summary>
        /// Dial shapes expose a separate face appearance; any other shape falls back to its own
        /// Appearance.
        /// </summary>
        public override IAppearance GetAppearance(IShape shape)
        {
            if (shape is IDialShape commandButton)
                return commandButton.FaceAppearance;

            return shape.Appearance;
        }

        /// <summary>
        /// Runs before the popup opens, so the effect galleries act on the dial face.
        /// </summary>
        protected override void BeforePopup(object sender, BeforePopupEventArgs e)
        {
            exFormatterContext.SelectDialFace();
        }
    }
}
