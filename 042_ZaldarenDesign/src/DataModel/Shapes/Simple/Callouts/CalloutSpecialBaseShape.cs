/*
 * Extends the callout base with text-shadow and appearance defaults for the special callouts. The
 * default text shadow is recomputed from the current quick style whenever one is set, and the
 * result is cached on the model. The model also receives the value read from legacy serialized
 * data. New default appearances start with the colored-fill accent 1 quick style, and copying from
 * another callout carries over the renderer's vertex.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {
    [Serializable]
    public abstract class CalloutSpecialBaseShape<TModel> : CalloutBaseShape<TModel>, ICalloutSpecialBaseShape where TModel : CalloutSpecialBaseShapeModel, new() {

        protected CalloutSpecialBaseShape(TModel model) : base(model) { }

        protected CalloutSpecialBaseShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override bool DefaultTextShadowCore {
            get {
                var shapeAppearance = Appearance.QuickStyle;
                if (shapeAppearance is not null) {
                    // The cached value is refreshed on each read. With no quick style, the model's
                    // stored value is returned, such as one read by LegacySetObjectData.
                    Model.DefaultTextShadow = ShowTextShadow(shapeAppearance);
                }
                return Model.DefaultTextShadow;
            }
        }

        private static bool ShowTextShadow(IQuickStyle quickStyle) {
            var quickGuid = quickStyle.Guid;
            // This returns false for the nine colored-outline and nine subtle-effect callout
            // styles listed and true for any other. The default CalloutColoredFillAccent1 style is
            // not in the list, so it shows a shadow.
            return !(quickGuid == QuickStyles.CalloutColoredOutlineDark1 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineLight1 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineAccent1 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineAccent2 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineAccent3 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineAccent4 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineAccent5 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineAccent6 ||
                     quickGuid == QuickStyles.CalloutColoredOutlineCustom1 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectDark1 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectLight1 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectAccent1 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectAccent2 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectAccent3 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectAccent4 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectAccent5 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectAccent6 ||
                     quickGuid == QuickStyles.CalloutSubtleEffectCustom1);
        }

        public override void CopyFrom(IShape source) {
            base.CopyFrom(source);
            // Both renderers are cast with as and then used without a null check, so each must
            // implement ICalloutBaseShapeRenderer for this copy to work.
            if (source is ICalloutBaseShape typedSource) {
                (this.Renderer as ICalloutBaseShapeRenderer).Vertex = ((typedSource as IShape).Renderer as ICalloutBaseShapeRenderer).Vertex;
            }
        }

        public override IList<object> GetDefaultShapeAppearanceKeys() => new[] { "CalloutSpecial" };

        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key) {
            // The key is ignored, so every appearance key gets the same quick style.
            var result = AppearanceCreator.Create();
            var quickStyles = QuickStyles.Load();
            result.QuickStyle = quickStyles[QuickStyles.CalloutColoredFillAccent1];
            return result;
        }

        #region IShape Members

        void IShape.AddHistory(string actionName) => base.AddHistory(actionName);

        #endregion

        #region Serialization

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context) {
            base.LegacySetObjectData(info, context);
            // The current model value is passed as the fallback for data that has no
            // defaulttextshadow entry.
            Model.DefaultTextShadow = Serialization.TryGetBoolean(info, SerializationConstants.DefaultTextShadow, Model.DefaultTextShadow);
        }


        private static class SerializationConstants {
            /// <summary>
            /// This is the key of the text shadow entry in legacy serialization data.
            /// </summary>
            public const string DefaultTextShadow = "defaulttextshadow";
        }

        #endregion
    }
}
