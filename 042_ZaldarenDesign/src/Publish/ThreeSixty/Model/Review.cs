/*
 * Turns local review files and metadata into calls on a review publishing service and a
 * translation service, and wraps each outcome in a Result. The four package and review methods
 * first upload the package and then the thumbnail through the publisher. They parse each upload
 * reply into a ReviewPackage, serialize a request object with the serializer built in the
 * constructor, and send it. Exceptions are logged and returned as a Failure rather than thrown.
 * Stack queries are delegated to a ReviewStacks instance, and change-request calls go through the
 * translation service.
 */
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Threading;

namespace Zaldaren.Design.Publish.ThreeSixty.Model;

internal class Review : IReview
{
	private readonly IReviewItemPublisher reviewPublisher;
	private readonly ISerializer serializer;
	private readonly ReviewStacks reviewStacks;
	private readonly IReviewTranslations reviewTranslations;
	private readonly IProductInformationBase productInformation;
	private readonly ILogger logger;

	public Review(IReviewItemPublisher reviewPublisher, IReviewTranslations reviewTranslations, ReviewStacks reviewStacks,
		IProductInformationBase productInformation, ILogger logger)
	{
		this.reviewPublisher = reviewPublisher;
		this.reviewTranslations = reviewTranslations;
		// The serializer is created here rather than injected, so every request body and reply
		// handled by this class uses the same casing convention. ReviewStacks builds a camel-case
		// serializer of its own for stack traffic.
		serializer = new RubyCaseJsonConvertSerializer();
		this.reviewStacks = reviewStacks;
		this.productInformation = productInformation;
		this.logger = logger;
	}

	public async Task<Result<ReviewResponseArgs[]>> CreateSinglePackageAsync(string packagePath, string thumbnailPath, Guid stackId, SourceLanguageInfo sourceInfo,
		IEnumerable<VariantInfo> variantInfos, IProgress<int> progress, CancellationToken cancellationToken)
	{
		// Every exception is caught below and returned as a Failure, including those from either
		// upload, deserialization, serialization, the final call and cancellation. Callers must
		// therefore inspect the Result rather than catch.
		try
		{
			// The two uploads run one after the other, and both receive the same progress object
			// and token. A cancelled token therefore ends the operation before the request body is
			// built.
			var packageResponse = await reviewPublisher.CreatePackageAsync(packagePath, progress, cancellationToken).ConfigureAwait(false);
			var thumbnailResponse = await reviewPublisher.CreatePackageAsync(thumbnailPath, progress, cancellationToken).ConfigureAwait(false);

			// Variants is materialized with ToList so the serialized body holds a fixed list even
			// when variantInfos is a lazy query.
			var args = new CreateReviewSinglePackageArgs
			{
				Package = serializer.Deserialize<ReviewPackage>(packageResponse),
				Thumbnail = serializer.Deserialize<ReviewPackage>(thumbnailResponse),
				StackId = stackId,
				SourceLanguage = sourceInfo,
				Variants = variantInfos.ToList()
			};

			var json = serializer.Serialize(args);

			// The reply is read as an array, whereas CreateAsync and UpdateAsync expect a single
			// object.
			var response = await reviewPublisher.CreateSinglePackageAsync(json, cancellationToken).ConfigureAwait(false);
			return Result<ReviewResponseArgs[]>.Success(serializer.Deserialize<ReviewResponseArgs[]>(response));
		}
		catch (Exception ex)
		{
			logger.Error(ex, "CreateSinglePackageAsync failed to CREATE for stack {StackId}", stackId);
			return Result<ReviewResponseArgs[]>.Failure(ex);
		}
	}

