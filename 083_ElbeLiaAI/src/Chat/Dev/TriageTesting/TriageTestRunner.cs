/*
 * Runs each triage test case a set number of times and reports every step through the optional
 * progress sink. The outer loop walks the cases in order and keeps suite-wide pass, fail and skip
 * counts. An agency check may skip a case before any attempt runs. The inner loop runs attempts
 * one by one, feeds each result to the case's aggregator and counts passes. At the end the pass
 * count is compared with the case's minimum and a summary and tooltip are built from the
 * aggregator.
 */
using Zaldaren.Diagnostics;
using ElbeLia.AI.Chat.Dev.TriageTesting.ProgressTracking;
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal static class TriageTestRunner
{
	/// <summary>
	/// Turns a ratio into a percent; for example, a success ratio of 0.8 gives a threshold shown as
	/// 80%.
	/// </summary>
	private const double NormalizedToPercent = 100.0;

	/// <summary>
	/// Gives an empty string for null or empty text, so a summary part with nothing to show adds no
	/// text at all.
	/// </summary>
	private static string FormatOptionalSentence(string label, string text)
	{
		return string.IsNullOrEmpty(text) ? string.Empty : $" {label}: {text}.";
	}

	public static async Task RunAsync(
		TriageProbeContext context,
		IReadOnlyList<TriageTestCase> cases,
		IProgress<TriageTestProgress> progress,
		CancellationToken cancellationToken)
	{
		// Each report snapshots these counters, so the counts sent with CaseStarting do not yet
		// include the current case.
		int suitePassed = 0;
		int suiteFailed = 0;
		int suiteSkipped = 0;
		string agencyName = context.AgencyManager.CurrentAgency?.Name;

		for (int caseIndex = 0; caseIndex < cases.Count; caseIndex++)
		{
			// Cancellation is checked before each case and before each attempt, so a cancel ends
			// the run at the next boundary without any report for the unfinished case.
			cancellationToken.ThrowIfCancellationRequested();

			TriageTestCase testCase = cases[caseIndex];
			int sampleCount = testCase.NormalizedSampleCount;
			int minimumPasses = testCase.MinimumPasses;
			string displayName = testCase.GetDisplayName();

			progress?.Report(TriageTestProgress.CaseStarting(
				new TriageSuiteProgress(caseIndex + 1, cases.Count, suitePassed, suiteFailed, suiteSkipped),
				displayName,
				$"{displayName}: running…"));

			// A skipped case runs no attempts and counts only toward suiteSkipped.
			AttemptEvaluation? skipEvaluation = TriageTestAgencySupport.TryGetSkipEvaluation(context, testCase);
			if (skipEvaluation is { IsSkipped: true } skippedEvaluation)
			{
				suiteSkipped++;
				string detail = skippedEvaluation.Detail;
				string skippedTooltip = string.IsNullOrWhiteSpace(agencyName)
					? detail
					: $"Agency: {agencyName}{Environment.NewLine}{detail}";
				progress?.Report(TriageTestProgress.CaseSkipped(
					new TriageSuiteProgress(caseIndex + 1, cases.Count, suitePassed, suiteFailed, suiteSkipped),
					displayName,
					detail,
					skippedTooltip));
				continue;
			}

			int samplePasses = 0;
			TriageCaseAggregator aggregator = testCase.CreateAggregator();

			for (int attempt = 0; attempt < sampleCount; attempt++)
			{
				cancellationToken.ThrowIfCancellationRequested();

AttemptEvaluation evaluation;
				// Each attempt runs inside the scope from BeginTestIsolation, and that scope is
				// disposed after the attempt whether it passed, failed or threw.
				using (context.ChatManager.BeginTestIsolation())
				{
					try
					{
						evaluation = await testCase
		.RunAttemptAsync(context, cancellationToken)
						.ConfigureAwait(false);
				}
				catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
				{
					// An OperationCanceledException is rethrown only when this run's token asked
					// for it; any other exception, including a cancel from elsewhere, becomes a
					// failed attempt below so the suite keeps going.
					throw;
				}
				catch (Exception ex)
				{
					// Failures caused by exceptions are recorded under the Error category, so they
					// show up in the aggregator's failure counts.
					evaluation = new AttemptEvaluation
					{
						IsPass = false,
						Detail = ex.FullMessage(false),
						FailureCategory = TriageFailureCategory.Error
					};
				}
				}

				aggregator.RecordAttempt(evaluation);

				if (evaluation.IsPass)
				{
					samplePasses++;
				}

				progress?.Report(TriageTestProgress.SampleCompleted(
					new TriageSuiteProgress(caseIndex + 1, cases.Count, suitePassed, suiteFailed, suiteSkipped),
					displayName,
					new TriageSampleProgress(attempt + 1, sampleCount, samplePasses),
					$"{displayName}: sample {attempt + 1}/{sampleCount} — {(evaluation.IsPass ? "pass" : "fail")} — {evaluation.Detail}"));
			}

			// If sampleCount is 0, no attempt runs and the case passes only when minimumPasses is
			// 0 or less.
			bool passed = samplePasses >= minimumPasses;
			if (passed)
			{
				suitePassed++;
			}
			else
			{
				suiteFailed++;
			}

			double thresholdPercent = Math.Round(testCase.NormalizedSuccessRatio * NormalizedToPercent);
			string finalFailureCounts = TriageCaseAggregator.FormatFailureCategoryCounts(aggregator.FailureCategoryCounts);
			string baseSummary = $"{samplePasses}/{sampleCount} runs passed (need ≥{minimumPasses} for {thresholdPercent:0}% threshold). {(passed ? "PASS" : "FAIL")}.";
			string resultSummary = baseSummary
				+ FormatOptionalSentence("Failed samples", finalFailureCounts)
				+ FormatOptionalSentence("Routes", aggregator.FormatRouteSummary())
				+ FormatOptionalSentence("Cost", aggregator.FormatCostSummary());

			string failureDetails = aggregator.BuildFailureDetails();
			string combinedTooltip = aggregator.BuildTooltip(passed, sampleCount, samplePasses);

			// The agency line goes before the aggregator's tooltip, or stands alone when that
			// tooltip is blank.
			if (!string.IsNullOrWhiteSpace(agencyName))
			{
				combinedTooltip = string.IsNullOrWhiteSpace(combinedTooltip)
					? $"Agency: {agencyName}"
					: $"Agency: {agencyName}{Environment.NewLine}{combinedTooltip}";
			}

var final = TriageTestProgress.CaseCompleted(
				new TriageSuiteProgress(caseIndex + 1, cases.Count, suitePassed, suiteFailed, suiteSkipped),
				displayName,
				new TriageSampleProgress(sampleCount, sampleCount, samplePasses),
				passed,
				resultSummary,
				combinedTooltip,
				failureDetails,
				aggregator.FailureCategoryCounts,
				aggregator.Samples);

			progress?.Report(final);
		}
	}
}
