/*
 * Wraps a photographic character factory in a MarshalByRefObject, so remote callers get a proxy
 * and calls run in this process. Every member forwards to the wrapped factory with its arguments
 * unchanged. PoseMap is the only member whose result is wrapped again, in a new
 * PhotographicCharacterPoseMap on each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class PhotographicCharacterFactory : MarshalByRefObject, IPhotographicCharacterFactory
    {
        /// <summary>
        /// The factory that does the work; it is never replaced after construction.
        /// </summary>
        private readonly IPhotographicCharacterFactory photographicCharacterFactory;

        public bool IsValid => photographicCharacterFactory.IsValid;
        /// <summary>
        /// A new wrapper is built on every access, so two reads give different objects over the
        /// same map.
        /// </summary>
        public IPhotographicCharacterPoseMap PoseMap => new PhotographicCharacterPoseMap(photographicCharacterFactory.PoseMap);

        public PhotographicCharacterFactory(IPhotographicCharacterFactory photographicCharacterFactory)
        {
            this.photographicCharacterFactory = photographicCharacterFactory;
        }

        public string GetDefaultPose(string characterId)
        {
            return photographicCharacterFactory.GetDefaultPose(characterId);
        }
        public IEnumerable<string> GetPoses(string characterId)
        {
            return photographicCharacterFactory.GetPoses(characterId);
        }
        public string GetName(string characterId)
        {
            return photographicCharacterFactory.GetName(characterId);
        }
        public string GetName(CropType cropType)
        {
            return photographicCharacterFactory.GetName(cropType);
        }
        /// <summary>
        /// The filter tuples are returned as the inner factory gives them, without wrapping.
        /// </summary>
        public IEnumerable<Tuple<string, string>> GetFilters(string characterId, string poseId)
        {
            return photographicCharacterFactory.GetFilters(characterId, poseId);
        }
        public CropType? GetLegacyCropType(string poseId)
        {
            return photographicCharacterFactory.GetLegacyCropType(poseId);
        }
        /// <summary>
        /// RectangleF is a struct, so the caller receives the value itself rather than a proxy.
        /// </summary>
        public RectangleF GetCropRectangle(string characterId, string poseId, CropType cropType)
        {
            return photographicCharacterFactory.GetCropRectangle(characterId, poseId, cropType);
        }
    }
}
