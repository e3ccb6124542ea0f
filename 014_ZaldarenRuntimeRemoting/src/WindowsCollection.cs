/*
 * Wraps window handles as Window objects in a list that callers read by index, while only this
 * class adds or clears entries.
 */
using System;

namespace Zaldaren.Runtime.Remoting
{
    public class WindowsCollection : System.Collections.ReadOnlyCollectionBase
    {
        public void Add(IntPtr hWnd)
        {
           // Duplicate handles are not checked, so adding one twice stores two entries.
           Window tmp = new Window(hWnd);
           InnerList.Add(tmp);
        }
        public void Clear()
        {
            InnerList.Clear();
        }
        public Window this[int index]
        {
            get
            {
                return (Window)InnerList[index];
            }
        }

    }

}
