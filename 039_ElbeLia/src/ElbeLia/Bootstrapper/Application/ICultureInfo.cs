/*
 * Describes a culture by identifier, English and native display names, and two-letter ISO language
 * code.
 */
namespace ElbeLia.Bootstrapper.Application;

internal interface ICultureInfo
{
    string Name { get; }

    string DisplayName { get; }

    string NativeName { get; }

    string TwoLetterIsoLanguageName { get; }
}
