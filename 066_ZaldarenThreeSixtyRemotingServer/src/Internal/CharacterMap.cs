/*
 * Maps a character id for remote callers by forwarding the string straight to the in-process
 * character map and returning its result unchanged.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class CharacterMap : MarshalByRefObject, ICharacterMap
    {
        private readonly ThreeSixty.Model.ICharacterMap characterMap;

        public CharacterMap(ThreeSixty.Model.ICharacterMap characterMap)
        {
            this.characterMap = characterMap;
        }

        public string Map(string characterId) => characterMap.Map(characterId);
    }
}
