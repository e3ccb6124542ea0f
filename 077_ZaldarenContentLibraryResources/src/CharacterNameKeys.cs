/*
 * Supplies compile-time string keys for character names: forty numbered generic keys, twenty
 * female and twenty male, followed by seventeen individually named keys in alphabetical order.
 * Every value except one comes from nameof, so the key text is exactly the identifier, such as
 * "Female12". Because the members are const, their values are copied into calling assemblies at
 * compile time, so changing one means rebuilding those callers as well.
 */
namespace Zaldaren.ContentLibrary.Resources;

public static class CharacterNameKeys
{
    /// <summary>
    /// Each numbered series runs from 1 to 20 with no gaps, and through nameof the value of Female7
    /// is the text "Female7", so renaming a member also changes its key text.
    /// </summary>
    public const string Female1 = nameof(Female1);
    public const string Female2 = nameof(Female2);
    public const string Female3 = nameof(Female3);
    public const string Female4 = nameof(Female4);
    public const string Female5 = nameof(Female5);
    public const string Female6 = nameof(Female6);
    public const string Female7 = nameof(Female7);
    public const string Female8 = nameof(Female8);
    public const string Female9 = nameof(Female9);
    public const string Female10 = nameof(Female10);
    public const string Female11 = nameof(Female11);
    public const string Female12 = nameof(Female12);
    public const string Female13 = nameof(Female13);
    public const string Female14 = nameof(Female14);
    public const string Female15 = nameof(Female15);
    public const string Female16 = nameof(Female16);
    public const string Female17 = nameof(Female17);
    public const string Female18 = nameof(Female18);
    public const string Female19 = nameof(Female19);
    public const string Female20 = nameof(Female20);
    public const string Male1 = nameof(Male1);
    public const string Male2 = nameof(Male2);
    public const string Male3 = nameof(Male3);
    public const string Male4 = nameof(Male4);
    public const string Male5 = nameof(Male5);
    public const string Male6 = nameof(Male6);
    public const string Male7 = nameof(Male7);
    public const string Male8 = nameof(Male8);
    public const string Male9 = nameof(Male9);
    public const string Male10 = nameof(Male10);
    public const string Male11 = nameof(Male11);
    public const string Male12 = nameof(Male12);
    public const string Male13 = nameof(Male13);
    public const string Male14 = nameof(Male14);
    public const string Male15 = nameof(Male15);
    public const string Male16 = nameof(Male16);
    public const string Male17 = nameof(Male17);
    public const string Male18 = nameof(Male18);
    public const string Male19 = nameof(Male19);
    public const string Male20 = nameof(Male20);
    /// <summary>
    /// The named keys are ordered alphabetically by identifier, and apart from the next line each
    /// still takes its value from nameof.
    /// </summary>
    public const string Anton = nameof(Anton);
    /// <summary>
    /// This is the one exception in the class: a lowercase literal, so the value "atsumi" does not
    /// match its identifier, and renaming the constant leaves the key text unchanged.
    /// </summary>
    public const string Atsumi = "atsumi";
    public const string Brian = nameof(Brian);
    public const string ChrisBusiness = nameof(ChrisBusiness);
    public const string Christian = nameof(Christian);
    public const string Christine = nameof(Christine);
    public const string Christy = nameof(Christy);
    public const string Dave = nameof(Dave);
    public const string Edwin = nameof(Edwin);
    public const string Jeremy = nameof(Jeremy);
    public const string Nicky = nameof(Nicky);
    public const string Nicole = nameof(Nicole);
    public const string Paul = nameof(Paul);
    public const string Rhonda = nameof(Rhonda);
    public const string Ron = nameof(Ron);
    public const string Rosie = nameof(Rosie);
    public const string Sonee = nameof(Sonee);
}
