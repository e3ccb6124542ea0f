/*
 * Resolves the start page address for the designer. When the network is available it uses a
 * versioned web URL from the in-product content service. Otherwise it unpacks an embedded archive
 * and points at a culture- and product-specific HTML file. BackupUri always takes the local path.
 * Subclasses supply the content id and the embedded bytes, and call NotifyUpdated to raise
 * Updated.
 */
using Zaldaren.Configuration;
using Zaldaren.Doubles.IO;
using Zaldaren.Doubles.Net.Http;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design
{
	internal abstract class StartPageContent : IStartPageContent, IDisposable
	{
		#region Fields

		private readonly INetworkInterface networkInterface;
		private readonly IHttpClient httpClient;
		private readonly IPath path;
		private readonly IUnzipOperation unzipOperation;
		private readonly IInProductContent inProductContent;
		private readonly ICultureSetting cultureSetting;
		private readonly IBuildConfiguration buildConfiguration;
		protected readonly IProductInformation productInformation;

		#endregion

		#region Events

		public event EventHandler? Updated;

		#endregion

		#region Properties

		protected internal abstract InProductContentId InProductContentId { get; }
		/// <summary>
		/// Network availability is checked on every read, so two reads can return different
		/// addresses.
		/// </summary>
		public Uri Uri => networkInterface.GetIsNetworkAvailable() ? GetWebUri() : GetLocalUri();
		public Uri BackupUri => GetLocalUri();

		protected abstract byte[] EmbeddedCopy { get; }

		#endregion

		#region Constructors

		protected StartPageContent(INetworkInterface networkInterface, IHttpClient httpClient, IPath path, IUnzipOperation unzipOperation, IInProductContent inProductContent, ICultureSetting cultureSetting, IBuildConfiguration buildConfiguration, IProductInformation productInformation)
		{
			this.networkInterface = networkInterface;
			this.httpClient = httpClient;
			this.path = path;
			this.unzipOperation = unzipOperation;
			this.inProductContent = inProductContent;
			this.cultureSetting = cultureSetting;
			this.buildConfiguration = buildConfiguration;
			this.productInformation = productInformation;
		}

		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
			((IDisposable)httpClient).Dispose();
		}

		#endregion

		#region Methods

		protected void NotifyUpdated()
		{
			Updated?.Invoke(this, EventArgs.Empty);
		}

		private Uri GetLocalUri()
		{
			// Each call unzips the embedded copy again through unzipOperation.
			using var stream = new NativeMemoryStream(EmbeddedCopy, true);
			var destinationDirectory = unzipOperation.Unzip(stream);

			// Only the trial start page adds a suffix to the file name.
			var trial = InProductContentId switch
			{
				InProductContentId.StartPageTrial => "-trial",
				_ => string.Empty
			};

			// For culture de-DE, product Studio and the trial id, this gives
			// i18n\de-DE\studio-trial.html under the unzip directory.
			var targetFilePath = path.Combine(destinationDirectory, "i18n\\" + cultureSetting.Culture.Name + "\\" + productInformation.Product.ToString().ToLowerInvariant() + trial + ".html");

			return new(targetFilePath);
		}

		private Uri GetWebUri()
		{
			var urlId = InProductContentId;
			// The staging feature switches the top-level domain from com to zone.
			var tld = Features.StagingStartPage.IsAvailable(false) ? "zone" : "com";
			var url = inProductContent.GetMinorVersionedUrl(urlId, tld);
			return new(url);
		}

		#endregion
	}
}
