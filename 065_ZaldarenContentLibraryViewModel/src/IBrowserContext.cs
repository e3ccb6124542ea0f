/*
 * Supplies the texts a browser window shows: caption, heading, singular and plural inserts, and
 * the locked-items label.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface IBrowserContext
{
	string Caption { get; }
	string Heading { get; }
	string SingularInsert { get; }
	string PluralInsert { get; }
	string SingularInsertExplicit { get; }
	string OneOrMoreLockedLabelText { get; }
}
