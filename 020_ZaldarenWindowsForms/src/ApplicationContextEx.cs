/*
 * Registers the first constructed context as the process-wide Current and, given a main form,
 * publishes it to ZaldarenApplication and records its window handle, now or once it is created.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using Zaldaren;

namespace Zaldaren.Windows.Forms;

public sealed class ApplicationContextEx : ApplicationContext
{
    /// <summary>
    /// Stays zero until the main form's handle is known.
    /// </summary>
    private nint mainhandle = IntPtr.Zero;

    private static ApplicationContextEx current;

    public static ApplicationContextEx Current => current;

    public nint MainHandle => mainhandle;

    public ApplicationContextEx()
    {
        // Only the first instance claims Current; later ones leave it unchanged.
        if(current is null)
        {
            current = this;
         }
    }

    public ApplicationContextEx(Form mainForm)
        : base(mainForm)
    {
        if(current is null)
        {
            current = this;
            ZaldarenApplication.MainForm = mainForm;

            if(mainForm.IsHandleCreated)
            {
                mainhandle = mainForm.Handle;
            }
            else
            {
                // The handle doesn't exist yet, so it is captured later by the HandleCreated
                // event.
                mainForm.HandleCreated += mainForm_HandleCreated;
            }
        }
    }

    private void mainForm_HandleCreated(object sender, EventArgs e) => mainhandle = current.MainForm.Handle;


}
