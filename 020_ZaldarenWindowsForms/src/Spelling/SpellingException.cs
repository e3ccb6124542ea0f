/*
 * Spelling-specific exception whose short error-code constructor builds its message by looking up
 * the code in the assembly's embedded ErrorMessages string resources.
 */
using System;
using System.Resources;

namespace Zaldaren.Windows.Forms.Spelling;

[Serializable]
public sealed class SpellingException : ApplicationException
{
    public SpellingException()
    {
    }

    public SpellingException(string message) : base(message)
    {
    }

    public SpellingException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public SpellingException(short errorCode) : base(GetErrorMessage(errorCode))
    {
    }

    private static string GetErrorMessage(short errorCode)
    {
        var rm = new ResourceManager("Zaldaren.Windows.Forms.Spelling.ErrorMessages",
            System.Reflection.Assembly.GetExecutingAssembly());

        // The resource key is the code's decimal text, so 12 looks up "12"; a code with no entry
        // gives null.
        return rm.GetString(errorCode.ToString());
    }
}
