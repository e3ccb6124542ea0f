/*
 * Adapts a photographic character renderer to the remoting renderer interface. Each render call is
 * passed as a deferred lambda to Convert.ToBytes, and the caller receives a byte array in place of
 * the renderer's own result type.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class PhotographicCharacterRenderer : MarshalByRefObject, Remoting.Model.IPhotographicCharacterRenderer
    {
        private readonly ThreeSixty.Model.IPhotographicCharacterRenderer photographicCharacterRenderer;

        public PhotographicCharacterRenderer(ThreeSixty.Model.IPhotographicCharacterRenderer photographicCharacterRenderer)
        {
            this.photographicCharacterRenderer = photographicCharacterRenderer;
        }

        public byte[] Render(string characterId, string poseId, CropType cropType)
        {
            // The lambda defers the render until Convert.ToBytes runs it, so the render happens
            // inside the conversion.
            return Convert.ToBytes(() => photographicCharacterRenderer.Render(characterId, poseId, cropType));
        }
        public byte[] RenderThumbnail(string characterId, string poseId, CropType cropType)
        {
            return Convert.ToBytes(() => photographicCharacterRenderer.RenderThumbnail(characterId, poseId, cropType));
        }
    }
}
