/*
 * Defines a closed set of failure code strings and a check that tells whether a given string is
 * one of them. Each constant's value equals its member name. ClosedValues repeats all eighteen, so
 * IsKnown can test membership with an ordinal, case-sensitive lookup.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.Agent;

public static class AuthoringAgentFailureCode
{
    public const string AutomationDisabled = "AutomationDisabled";
    public const string PipeBusy = "PipeBusy";
    public const string PipeTimeout = "PipeTimeout";
    public const string CommandNotFound = "CommandNotFound";
    public const string CommandContextUnavailable = "CommandContextUnavailable";
    public const string CommandBlocked = "CommandBlocked";
    public const string ParameterInvalid = "ParameterInvalid";
    public const string ModalBeforeOperation = "ModalBeforeOperation";
    public const string VerificationMismatch = "VerificationMismatch";
    public const string ProofFileWriteFailed = "ProofFileWriteFailed";
    public const string RollbackRecommended = "RollbackRecommended";
    public const string InternalException = "InternalException";
    public const string StaleProjectContext = "StaleProjectContext";
    public const string ProjectContextMismatch = "ProjectContextMismatch";
    public const string CaseIdCollision = "CaseIdCollision";
    public const string OldManualActionDetected = "OldManualActionDetected";
    public const string UnknownCaseId = "UnknownCaseId";
    public const string TaskBlocked = "TaskBlocked";

    /// <summary>
    /// Every public constant above must also be listed here. A code added above but left out of
    /// this set makes IsKnown return false for it.
    /// </summary>
    private static readonly HashSet<string> ClosedValues = new(StringComparer.Ordinal)
    {
        AutomationDisabled, PipeBusy, PipeTimeout, CommandNotFound, CommandContextUnavailable,
        CommandBlocked, ParameterInvalid, ModalBeforeOperation, VerificationMismatch,
        ProofFileWriteFailed, RollbackRecommended, InternalException,
        StaleProjectContext, ProjectContextMismatch, CaseIdCollision,
        OldManualActionDetected, UnknownCaseId, TaskBlocked
    };

    /// <summary>
    /// Null returns false before any lookup. Matching is exact: "PipeBusy" is known, while
    /// "pipebusy" and "PipeBusy " with a trailing space are not.
    /// </summary>
    public static bool IsKnown(string? value)
        => value is not null && ClosedValues.Contains(value);
}
