/*
 * Stores custom colours as one string for ICustomColorProvider; it starts empty rather than null.
 */
namespace Zaldaren.Windows.Forms;

public class CustomColorProvider : ICustomColorProvider
{
    public CustomColorProvider()
    {
        CustomColors = string.Empty;
    }

    #region ICustomColorProvider Members

    public string CustomColors { get; set; }

    #endregion
}
