/*
 * An author's name, website and email address, each a settable string.
 */
namespace Zaldaren.Model;

public interface IProjectAuthor
{
    string Name { get; set; }

    string WebsiteAddress { get; set; }

    string EmailAddress { get; set; }
}
