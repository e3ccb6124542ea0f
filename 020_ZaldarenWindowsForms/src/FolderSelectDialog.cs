/*
 * Shows a native folder picker by driving, through reflection, the internal Vista-style dialog
 * behind WinForms' OpenFileDialog. BrowseForFolder seeds the title and start folder. ShowDialog
 * reports the dialog's lifecycle around ShowFolderPicker. ShowFolderPicker builds the
 * OpenFileDialog, creates its internal native dialog, adjusts the options and registers an event
 * sink. It then shows the dialog and reads FileName back. The non-public type and method names
 * must exist in the loaded WinForms assembly: a missing type makes GetNestedType throw, and a
 * missing method makes Invoke throw.
 */
namespace Zaldaren.Windows.Forms
{
  using System;
  using System.Reflection;
  using System.Windows.Forms;
  using Dialogs;
  using IO;

  public sealed class FolderSelectDialog
  {
    public string Title { get; set; }

    public string Folder { get; set; }

    /// <summary>
    /// The user's documents folder, used when no usable start folder is given.
    /// </summary>
    private static string DefaultFolder => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

    private bool ShowDialog(IWin32Window owner = null)
    {
      // The lifecycle is closed in finally, so it is reported as Ok or Cancel even if
      // the picker throws.
      var lifecycle = DialogLifecycle.PublishShown(typeof(FolderSelectDialog), true, DialogUiFramework.WinForms, null);
      // Remains false unless the picker reports success, so an exception is reported as Cancel.
      var success = false;

      try
      {
        success = this.ShowFolderPicker(owner);
        return success;
      }
      finally
      {
        // PublishShown may return null, in which case nothing is reported.
        lifecycle?.Close(success ?
            DialogLifecycleResult.Ok :
            DialogLifecycleResult.Cancel);
      }
    }

    private bool ShowFolderPicker(IWin32Window owner)
    {
      using (var folderBrowserDialog = this.CreateOpenFileDialog())
      {
        var type = folderBrowserDialog.GetType();
        var assembly = type.Assembly;
        // The non-public IFileDialog interface type through which the native dialog's methods are
        // invoked.
        var iFileDialogType = assembly.GetType("System.Windows.Forms.FileDialogNative").GetNestedType("IFileDialog", BindingFlags.NonPublic);
        var dialog = InvokeMethod<object>(type, folderBrowserDialog, "CreateVistaDialog");
        InvokeMethod(type, folderBrowserDialog, "OnBeforeVistaDialog", dialog);
        // Starts from the options FileDialog computes from the settings in CreateOpenFileDialog,
        // so those settings carry over to the native dialog.
        uint options = InvokeMethod<uint>(typeof(FileDialog), folderBrowserDialog, "GetOptions");
        // Adds one more flag bit before the options are handed to the native dialog.
        options |= 0x00000020;
        InvokeMethod(iFileDialogType, dialog, "SetOptions", options);
        var vistaDialogEvent = Activator.CreateInstance(assembly.GetType("System.Windows.Forms.FileDialog").GetNestedType("VistaDialogEvents", BindingFlags.NonPublic), folderBrowserDialog);
        uint eventCookie = 0;
        // Advise returns its cookie through an out parameter, which reflection writes back into
        // the array; that is why the value is read from parameters[1] afterwards.
        object[] parameters = { vistaDialogEvent, eventCookie };
        InvokeMethod(iFileDialogType, dialog, "Advise", parameters);
        eventCookie = (uint)parameters[1];

        try
        {
          // Show returns an HRESULT: 0 means the user confirmed, and any other value, such as a
          // cancel, falls through to false. A null owner shows an unowned dialog.
          int retVal = InvokeMethod<int>(iFileDialogType, dialog, "Show", (object)owner != null ? owner.Handle : IntPtr.Zero);

          if (retVal == 0)
          {
            this.Folder = folderBrowserDialog.FileName;
            return true;
          }
        }
        finally
        {
          // Unadvise runs even if Show throws; KeepAlive keeps the event sink reachable until
          // after it is unregistered.
          InvokeMethod(iFileDialogType, dialog, "Unadvise", eventCookie);
          GC.KeepAlive(vistaDialogEvent);
        }

        return false;
      }
    }

    private string GetInitialFolder()
    {
      // An empty or invalid stored folder falls back to the documents folder.
      if (string.IsNullOrEmpty(this.Folder) || !PathHelper.IsValidFilePath(this.Folder))
      {
        return DefaultFolder;
      }
      return this.Folder;
    }

    private OpenFileDialog CreateOpenFileDialog()
    {
      // The check flags are off so a folder can be confirmed without an existing file being named.
      var openFileDialog =
          new OpenFileDialog
          {
            Title = this.Title ?? Properties.Resources.SelectAFolderDialogTitle,
            InitialDirectory = this.GetInitialFolder(),
            FileName = string.Empty,
            Filter = Properties.Resources.SelectAFolderDialogFilter,
            AddExtension = false,
            CheckFileExists = false,
            CheckPathExists = false,
            DereferenceLinks = true,
            Multiselect = false
          };
      return openFileDialog;
    }

    private static void InvokeMethod(Type type, object obj, string methodName, params object[] parameters)
    {
      InvokeMethod<object>(type, obj, methodName, parameters);
    }

    private static T InvokeMethod<T>(Type type, object obj, string methodName, params object[] parameters)
    {
      // Looks up instance methods only, both public and non-public; a missing name returns null,
      // and the Invoke below then throws.
      var methodInfo = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      var result = methodInfo.Invoke(obj, parameters);
      // The unboxing cast needs the exact return type, which is why callers ask for uint or int to
      // match the native signature.
      return (T)result;
    }

    /// <summary>
    /// Returns true and overwrites folder only when the picker succeeds; on cancel, folder keeps
    /// the value passed in.
    /// </summary>
    public static bool BrowseForFolder(IWin32Window owner, ref string folder, string title = null)
    {
      var selectDialog = new FolderSelectDialog
      {
        Title = title,
        Folder = folder
      };

      if (!selectDialog.ShowDialog(owner))
      {
        return false;
      }

      folder = selectDialog.Folder;
      return true;
    }
  }
}
