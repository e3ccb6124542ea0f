using Zaldaren.Design;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Small helper class exposing text editor utilities to the ProjectModel.
/// Wraps static TextEditor methods in instance methods so TemplateDictionary can call them via DataHost.
/// </summary>
[SchemaExclude]
[Description("Small helper class exposing text editor utilities to the ProjectModel.")]
internal sealed class TextEditorHelper
{
    /// <summary>
    /// Gets the plain text from RTF or text state input.
    /// </summary>
    /// <param name="input">RTF or text state to convert</param>
    /// <returns>Plain text version</returns>
    public string? GetPlainText(string? input) => TextEditor.GetPlainText(input);
}
