/*
 * Question-generation arguments: the inherited directions and slide ids, plus an iteration guid
 * that the JSON input must supply.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using System;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

internal class GenerateQuestionToolArgs : ContentGenerationArgsBase
{
    /// <summary>QuestionIterationGuid returned from the last GenerateQuestionIterationTool call.</summary>
    [JsonRequired, Description("QuestionIterationGuid returned from the last GenerateQuestionIterationTool call.")]
    public Guid QuestionIterationGuid { get; set; }
}
