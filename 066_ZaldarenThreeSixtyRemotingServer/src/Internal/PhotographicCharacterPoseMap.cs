/*
 * Wraps a pose map in a MarshalByRefObject and forwards Map to it unchanged, so remote callers
 * reach the inner map through a proxy.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class PhotographicCharacterPoseMap : MarshalByRefObject, IPhotographicCharacterPoseMap
    {
        private readonly IPhotographicCharacterPoseMap photographicCharacterPoseMap;

        public PhotographicCharacterPoseMap(IPhotographicCharacterPoseMap photographicCharacterPoseMap)
        {
            this.photographicCharacterPoseMap = photographicCharacterPoseMap;
        }

        public string Map(string characterId, string poseId)
        {
            return photographicCharacterPoseMap.Map(characterId, poseId);
        }
    }
}
