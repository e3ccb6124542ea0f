/*
 * Caches images, cursors, brushes, pens and fonts per thread, so repeated requests on one thread
 * for the same item return one shared instance. Each request builds a string key from its
 * arguments and looks it up in a Hashtable kept in a named thread-local data slot; a miss creates
 * the object and stores it there. GetResource, SetResource and FreeResource use the same
 * per-thread table with any key. Callers on a thread share each cached object, so disposing it
 * through FreeResource affects every holder on that thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Zaldaren.Resources
{
	public static class GDICache
	{
		/// <summary>
		/// ThreadStatic makes each thread fetch the named slot once. The slot's data is per thread,
		/// so each thread gets its own Hashtable, created on first use.
		/// </summary>
		[ThreadStatic]
		private static LocalDataStoreSlot namedDataSlot;

        private static IDictionary ThreadData
        {
			get
			{
				if (namedDataSlot == null)
				{
					namedDataSlot = Thread.GetNamedDataSlot("zaldaren.resources.threaddata");
				}

				IDictionary d = (IDictionary) Thread.GetData(namedDataSlot);
				if (d == null)
				{
					d = new Hashtable();
					Thread.SetData(namedDataSlot, d);
				}

				return d;
			}
        }

        public static Image GetImage(Assembly assembly, string name)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException("assembly");
			}
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			// Example: resource "Logo.png" in assembly "MyLib" gives the key
			// "Image:MyLib,Logo.png". The prefix keeps an image and a cursor with the same name
			// apart.
			object key = "Image:" + assembly.GetName(false).Name + "," + name;
			Image img = (Image) ThreadData[key];

			if (img == null)
			{
				try
				{
					Stream st = assembly.GetManifestResourceStream(name);
                    // A missing resource returns null and caches nothing, so the next call looks
                    // it up again. Any failure while loading becomes ArgumentOutOfRangeException.
                    if (st == null) return null;
					img = Image.FromStream(st);
					ThreadData[key] = img;
				}
				catch
				{
					throw new ArgumentOutOfRangeException("name", name, "This image could not be found.");
				}
			}

			return img;
		}

		public static System.Windows.Forms.Cursor GetCursor(Assembly assembly, string name)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException("assembly");
			}
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			object key = "Cursor:" + assembly.GetName(false).Name + "," + name;
			System.Windows.Forms.Cursor cur = (System.Windows.Forms.Cursor) ThreadData[key];

			if (cur == null)
			{
				try
				{
					using (Stream st = assembly.GetManifestResourceStream(name))
					{
						if (st == null) return null;
						cur = new System.Windows.Forms.Cursor(st);
					}
					ThreadData[key] = cur;
				}
				catch
				{
					throw new ArgumentOutOfRangeException("name", name, "This cursor could not be found.");
				}
			}

			return cur;
		}

		public static SolidBrush GetSolidBrush(Color color)
		{
			// Example: Color.Red has ARGB -65536, which gives "Brush:-65536". Colours with equal
			// ARGB values share one brush.
			object key = "Brush:" + color.ToArgb().ToString();
			SolidBrush brush = (SolidBrush) ThreadData[key];

			if (brush == null)
			{
				brush = new SolidBrush(color);
				ThreadData[key] = brush;
			}

			return brush;
		}

        public static object GetResource(object key)
        {
            return ThreadData[key];
        }

        public static void SetResource(object key, object value)
        {
            // Any previous value under the key is disposed first, so passing null just frees and
            // removes the entry.
            FreeResource(key);

            if (value != null)
                ThreadData[key] = value;
        }

        public static void FreeResource(object key)
        {
            if (ThreadData.Contains(key))
            {
                IDisposable res = GetResource(key) as IDisposable;
                if (res != null)
                {
                    res.Dispose();
                }
                ThreadData.Remove(key);
            }
        }

        public static Pen GetPen(Color color, float width = 1.0f, DashStyle dashstyle = DashStyle.Solid)
        {
            object key = "Pen:" + color.ToArgb().ToString() + "," + width.ToString() + "," + dashstyle.ToString();
            Pen pen = (Pen)ThreadData[key];

            if (pen == null)
            {
                pen = new Pen(color, width);
                pen.DashStyle = dashstyle;
                ThreadData[key] = pen;
            }

            return pen;
        }

        public static Font GetFont(string familyName, float emSize, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Point)
        {
            object key = "Font:" + familyName + "," + emSize.ToString() + "," + style.GetHashCode().ToString() + "," + unit.ToString();
            Font font = (Font)ThreadData[key];

            if (font == null)
            {
                font = new Font(familyName, emSize, style, unit);
                ThreadData[key] = font;
            }

            return font;
        }
	}
}
