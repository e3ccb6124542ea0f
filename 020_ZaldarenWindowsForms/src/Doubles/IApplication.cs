namespace Zaldaren.Doubles.Windows.Forms;

/// <summary>
/// The members of the Windows Forms Application class that its users read, so that code can take
/// the application or a double of it.
/// </summary>
public interface IApplication
{
    string ProductName { get; }

    string CompanyName { get; }

    void Exit();
}
