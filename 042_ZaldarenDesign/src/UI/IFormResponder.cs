using System.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// A class that responds to the appearance of a particular form
/// </summary>
public interface IFormResponder<in T> where T : Form
{
    /// <summary>
    /// The form has appeared or already shown
    /// </summary>
    void Respond(T form);
}
