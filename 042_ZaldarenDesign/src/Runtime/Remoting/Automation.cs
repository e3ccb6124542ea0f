using System;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.Remoting;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Windows.Forms.Forms;
using ErrorEventHandler = Zaldaren.Runtime.Remoting.ErrorEventHandler;

namespace Zaldaren.Design.Runtime.Remoting;

/// <summary>
/// The program's side of the COM automation server (<see cref="IServer"/>): the host is loaded
/// through <typeparamref name="T"/> on the first call that needs it, projects are created and
/// opened in the running main window, and the window's closing is reported to the client
/// (<see cref="IServerEvents.OnClosed"/>). Failures are reported by <see cref="IServerEvents.OnError"/>
/// with the exception's HRESULT.
/// </summary>
public abstract class Automation<T> : MarshalByRefObject where T : IHostLoader, new()
{
    private bool loaded;
    private string? projectFileName;
    private Form? closingWatched;

    protected Automation(string productName)
    {
        ProductName = productName;
        Product = Enum.TryParse(productName, out Product product) ? product : Product.Unknown;
    }

    public event ServerEventHandler? OnClosed;

    public event ErrorEventHandler? OnError;

    public string ProductName { get; }

    public Product Product { get; }

    protected bool NewProject(int hWnd, int contextID, ref string fileName, ref string props)
    {
        var name = fileName;
        return Run(form =>
        {
            if (!form.NewProject())
            {
                return false;
            }

            Watch(form, name);
            return true;
        });
    }

    protected bool EditProject(int hWnd, int contextID, ref string fileName, ref string props)
    {
        var name = fileName;
        if (!IsValid(name))
        {
            return false;
        }

        return Run(form =>
        {
            if (form.OpenProject(name) != OpenResult.Success)
            {
                return false;
            }

            Watch(form, name);
            return true;
        });
    }

    /// <summary>
    /// Compatible when the client asks for this product and this program's major version.
    /// </summary>
    protected bool IsCompatible(int product, int major, int minor, int revision, int build)
    {
        return product == (int)Product && major == GetType().Assembly.GetName().Version.Major;
    }

    /// <summary>
    /// A project file is a package (.story): valid when it exists and opens as one.
    /// </summary>
    protected bool IsValid(string fileName)
    {
        if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
        {
            return false;
        }

        try
        {
            using (System.IO.Packaging.Package.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return true;
            }
        }
        catch (Exception ex) when (ex is IOException || ex is FileFormatException || ex is UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>
    /// Publishing from automation has no entry in this version (no publish without the window):
    /// the client is told by <see cref="IServerEvents.OnError"/>.
    /// </summary>
    protected bool Generate(ref string fileName, ref string outputFileName, ref string props)
    {
        OnError?.Invoke(new NotSupportedException().HResult);
        return false;
    }

    protected void GetVersion(out int product, out int major, out int minor, out int revision, out int build)
    {
        var version = GetType().Assembly.GetName().Version;
        product = (int)Product;
        major = version.Major;
        minor = version.Minor;
        revision = version.Revision;
        build = version.Build;
    }

    /// <summary>
    /// Stops reporting the window's closing to the client.
    /// </summary>
    protected void Cleanup()
    {
        if (closingWatched != null)
        {
            closingWatched.FormClosed -= MainForm_FormClosed;
            closingWatched = null;
        }

        projectFileName = null;
    }

    private bool Run(Func<MainForm, bool> action)
    {
        try
        {
            if (!loaded)
            {
                loaded = new T().Load();
            }

            return loaded && MainFormBase.Current is MainForm form && action(form);
        }
        catch (Exception ex)
        {
            OnError?.Invoke(ex.HResult);
            return false;
        }
    }

    private void Watch(MainForm form, string fileName)
    {
        projectFileName = fileName;
        if (closingWatched != form)
        {
            Cleanup();
            projectFileName = fileName;
            closingWatched = form;
            form.FormClosed += MainForm_FormClosed;
        }
    }

    private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        var fileName = projectFileName ?? string.Empty;
        Cleanup();
        OnClosed?.Invoke(fileName);
    }
}