	public async Task<Result<ReviewResponseArgs[]>> UpdateSinglePackageAsync(string reviewId, Guid stackId, string packagePath, string thumbnailPath,
		SourceLanguageInfo sourceInfo, IEnumerable<VariantInfo> variantInfos, IProgress<int> progress, CancellationToken cancellationToken)
	{
		try
		{
			var packageResponse = await reviewPublisher.CreatePackageAsync(packagePath, progress, cancellationToken).ConfigureAwait(false);
			var thumbnailResponse = await reviewPublisher.CreatePackageAsync(thumbnailPath, progress, cancellationToken).ConfigureAwait(false);

			var args = new CreateReviewSinglePackageArgs
			{
				Package = serializer.Deserialize<ReviewPackage>(packageResponse),
				Thumbnail = serializer.Deserialize<ReviewPackage>(thumbnailResponse),
				StackId = stackId,
				SourceLanguage = sourceInfo,
				Variants = variantInfos.ToList()
			};

			var json = serializer.Serialize(args);

			// The body is identical to the one built by CreateSinglePackageAsync. Only this call
			// differs: it passes reviewId so the publisher targets an existing review.
			var response = await reviewPublisher.UpdateSinglePackageAsync(reviewId, json, cancellationToken).ConfigureAwait(false);
			return Result<ReviewResponseArgs[]>.Success(serializer.Deserialize<ReviewResponseArgs[]>(response));
		}
		catch (Exception ex)
		{
			logger.Error(ex, "UpdateSinglePackageAsync failed to UPDATE for Review project {ReviewProjectId} in stack {StackId}", reviewId, stackId);
			return Result<ReviewResponseArgs[]>.Failure(ex);
		}
	}

	public async Task<Result<ReviewResponseArgs>> CreateAsync(string title, string reviewId, string reviewZipPath, string thumbnailPath, IProgress<int> progress,
		CancellationToken cancellationToken)
	{
		try
		{
			var packageResponse = await reviewPublisher.CreatePackageAsync(reviewZipPath, progress, cancellationToken).ConfigureAwait(false);
			var thumbnailResponse = await reviewPublisher.CreatePackageAsync(thumbnailPath, progress, cancellationToken).ConfigureAwait(false);

			var args = new CreateReviewArgs
			{
				ProjectId = reviewId,
				Package = serializer.Deserialize<ReviewPackage>(packageResponse),
				Thumbnail = serializer.Deserialize<ReviewPackage>(thumbnailResponse),
				Title = title
			};
			var json = serializer.Serialize(args);

			// Unlike the single-package methods, the final create and update calls receive no
			// cancellationToken. Once both uploads finish, the token no longer affects the
			// request.
			var response = await reviewPublisher.CreateAsync(json).ConfigureAwait(false);
			return Result<ReviewResponseArgs>.Success(serializer.Deserialize<ReviewResponseArgs>(response));
		}
		catch (Exception ex)
		{
			logger.Error(ex, "CreateAsync failed to CREATE for Review project {ReviewProjectId}", reviewId);
			return Result<ReviewResponseArgs>.Failure(ex);
		}
	}

	public async Task<Result<ReviewResponseArgs>> UpdateAsync(string title, string reviewId, string reviewZipPath, string thumbnailPath, IProgress<int> progress,
		CancellationToken cancellationToken)
	{
		try
		{
			var packageResponse = await reviewPublisher.CreatePackageAsync(reviewZipPath, progress, cancellationToken).ConfigureAwait(false);
			var thumbnailResponse = await reviewPublisher.CreatePackageAsync(thumbnailPath, progress, cancellationToken).ConfigureAwait(false);

			// UpdateReviewArgs carries no project id; the review is identified only by reviewId,
			// which is passed next to the body in UpdateAsync.
			var args = new UpdateReviewArgs
			{
				Package = serializer.Deserialize<ReviewPackage>(packageResponse),
				Thumbnail = serializer.Deserialize<ReviewPackage>(thumbnailResponse),
				Title = title
			};
			var json = serializer.Serialize(args);

			var response = await reviewPublisher.UpdateAsync(reviewId, json).ConfigureAwait(false);
			return Result<ReviewResponseArgs>.Success(serializer.Deserialize<ReviewResponseArgs>(response));
		}
		catch (Exception ex)
		{
			logger.Error(ex, "UpdateAsync failed to UPDATE for Review project {ReviewProjectId}", reviewId);
			return Result<ReviewResponseArgs>.Failure(ex);
		}
	}

	/// <summary>
	/// Plain delegation; ReviewStacks does its own error handling and logging for stack calls.
	/// </summary>
	public Task<Result<ReviewStackResponseArgs>> CreateStackAsync(string sourceCulture, string sourceProjectId, string title)
	{
		return reviewStacks.CreateStackAsync(sourceCulture, sourceProjectId, title);
	}

