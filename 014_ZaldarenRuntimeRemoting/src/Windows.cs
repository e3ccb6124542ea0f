/*
 * Collects window handles into a list through the Win32 enumeration callbacks. Refresh takes
 * top-level windows and keeps only titled, visible, enabled ones other than Program Manager;
 * Refresh with a parent and GetAllWindows take child windows without any filter. The toplevel flag
 * is shared state: each entry point clears the list and sets the flag before enumerating, and the
 * callback reads it to decide whether to filter.
 */
using System;
using System.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
    public sealed class Windows : IEnumerable
    {
        private readonly ThreadSafeList<Window> items = new ThreadSafeList<Window>(0);
        private bool toplevel = true;

        public System.Collections.Generic.IReadOnlyList<Window> Items
        {
            get { return items.AsReadOnly(); }
        }

        #region Constructor

        public Windows( )
        {
            Refresh();
        }

        public Windows( bool getAll )
        {
            if (getAll)
            {
                GetAllWindows();
                return;
            }
            
            Refresh();
        }

        public Windows( IntPtr hWndParent )
        {
            Refresh( hWndParent );
        }

        #endregion
        #region Refresh

        public void Refresh()
        {
            items.Clear();
            toplevel = true;
            user32.EnumWindows(Callback, IntPtr.Zero);
        }

        public void Refresh( IntPtr hWndParent )
        {
            items.Clear();
            toplevel = false;
            user32.EnumChildWindows(hWndParent, Callback, IntPtr.Zero);
        }

        public void GetAllWindows()
        {
            items.Clear();
            toplevel = false;
            // GetAllCallback enumerates the descendants of each top-level window, so the top-level
            // windows themselves are not added.
            user32.EnumWindows(GetAllCallback, IntPtr.Zero);
        }

        private int GetAllCallback(IntPtr hWnd, IntPtr lParam)
        {
            user32.EnumChildWindows(hWnd, Callback, IntPtr.Zero);
            return 1; // continue
        }

        #endregion

        private int Callback(IntPtr hWnd, IntPtr lParam)
        {
            // Returning 1 tells the enumeration to continue; OnCallback always returns true, so
            // every window is visited.
            return OnCallback(hWnd) ? 1 : 0;
        }

        private bool OnCallback(IntPtr hWnd)
        {
            if (toplevel)
            {
                string text = user32.GetWindowText(hWnd);

                // The comparison is case-insensitive through the invariant uppercase form.
                if (text.Length == 0 || text.ToUpperInvariant() == "PROGRAM MANAGER")
                    return true; //NOT IMPORTANT

                var rect = new RECT();

                // A window whose rectangle cannot be read is dropped as well.
                if (user32.IsWindow(hWnd) && user32.IsWindowVisible(hWnd) && user32.IsWindowEnabled(hWnd) && user32.GetWindowRect(hWnd, ref rect))
                    items.Add(new Window(hWnd));
            }
            else
                items.Add(new Window(hWnd));


            return true;

        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)items).GetEnumerator();
        }

        #endregion
    }
}
