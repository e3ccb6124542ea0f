namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The Windows Forms Application class behind <see cref="IApplication"/>.
/// </summary>
public sealed class ApplicationWrapper : IApplication
{
    public string ProductName => System.Windows.Forms.Application.ProductName;

    public string CompanyName => System.Windows.Forms.Application.CompanyName;

    public void Exit() => System.Windows.Forms.Application.Exit();
}
