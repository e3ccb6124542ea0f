/*
 * Exposes photographic character data from a remote process as synchronous calls. Each member
 * forwards its arguments to an RPC helper proxy, which the constructor fetches once, and blocks on
 * the reply through the shared JoinableTaskFactory. The class is also its own pose map, so pose
 * lookups use the same proxy. No state is kept besides the two fields, so every call is a new
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	internal sealed class RpcPhotographicCharacterFactory : IPhotographicCharacterFactory, IPhotographicCharacterPoseMap
	{
		private readonly JoinableTaskFactory jtf;
		private readonly IRpcPhotographicCharacterFactoryHelper helper;

		public RpcPhotographicCharacterFactory(JoinableTaskFactory jtf, RpcClient client)
		{
			this.jtf = jtf;
			this.helper = client.GetRpcImplementation<IRpcPhotographicCharacterFactoryHelper>();
		}

		/// <summary>
		/// Queried remotely on each read and never cached, so the value can differ between reads.
		/// </summary>
		public bool IsValid => this.jtf.Run(() => this.helper.GetIsValidAsync());

		public IPhotographicCharacterPoseMap PoseMap
		{
			get { return this; }
		}

		public string GetDefaultPose(string characterId)
		{
			return this.jtf.Run(() => this.helper.GetDefaultPoseAsync(characterId));
		}

		public IEnumerable<string> GetPoses(string characterId)
		{
			return this.jtf.Run(() => this.helper.GetPosesAsync(characterId));
		}
		
		public string GetName(string characterId)
		{
			return this.jtf.Run(() => this.helper.GetNameAsync(characterId));
		}

		public string GetName(CropType cropType)
		{
			return this.jtf.Run(() => this.helper.GetNameAsync(cropType));
		}

		public IEnumerable<Tuple<string, string>> GetFilters(string characterId, string poseId)
		{
			return this.jtf.Run(() => this.helper.GetFiltersAsync(characterId, poseId));
		}

		/// <summary>
		/// A null from the helper is returned unchanged, so callers must handle a pose with no crop
		/// type.
		/// </summary>
		public CropType? GetLegacyCropType(string poseId)
		{
			return this.jtf.Run(() => this.helper.GetLegacyCropTypeAsync(poseId));
		}

		public RectangleF GetCropRectangle(string characterId, string poseId, CropType cropType)
		{
			return this.jtf.Run(() => this.helper.GetCropRectangleAsync(characterId, poseId, cropType));
		}

		public string Map(string characterId, string poseId)
		{
			return this.jtf.Run(() => this.helper.MapAsync(characterId, poseId));
		}
	}
}
