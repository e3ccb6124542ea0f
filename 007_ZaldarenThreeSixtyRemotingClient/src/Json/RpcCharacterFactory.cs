using System;
using System.Collections.Generic;

using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
	/// <summary>
	/// Single object behind the character library, configuration factory, map and localizer, all
	/// sharing one helper and one cache; the renderers and the illustrated and photographic
	/// factories are the client's own proxies of those services.
	/// </summary>
	internal sealed class RpcCharacterFactory : ICharacterFactory, IPackageFactory<ICharacterMeta>, ICharacterLibrary, IContentLibraryPackageLibrary<ICharacterMeta>, IPackageLibrary<ICharacterMeta>, ICharacterConfigurationFactory, ICharacterMap, ILocalizer
	{
		private List<RpcCharacterMeta> cachedMetas;
		private readonly JoinableTaskFactory jtf;
		private readonly IRpcCharacterFactoryHelper helper;
		private readonly RpcRenderer renderer;

		public RpcCharacterFactory(RpcClient client, JoinableTaskFactory jtf, RpcRenderer renderer, IIllustratedCharacterFactory illustratedCharacterFactory, IPhotographicCharacterFactory photographicCharacterFactory)
		{
			this.jtf = jtf;
			this.renderer = renderer;
			this.helper = client.GetRpcImplementation<IRpcCharacterFactoryHelper>();
			IllustratedCharacterFactory = illustratedCharacterFactory;
			PhotographicCharacterFactory = photographicCharacterFactory;

			helper.TypedDownloadCreated += (sender, args) => this.TypedDownloadCreated?.Invoke(this, EventArgs.Create(args.Download));
			helper.TypedDownloadProgressed += (sender, args) => this.TypedDownloadProgressed?.Invoke(this, EventArgs.Create(args.Download, args.Progress));
			helper.TypedDownloadCompleted += (sender, args) => this.TypedDownloadCompleted?.Invoke(this, EventArgs.Create(args.Download, args.Status));
			helper.Removed += (sender, args) =>
			{
				this.cachedMetas = null;
				this.Removed?.Invoke(this, args);
			};
			helper.Unpublished += (sender, args) =>
			{
				this.cachedMetas = null;
				this.Unpublished?.Invoke(this, args);
			};
		}

		/// <summary>
		/// Only the typed download events are relayed; handlers of the string-keyed ones are dropped.
		/// </summary>
		public event EventHandler<EventArgs<string>> DownloadCreated { add { } remove { } }

		public event EventHandler<EventArgs<string, int>> DownloadProgressed { add { } remove { } }

		public event EventHandler<EventArgs<string, DownloadResultStatus>> DownloadCompleted { add { } remove { } }

		public event EventHandler<EventArgs<Download>> TypedDownloadCreated;
		public event EventHandler<EventArgs<Download, int>> TypedDownloadProgressed;
		public event EventHandler<EventArgs<Download, DownloadResultStatus>> TypedDownloadCompleted;
		public event EventHandler<EventArgs<string>> Removed;
		public event EventHandler<EventArgs<string>> Unpublished;

		public IIllustratedCharacterFactory IllustratedCharacterFactory { get; }

		public IPhotographicCharacterFactory PhotographicCharacterFactory { get; }

		public ICharacterMetaRenderer CharacterMetaRenderer => renderer;

		public IIllustratedCharacterRenderer IllustratedCharacterRenderer => renderer;

		public IPhotographicCharacterRenderer PhotographicCharacterRenderer => renderer;

		public ICharacterConfigurationFactory CharacterConfigurationFactory => this;

		public ICharacterMap CharacterMap => this;

		public ILocalizer Localizer => this;

		public bool IsValid => this.jtf.Run(() => this.helper.GetIsValidAsync());

		public IEnumerable<ICharacterMeta> Metas => this.cachedMetas ??= this.jtf.Run(() => this.helper.GetMetasAsync());

		public IEnumerable<IFilter> Filters => this.jtf.Run(() => this.helper.GetFiltersAsync());

		public IEnumerable<IFilter> PoseFilters => this.jtf.Run(() => this.helper.GetPoseFiltersAsync());

		public bool HasLocalization(string name) => this.jtf.Run(() => this.helper.HasLocalizationAsync(name));

		public string GetLocalization(string name) => this.jtf.Run(() => this.helper.GetLocalizationAsync(name));

		public bool IsPublished(string packageId) => this.jtf.Run(() => this.helper.IsPublishedAsync(packageId));

		public bool IsDownloaded(string packageId) => this.jtf.Run(() => this.helper.IsDownloadedAsync(packageId));

		public bool IsDownloading(string packageId) => this.jtf.Run(() => this.helper.IsDownloadingAsync(packageId));

		public Download GetDownload(string packageId) => this.jtf.Run(() => this.helper.GetDownloadAsync(packageId));

		public void CreateDownload(string packageId) => this.jtf.Run(() => this.helper.CreateDownloadAsync(packageId));

		public void CancelDownload(string packageId) => this.jtf.Run(() => this.helper.CancelDownloadAsync(packageId));

		public bool CanRemove(string packageId) => this.jtf.Run(() => this.helper.CanRemoveAsync(packageId));

		public void Remove(string packageId) => this.jtf.Run(() => this.helper.RemoveAsync(packageId));

		public void NotifyInUse(string packageId) => this.jtf.Run(() => this.helper.NotifyInUseAsync(packageId));

		bool IContentLibraryPackageLibrary<ICharacterMeta>.IsValid(string packageId) => this.jtf.Run(() => this.helper.IsValidAsync(packageId));

		public string Map(string characterId) => this.jtf.Run(() => this.helper.MapAsync(characterId));

		public IIllustratedCharacterConfiguration CreateIllustrated(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective) =>
			this.jtf.Run(() => this.helper.CreateIllustratedAsync(characterId, expression, pose, perspective));

		public IPhotographicCharacterConfiguration CreatePhotographic(string characterId, string poseId) =>
			this.jtf.Run(() => this.helper.CreatePhotographicAsync(characterId, poseId));

		IPackageLibrary<ICharacterMeta> IPackageFactory<ICharacterMeta>.Library => this;

		ICharacterLibrary ICharacterFactory.Library => this;
	}
}
