/*
 * Describes how a download, install or uninstall of a product ended: succeeded, canceled or
 * failed, with an optional exception. Instances come only from the static factories, which come in
 * two families: one built from product metadata, whose version is taken from that metadata, and
 * one built from a product and an explicit version. Name, family and channel prefer the live
 * product and fall back to the metadata. RetryAsync reruns the recorded operation on the product.
 */
namespace Zaldaren.ThreeSixty.Common.Deployment
{
	using System;
	using Zaldaren.Model;
	using Zaldaren.ThreeSixty.Model;
	using JetBrains.Annotations;

	public sealed class ProductOperationResult
	{
		[CanBeNull]
		public IInstallableProduct Product { get; set; }

		[CanBeNull]
		public ProductFamily Family
		{
			// Uses the product's family when a product is present, otherwise the metadata's; the
			// same product-first rule applies to Channel and Name below.
			get { return this.Product?.Family ?? this.Meta.ProductFamily; }
		}

		[CanBeNull]
		public ProductChannel Channel
		{
			get { return this.Product?.Channel ?? this.Meta.ProductChannel; }
		}

		[CanBeNull]
		public string Name
		{
			get { return this.Product?.Name ?? this.Meta.Name; }
		}

		/// <summary>
		/// Set only by the metadata-based constructor; results made from a product and version
		/// leave it null.
		/// </summary>
		[CanBeNull]
		private IProductMeta Meta { get; }

		[CanBeNull]
		public Version Version { get; }

		public ProductOperation Operation { get; }

		public bool Canceled { get; }

		public bool IsFailure { get; }

		[CanBeNull]
		public Exception Exception { get; }

		/// <summary>
		/// Enforces two rules shared by both constructors: a result cannot be both canceled and
		/// failed, and an exception may only accompany a failure. Success is the case where both
		/// flags are false.
		/// </summary>
		private ProductOperationResult([CanBeNull] IInstallableProduct product, [CanBeNull] Version version, ProductOperation operation, bool canceled, bool isFailure, [CanBeNull] Exception exception)
		{
			if (canceled && isFailure)
			{
				throw new ArgumentException(nameof(isFailure));
			}

			if (!isFailure && exception != null)
			{
				throw new ArgumentException(nameof(isFailure));
			}

			this.Product = product;
			this.Version = version;
			this.Operation = operation;
			this.Canceled = canceled;
			this.IsFailure = isFailure;
			this.Exception = exception;
		}

		private ProductOperationResult([NotNull] IProductMeta meta, [CanBeNull] IInstallableProduct product, ProductOperation operation, bool canceled, bool isFailure, [CanBeNull] Exception exception)
		{
			if (canceled && isFailure)
			{
				throw new ArgumentException(nameof(isFailure));
			}

			if (!isFailure && exception != null)
			{
				throw new ArgumentException(nameof(isFailure));
			}

			this.Meta = meta;
			this.Product = product;
			// The version is read from the metadata rather than passed in, so metadata-based
			// results always report the metadata's version.
			this.Version = meta.Version;
			this.Operation = operation;
			this.Canceled = canceled;
			this.IsFailure = isFailure;
			this.Exception = exception;
		}

		public override string ToString()
		{
			return $"{nameof(ProductOperationResult)} {this.Product} {this.Version} {this.Operation} {this.Canceled} {this.IsFailure} {this.Exception}";
		}

