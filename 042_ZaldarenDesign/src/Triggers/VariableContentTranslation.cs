/*
 * Converts stored rich-text document state into display form, with variable references replaced by
 * their current values, and converts edited documents back. ToDisplay parses the state, collapses
 * each variable span through BoxedSpansHelper using GetReplacement, and serializes the result
 * again. GetReplacement asks IVariableProviderService, which is resolved from the container once
 * on first use and then shared by every call. FromDisplay passes the edited document to
 * BoxedSpansHelper.ExpandVariables and returns its pair of strings.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Autofac;

namespace Zaldaren.Design.Triggers;

public static class VariableContentTranslation
{
    // Lazy load the service
    private static readonly Lazy<IVariableProviderService> VariableProviderServiceFactory = new (() => ContainerFactoryBase.Container.Resolve<IVariableProviderService>());
    private static IVariableProviderService VariableProviderService => VariableProviderServiceFactory.Value;
    /// <summary>
    /// Returns the input unchanged in three cases: it is null or empty, DocumentStateHelper does
    /// not see it as a document, or LoadDocument returns null.
    /// </summary>
    public static string ToDisplay(string documentState, ISlideBase slide)
    {
        if (string.IsNullOrEmpty(documentState))
        {
            return documentState;
        }

        if (!DocumentStateHelper.IsDocument(documentState))
        {
            return documentState; // Return as-is if it is not a document
        }

        // Deserialize the document
        var document = Serializer.LoadDocument(documentState);
        if (document == null)
        {
            return documentState; // If deserialization fails, return the original string
        }

        // Return the document back to its string representation
        return Serializer.SaveDocument(new Text.Xml.Document(BoxedSpansHelper.CollapseVariables(document.Content, s=>GetReplacement(s, slide))));
    }

    /// <summary>
    /// The validation result becomes two flags: the first is true only for Valid, and the second is
    /// true for anything but NotIncluded. An included but invalid reference therefore gets false
    /// then true.
    /// </summary>
    public static VariableReplacement GetReplacement(string variableName, ISlideBase slide)
    {
        var (value, validation) = VariableProviderService.GetReplacementValue(variableName, slide);
        return new VariableReplacement(value, validation == VariableReplacementValidation.Valid,
            validation != VariableReplacementValidation.NotIncluded);
    }

    public static (string, string) FromDisplay(ITextDocument textDocument)
    {
        return BoxedSpansHelper.ExpandVariables(textDocument);
    }

}
