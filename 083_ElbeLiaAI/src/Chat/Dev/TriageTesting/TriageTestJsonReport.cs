/*
 * Serializes one triage test run into an indented camelCase JSON report. The report holds run
 * metadata, git details, a summary and one entry per case. Rows that neither produced a pass/fail
 * result nor were skipped are dropped before anything is counted. The summary counts come from
 * that filtered list by matching the display strings "Pass", "Fail" and "Skipped", so a row with
 * any other display string adds only to totalCases. Failure category totals are written as
 * supplied and are not recomputed from the rows.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using System.Collections.Generic;


namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal static class TriageTestJsonReport
{
    /// <summary>
    /// Null properties are omitted, so a null gitInfo still writes a "git" object, but one with no
    /// properties.
    /// </summary>
    static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) },
    };

    public static string Build(
        DateTime generated,
        string? agencyName,
        string aiEnvironment,
        IEnumerable<string>? enabledFeatures,
        TriageTestGitInfo? gitInfo,
        IEnumerable<string>? suites,
        int? minimumSampleCount,
        IReadOnlyDictionary<TriageFailureCategory, int> failureCategoryTotals,
        IEnumerable<(TriageTestResultRow Row, TestCaseSpecifications.TriageTestCase? Case)> results)
    {
        // A case's passed value counts its samples whose Passed is true; for example, 3 passing
        // samples out of 5 give passed 3 and totalSamples 5. Suite is reduced to the file name of
        // the suite path.
        var cases = results
            .Where(result => result.Row.Passed is not null || result.Row.Skipped)
            .Select(result => new
            {
                suite = Path.GetFileName(result.Row.SuiteFullPath),
                name = result.Row.CaseName,
                prompt = result.Row.Prompt,
                startingAgent = result.Case?.StartingAgentName,
                expectedAgent = result.Case?.ExpectedAgentName,
                notes = result.Case?.Notes,
                outcome = result.Row.OutcomeDisplay,
                minimumSampleCount = result.Row.MinimumSampleCount,
                detail = result.Row.Detail,
                passed = result.Row.Samples.Count(sample => sample.Passed),
                totalSamples = result.Row.Samples.Count,
                failureCategories = result.Row.FailureCategoryCounts,
                samples = result.Row.Samples,
            })
            .ToList();

        // The anonymous member names are turned into JSON keys by the camelCase policy.
        var report = new
        {
            generated,
            agencyName,
            aiEnvironment,
            enabledFeatures = enabledFeatures?.ToList(),
            git = new
            {
                branch = gitInfo?.Branch,
                commit = gitInfo?.Commit,
                hasUncommittedChanges = gitInfo?.HasUncommittedChanges,
            },
            suites = suites?.ToList(),
            minimumSampleCount,
            summary = new
            {
                totalCases = cases.Count,
                passed = cases.Count(item => item.outcome == "Pass"),
                failed = cases.Count(item => item.outcome == "Fail"),
                skipped = cases.Count(item => item.outcome == "Skipped"),
                failureCategories = failureCategoryTotals,
            },
            cases,
        };

        return JsonSerializer.Serialize(report, JsonOptions);
    }
}