	public Task<Result<ReviewStackItemResponseArgs[]>> GetStacksAsync(string sourceProjectId, IDictionary<string, DateTime> lastAppliedChangeRequests,
		CancellationToken cancellationToken)
	{
		return reviewStacks.GetStacksAsync(sourceProjectId, lastAppliedChangeRequests, cancellationToken);
	}

	/// <summary>
	/// This method has no try/catch, unlike the others. Because it is not async, an exception from
	/// Serialize is thrown directly to the caller, and a failed publisher task is left for the
	/// caller to observe.
	/// </summary>
	public Task EnqueueBackupAsync(string tempFile, string projectMetadataTitle, ReviewResponseArgs reviewResponse, string projectId, string slides)
	{
		var args = new BackupArgs
		{
			ProjectFile = tempFile,
			ProjectTitle = projectMetadataTitle,
			ReviewResponse = reviewResponse,
			ProjectId = projectId,
			Slides = slides
		};

		var json = serializer.Serialize(args);

		return reviewPublisher.EnqueueBackupAsync(json);
	}

	public async Task<Result<ChangeRequests>> GetChangeRequestsAsync(string sourceProjectId, string languageCode, DateTime after,
		bool sendProductVersion, CancellationToken cancellationToken)
	{
		try
		{
			// The product version is attached only when sendProductVersion is true; otherwise the
			// parameter gets null.
			var args = new GetChangeRequestParameters(sourceProjectId, languageCode, after,
				sendProductVersion ? productInformation.AssemblyVersion.ToString() : null);

			var response = await reviewTranslations.GetChangeRequestsJsonAsync(args, cancellationToken).ConfigureAwait(false);
			// The reply is parsed by ChangeRequestsDeserializer, not by the instance serializer.
			return Result<ChangeRequests>.Success(ChangeRequestsDeserializer.Deserialize(response));
		}
		catch (Exception ex)
		{
			logger.Error(ex, "GetChangeRequestsAsync failed to GET for source project {SourceProjectId}, language {LanguageCode}", sourceProjectId, languageCode);
			return Result<ChangeRequests>.Failure(ex);
		}
	}

	public async Task<List<(string Locale, int PendingChanges)>> LocalesWithPendingChangesAsync(string sourceProjectId,
		Dictionary<string, DateTime> lastApplied, CancellationToken cancellationToken)
	{
		// A failed query, including access denial, yields an empty list, the same as a project
		// with nothing pending. Through ReviewStacks, a successful query also dispatches a
		// GetStacksSuccess message.
		var response = await reviewStacks.GetStacksAsync(sourceProjectId, lastApplied, cancellationToken).ConfigureAwait(false);
		if (!response.HasError)
		{
			return MapResponseToLocalesWithPendingChanges(response.Ok);
		}

		return new List<(string Locale, int PendingChanges)>();
	}

	/// <summary>
	/// Flattens every variant of every stack into (locale, count) pairs and keeps only positive
	/// counts. For example, variants fr with 2, de with 0 and es with 5 give [(fr, 2), (es, 5)]. A
	/// locale present in several stacks appears once per stack.
	/// </summary>
	public List<(string Locale, int PendingChanges)> MapResponseToLocalesWithPendingChanges(ReviewStackItemResponseArgs[] stacks)
	{
		return stacks
			.SelectMany(item => item.Variants)
			.Select(variant => (variant.TargetLocale, variant.PendingChangesCount))
			.Where(pair => pair.PendingChangesCount > 0)
			.ToList();
	}

	public Task ReportChangeRequestsApplied(string sourceProjectId, IEnumerable<string> acceptedChanges, CancellationToken cancellationToken)
	{
		// The product version is always sent here, unlike in GetChangeRequestsAsync. The task is
		// not wrapped in a Result, so failures reach the caller.
		var args = new PostChangeRequestParameters(sourceProjectId, acceptedChanges, productInformation.AssemblyVersion.ToString());
		return reviewTranslations.PostChangeRequestsJsonAsync(args, cancellationToken);
	}
}
