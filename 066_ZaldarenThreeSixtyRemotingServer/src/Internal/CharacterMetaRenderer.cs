/*
 * Renders a character meta image for a crop type across the remoting boundary by handing the
 * in-process render call, as a delegate, to Convert.ToBytes, so the caller receives a byte array.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class CharacterMetaRenderer : MarshalByRefObject, Remoting.Model.ICharacterMetaRenderer
    {
        private readonly ThreeSixty.Model.ICharacterMetaRenderer characterMetaRenderer;

        public CharacterMetaRenderer(ThreeSixty.Model.ICharacterMetaRenderer characterMetaRenderer) => this.characterMetaRenderer = characterMetaRenderer;

        public byte[] Render(string characterId, CropType cropType) => Convert.ToBytes(() => characterMetaRenderer.Render(characterId, cropType));
    }
}
