/*
 * Defines the exceptions for denied review items and a service that creates and queries review
 * stacks through the publisher, using a camel-case serializer. Each call catches exceptions and
 * returns a Result. When a dispatcher was supplied, a successful stack query also publishes a
 * GetStacksSuccess message. That message holds per-language data built from the first returned
 * stack only: pending count, URL and status, keyed by locale.
 */
using System.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Threading;

namespace Zaldaren.Design.Publish.ThreeSixty.Model;

/// <summary>
/// These exceptions carry no message or data, so callers tell denial cases apart by type alone.
/// </summary>
public class ReviewItemSoftDeletedException : Exception
{
	public ReviewItemSoftDeletedException()
	{
	}
}

public class ReviewItemAccessDeniedException : Exception
{
	public ReviewItemAccessDeniedException()
	{
	}
}

public class ReviewItemUnownedException : Exception
{
	public ReviewItemUnownedException()
	{
	}
}

public class ReviewItemUnknownException : Exception
{
	public ReviewItemUnknownException()
	{
	}
}

internal class ReviewStacks
{
	private readonly IReviewItemPublisher reviewPublisher;
	private readonly ISerializer serializer;
	/// <summary>
	/// Optional: when null, stack queries still succeed but no message is dispatched.
	/// </summary>
	private readonly IMessageDispatcher? messageDispatcher;
	private readonly IProductInformationBase productInformation;
	private readonly ILogger logger;

	public ReviewStacks(IReviewItemPublisher reviewPublisher, IMessageDispatcher? messageDispatcher, IProductInformationBase productInformation,
		ILogger logger)
	{
		this.reviewPublisher = reviewPublisher;
		this.messageDispatcher = messageDispatcher;
		this.productInformation = productInformation;
		this.logger = logger;
		serializer = new CamelCaseJsonConvertSerializer();
	}

	public async Task<Result<ReviewStackResponseArgs>> CreateStackAsync(string sourceCulture, string sourceProjectId, string title)
	{
		try
		{
			var args = new CreateStackArgs
			{
				SourceTranslationProjectId = sourceProjectId,
				SourceLocale = sourceCulture,
				Title = title
			};

			var json = serializer.Serialize(args);

			var response = await reviewPublisher.CreateStackAsync(json).ConfigureAwait(false);
			return Result<ReviewStackResponseArgs>.Success(serializer.Deserialize<ReviewStackResponseArgs>(response));
		}
		catch (Exception ex)
		{
			logger.Error(ex, "CreateStackAsync failed to CREATE for source project {SourceProjectId}, source culture {SourceCulture}", sourceProjectId, sourceCulture);
			return Result<ReviewStackResponseArgs>.Failure(ex);
		}
	}

	/// <summary>
	/// Builds per-locale (pending count, URL, status) entries for one stack. The source course is
	/// stored under the primary language name with a count of 0. When the denial reason is
	/// soft_deleted, URL and status become empty strings, but entries and counts remain. Variants
	/// with blank locales are skipped, and a variant with an already present locale overwrites that
	/// entry. Example: a source course plus variants fr with 3 and one blank locale give two
	/// entries, the primary language with 0 and fr with 3.
	/// </summary>
	private static Dictionary<string, (int PendingChangesCount, string Url, string Status)> GetLanguageDataFromReview(
		ReviewStackItemResponseArgs? successResponse)
	{
		var languageData =
			new Dictionary<string, (int PendingChangesCount, string Url, string Status)>();

		if (successResponse == null)
		{
			return languageData;
		}

		if (successResponse.SourceCourse != null)
		{
			// The key comes from the global ProjectProvider.Current, so it depends on which
			// project is current at call time. Status may be null when the course has no review
			// status.
			languageData[ProjectProvider.Current.Languages.PrimaryLanguage.Name] =
				(0,
					successResponse.CanPublish?.DenialReason != "soft_deleted" ? successResponse.SourceCourse.Url : string.Empty,
					successResponse.CanPublish?.DenialReason != "soft_deleted" ? successResponse.SourceCourse.ReviewStatus?.Status : string.Empty);
		}

		if (successResponse.Variants != null)
		{
			foreach (var variant in successResponse.Variants
				         .Where(variant => !string.IsNullOrWhiteSpace(variant.TargetLocale)))
			{
				languageData[variant.TargetLocale] =
					(variant.PendingChangesCount,
						successResponse.CanPublish?.DenialReason != "soft_deleted" ? variant.Url : string.Empty,
						successResponse.CanPublish?.DenialReason != "soft_deleted" ? variant.ReviewStatus?.Status : string.Empty);
			}
		}

		return languageData;
	}

	/// <summary>
	///     Callers can use <paramref name="lastAppliedChangeRequests" /> to inform D360 of the most recently applied change
	///     request
	///     per respective locale that they have. This will optimize a future call to include D360's data only after specified
	///     values.
	/// </summary>
	/// <param name="sourceProjectId">Project id to look for</param>
	/// <param name="lastAppliedChangeRequests">
	///     Dictionary locale key, with the most recently applied change request as
	///     value.
	/// </param>
	/// <param name="cancellationToken"></param>
	/// <returns>The review response as a result.</returns>
	public Task<Result<ReviewStackItemResponseArgs[]>> GetStacksAsync(string sourceProjectId, IDictionary<string, DateTime> lastAppliedChangeRequests,
		CancellationToken cancellationToken = default)
	{
		// The product version is always attached before deferring to the overload that sends the
		// request, maps errors and dispatches.
		var parameters =
			new GetItemStacksParameters(sourceProjectId, lastAppliedChangeRequests, productInformation.AssemblyVersion.ToString());

		return GetStacksAsync(parameters, cancellationToken);
	}

	public async Task<Result<ReviewStackItemResponseArgs[]>> GetStacksAsync(GetItemStacksParameters parameters, CancellationToken cancellationToken = default)
	{
		try
		{
			var response = await reviewPublisher.GetItemStacksResultAsync(parameters, cancellationToken).ConfigureAwait(false);

			// A service-reported error becomes a Failure without being logged, since only the
			// catch path logs. Access denial maps to ReviewItemAccessDeniedException; other errors
			// carry the service's error text.
			if (response.HasError)
			{
				return Result<ReviewStackItemResponseArgs[]>.Failure(response.IsAccessDenied ? new
					ReviewItemAccessDeniedException() : new Exception(response.Error));
			}

			var value = serializer.Deserialize<ReviewStackItemResponseArgs[]>(response.Ok);

			// Only the first stack feeds the message. An empty array gives FirstOrDefault null and
			// therefore an empty language map.
			messageDispatcher?.Dispatch(new Messages.GetStacksSuccess
			{
				LanguageData = GetLanguageDataFromReview(value.FirstOrDefault()),
			});

			return Result<ReviewStackItemResponseArgs[]>.Success(value);
		}
		catch (Exception ex)
		{
			// The null-conditional keeps the log call from throwing when parameters is null.
			logger.Error(ex, "GetStacksAsync failed to GET for source project {SourceProjectId}", parameters?.ProjectId);
			return Result<ReviewStackItemResponseArgs[]>.Failure(ex);
		}
	}
}