		/// <summary>
		/// Download factories accept a null product, while the install and uninstall factories in
		/// both families mark the product as required.
		/// </summary>
		public static ProductOperationResult DownloadCanceled([NotNull] IProductMeta meta, [CanBeNull] IInstallableProduct product)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Download, true, false, null);
		}

		public static ProductOperationResult DownloadFailed([NotNull] IProductMeta meta, [CanBeNull] IInstallableProduct product)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Download, false, true, null);
		}

		public static ProductOperationResult InstallSucceeded([NotNull] IProductMeta meta, [NotNull] IInstallableProduct product)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Install, false, false, null);
		}

		public static ProductOperationResult UninstallSucceeded([NotNull] IProductMeta meta, [NotNull] IInstallableProduct product)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Uninstall, false, false, null);
		}

		public static ProductOperationResult InstallCanceled([NotNull] IProductMeta meta, [NotNull] IInstallableProduct product)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Install, true, false, null);
		}

		public static ProductOperationResult UninstallCanceled([NotNull] IProductMeta meta, [NotNull] IInstallableProduct product)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Uninstall, true, false, null);
		}

		/// <summary>
		/// Failure factories are the only ones that pass an exception through, and it may still be
		/// null.
		/// </summary>
		public static ProductOperationResult InstallFailed([NotNull] IProductMeta meta, [NotNull] IInstallableProduct product, [CanBeNull] Exception exception)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Install, false, true, exception);
		}

		public static ProductOperationResult UninstallFailed([NotNull] IProductMeta meta, [NotNull] IInstallableProduct product, [CanBeNull] Exception exception)
		{
			return new ProductOperationResult(meta, product, ProductOperation.Uninstall, false, true, exception);
		}

		/// <summary>
		/// Same set of outcomes as the metadata-based factories above, but the version is supplied
		/// by the caller and no metadata is kept.
		/// </summary>
		public static ProductOperationResult DownloadCanceled([CanBeNull] IInstallableProduct product, [CanBeNull] Version version)
		{
			return new ProductOperationResult(product, version, ProductOperation.Download, true, false, null);
		}

		public static ProductOperationResult DownloadFailed([CanBeNull] IInstallableProduct product, [CanBeNull] Version version)
		{
			return new ProductOperationResult(product, version, ProductOperation.Download, false, true, null);
		}

		public static ProductOperationResult InstallSucceeded([NotNull] IInstallableProduct product, [NotNull] Version version)
		{
			return new ProductOperationResult(product, version, ProductOperation.Install, false, false, null);
		}

		public static ProductOperationResult UninstallSucceeded([NotNull] IInstallableProduct product, [NotNull] Version version)
		{
			return new ProductOperationResult(product, version, ProductOperation.Uninstall, false, false, null);
		}

		public static ProductOperationResult InstallCanceled([NotNull] IInstallableProduct product, [NotNull] Version version)
		{
			return new ProductOperationResult(product, version, ProductOperation.Install, true, false, null);
		}

		public static ProductOperationResult UninstallCanceled([NotNull] IInstallableProduct product, [NotNull] Version version)
		{
			return new ProductOperationResult(product, version, ProductOperation.Uninstall, true, false, null);
		}

		public static ProductOperationResult InstallFailed([NotNull] IInstallableProduct product, [NotNull] Version version, [CanBeNull] Exception exception)
		{
			return new ProductOperationResult(product, version, ProductOperation.Install, false, true, exception);
		}

		public static ProductOperationResult UninstallFailed([NotNull] IInstallableProduct product, [NotNull] Version version, [CanBeNull] Exception exception)
		{
			return new ProductOperationResult(product, version, ProductOperation.Uninstall, false, true, exception);
		}

		/// <summary>
		/// Download and install results both retry through InstallAsync with the recorded version,
		/// so a failed download is retried as an install; uninstall results call UninstallAsync,
		/// and any other operation value returns an already completed task.
		/// </summary>
		[NotNull]
		public System.Threading.Tasks.Task RetryAsync()
		{
			switch (this.Operation)
			{
				case ProductOperation.Download:
				case ProductOperation.Install:
				{
					return this.Product.InstallAsync(this.Version);
				}

				case ProductOperation.Uninstall:
				{
					return this.Product.UninstallAsync();
				}

				default:
				{
					return System.Threading.Tasks.Task.FromResult(0);
				}
			}
		}
	}
}
