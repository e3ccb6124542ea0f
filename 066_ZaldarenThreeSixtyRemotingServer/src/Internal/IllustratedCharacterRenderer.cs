/*
 * Adapts the model character renderer to the remoting interface, whose methods return byte arrays.
 * Each method wraps the matching model render call in a lambda and hands it to Convert.ToBytes,
 * which produces the bytes returned to the caller.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using IIllustratedCharacterRenderer = Zaldaren.ThreeSixty.Remoting.Model.IIllustratedCharacterRenderer;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class IllustratedCharacterRenderer : MarshalByRefObject, IIllustratedCharacterRenderer
    {
        /// <summary>
        /// The field is typed as the model renderer, while the class implements the remoting
        /// interface of the same name through the using alias.
        /// </summary>
        private readonly ThreeSixty.Model.IIllustratedCharacterRenderer illustratedCharacterRenderer;

        public IllustratedCharacterRenderer(ThreeSixty.Model.IIllustratedCharacterRenderer illustratedCharacterRenderer)
        {
            this.illustratedCharacterRenderer = illustratedCharacterRenderer;
        } 

        public byte[] RenderHeadMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective)
        {
            // Convert here resolves to a project helper rather than System.Convert, which has no
            // ToBytes. The lambda defers the render so that it runs inside that helper.
            return Convert.ToBytes(() => illustratedCharacterRenderer.RenderHeadMetafile(characterId, expression, perspective));
        }

        public byte[] RenderMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType)
        {
            return Convert.ToBytes(() => illustratedCharacterRenderer.RenderMetafile(characterId, expression, pose, perspective, cropType));
        }

        public byte[] RenderHeadBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective, int maxDimension)
        {
            // maxDimension is passed through unchanged, with no range check at this level.
            return Convert.ToBytes(() => illustratedCharacterRenderer.RenderHeadBitmap(characterId, expression, perspective, maxDimension));
        }

        public byte[] RenderBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension)
        {
            return Convert.ToBytes(() => illustratedCharacterRenderer.RenderBitmap(characterId, expression, pose, perspective, cropType, maxDimension));
        }
    }
}
