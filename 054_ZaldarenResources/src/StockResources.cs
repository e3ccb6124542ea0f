/*
 * Looks up images, cursors, sounds, Flash movies and strings in embedded resources spread across
 * registered sources. Each kind keeps its own list of base-name-and-assembly pairs. The static
 * constructor seeds these lists with this library's own folders, and callers add more through the
 * Add methods. A lookup by name joins the base name and the name, then opens that manifest stream
 * from each source's assembly and takes the first hit. Enum overloads first read a
 * ResourceAttribute on the enum field to choose the name and, optionally, a fixed assembly. Shared
 * variants go through GDICache to reuse per-thread instances; the others build a new object or
 * stream on each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
                                                                       
namespace Zaldaren.Resources
{
    /// <summary>
    /// Exposes the protected MainAssembly, so lookups can open manifest streams directly from the
    /// assembly a base name was registered with.
    /// </summary>
    internal sealed class StockResourceManager : ResourceManager
    {
        public Assembly Assembly
        {
            get { return MainAssembly; }
        }
        public StockResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
        }
    }

    public static class StockResources
	{
        static readonly List<StockResourceManager> Stringresources;
        /// <summary>
        /// Holds ResourceManagers that callers supply ready-made. GetString searches these before
        /// the managers built from a base name.
        /// </summary>
        static readonly List<ResourceManager> Stringresources2;
        static readonly List<StockResourceManager> Imageresources;
        static readonly List<StockResourceManager> Cursorresources;
        static readonly List<StockResourceManager> Swfresources;
        static readonly List<StockResourceManager> Soundresources;

        public static Stream GetSwfStream(StockSwfs swf)
        {
            // Reflection finds the enum field named by the value. Without a ResourceAttribute, the
            // field name is the resource name; with one, the attribute's Name is used. Here any
            // AssemblyName on the attribute plays no part.
            ResourceAttribute[] attr = (ResourceAttribute[])swf.GetType().GetField(swf.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return GetSwfStream(swf.ToString());
            }
            else
            {
                return GetSwfStream(attr[0].Name);
            }
        }

        public static Stream GetSwfStream(string name)
        {
            // The search runs from the end of the list, so a source added later wins over one
            // added earlier, including the built-in source registered by the static constructor.
            for (int i = Swfresources.Count - 1; i >= 0; i--)
            {
                StockResourceManager rm = Swfresources[i];
                // Example: base "Zaldaren.Resources.Swfs" and name "intro.swf" give
                // "Zaldaren.Resources.Swfs.intro.swf". The caller owns the returned stream.
                Stream stream = rm.Assembly.GetManifestResourceStream(rm.BaseName + "." + name);
                if (stream != null)
                {
                    return stream;
                }
            }
            
            return null;
        }

        public static Image GetImage(string name)
        {
            for (int i = Imageresources.Count - 1; i >= 0; i--)
            {
                StockResourceManager rm = Imageresources[i];
                // Each call decodes a new Image that the caller owns; GetSharedImage returns a
                // cached instance instead.
                Stream stream = rm.Assembly.GetManifestResourceStream(rm.BaseName + "." + name);
                if (stream != null)
                {
                    return Image.FromStream(stream);
                }
            }
            
            return null;
        }
        
        public static Image GetImage(StockImages name)
        {
            ResourceAttribute[] attr = (ResourceAttribute[])name.GetType().GetField(name.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return GetImage(name.ToString());
            }
            else
            {
                // With no assembly name, the attribute's Name is resolved against the registered
                // base names. With an assembly name, Name must be the full manifest resource name
                // inside that assembly.
                if (attr[0].AssemblyName.Length == 0)
                {
                    return GetImage(attr[0].Name);
                }
                else
                {
                    Stream st = attr[0].Assembly.GetManifestResourceStream(attr[0].Name);
                    return (st == null) ? null : Image.FromStream(st);
                }
            }
        }
        
        public static Image GetSharedImage(string name)
        {
            for (int i = Imageresources.Count - 1; i >= 0; i--)
            {
                StockResourceManager rm = Imageresources[i];
                // GDICache returns null only when this source lacks the resource, so the loop
                // moves on to earlier sources. A resource that exists but fails to load throws
                // instead.
                Image image = GDICache.GetImage(rm.Assembly, rm.BaseName + "." + name);
                if (image != null)
                {
                    return image;
                }
            }
            
            return null;
        }
    
        public static Image GetSharedImage(StockImages name)
        {
            ResourceAttribute[] attr = (ResourceAttribute[])name.GetType().GetField(name.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return GetSharedImage(name.ToString());
            }
            else
            {
                if (attr[0].AssemblyName.Length == 0)
                {
                    return GetSharedImage(attr[0].Name);
                }
                else
                {
                    // The result is the per-thread shared instance, so disposing it affects later
                    // callers on the same thread.
                    return GDICache.GetImage(attr[0].Assembly, attr[0].Name);
                }
            }
        }

        public static Cursor GetCursor(string name)
        {
            for (int i = Cursorresources.Count - 1; i >= 0; i--)
            {
                StockResourceManager rm = Cursorresources[i];
                Stream stream = rm.Assembly.GetManifestResourceStream(rm.BaseName + "." + name);
                if (stream != null)
                {
                    // The stream is closed once the Cursor has been built from it.
                    using (stream) { return new Cursor(stream); }
                }
            }
            
            return null;
        }
        
        public static Cursor GetCursor(StockCursors cursor)
        {
            ResourceAttribute[] attr = (ResourceAttribute[])cursor.GetType().GetField(cursor.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return GetCursor(cursor.ToString());
            }
            else
            {
                if (attr[0].AssemblyName.Length == 0)
                {
                    return GetCursor(attr[0].Name);
                }
                else
                {
                    Stream st = attr[0].Assembly.GetManifestResourceStream(attr[0].Name);
                    // A using statement accepts a null stream, so a missing resource returns null
                    // without an exception.
                    using (st) { return (st == null) ? null : new Cursor(st); }
                }
            }
        }

        public static Cursor GetSharedCursor(string name)
        {
            for (int i = Cursorresources.Count - 1; i >= 0; i--)
            {
                StockResourceManager rm = Cursorresources[i];
                // As with shared images, a missing resource lets the loop try earlier sources,
                // while a load failure throws ArgumentOutOfRangeException.
                Cursor cursor = GDICache.GetCursor(rm.Assembly, rm.BaseName + "." + name);
                if (cursor != null)
                {
                    return cursor;
                }
            }
                
            return null;
        }
        
        public static Cursor GetSharedCursor(StockCursors cursor)
        {
            ResourceAttribute[] attr = (ResourceAttribute[])cursor.GetType().GetField(cursor.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return GetSharedCursor(cursor.ToString());
            }
            else
            {
                if (attr[0].AssemblyName.Length == 0)
                {
                    return GetSharedCursor(attr[0].Name);
                }
                else
                {
                    return GDICache.GetCursor(attr[0].Assembly, attr[0].Name);
                }
            }
        }

        public static string GetString(string name)
        {
            // Null or empty names come back unchanged and are never looked up.
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
                
            // Caller-supplied managers are tried first, in the order they were added, and then the
            // base-name sources, also first to last. This is the reverse of the order used for the
            // other kinds. An empty value counts as not found.
            foreach (ResourceManager resourceManager in Stringresources2)
            {
                string str = FindStringInResourceManager(resourceManager, name);
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
            }

            foreach (StockResourceManager rm in Stringresources)
            {
                string str = FindStringInResourceManager(rm, name);
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
            }
            
            // Example: a missing "Title" yields "???Title???", so a missing key shows up in the
            // text instead of throwing.
            return string.Format("???{0}???", name);
        }
        
        private static string FindStringInResourceManager(ResourceManager resourceManager, string name)
        {
            // ResourceManager.GetString looks up the current UI culture and returns null for an
            // unknown name.
            return resourceManager.GetString(name);
        }

        public static Stream GetSound(string name)
        {
            for (int i = Soundresources.Count - 1; i >= 0; i--)
            {
                StockResourceManager rm = Soundresources[i];
                Stream stream = rm.Assembly.GetManifestResourceStream(rm.BaseName + "." + name);
                if (stream != null)
                {
                    // The returned stream is open and belongs to the caller.
                    return stream;
                }
            }
            
            return null;
        }

        public static Stream GetSound(StockSounds sound)
        {
            ResourceAttribute[] attr = (ResourceAttribute[])sound.GetType().GetField(sound.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return GetSound(sound.ToString());
            }
            else
            {
                if (attr[0].AssemblyName.Length == 0)
                {
                    return GetSound(attr[0].Name);
                }
                else
                {
                    // With an assembly name, the attribute's Name is the full manifest name in
                    // that assembly, and null comes back if it is absent.
                    Stream st = attr[0].Assembly.GetManifestResourceStream(attr[0].Name);

                    return st;
                }
            }
        }

        public static string GetResourceName(object resource)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            // Works for any value whose ToString names a public field of its own type, such as an
            // enum member. The result is the attribute's Name, or that member name if the field
            // has no attribute.
            ResourceAttribute[] attr = (ResourceAttribute[])resource.GetType().GetField(resource.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false);
            if (attr.Length == 0)
            {
                return resource.ToString();
            }
            else
            {
                return attr[0].Name;
            }
        }
        #region resources
        static StockResources()
        {
            Stringresources = new List<StockResourceManager>();
            Stringresources2 = new List<ResourceManager>();
            Imageresources = new List<StockResourceManager>();
            Cursorresources = new List<StockResourceManager>();
            Swfresources = new List<StockResourceManager>();
            Soundresources = new List<StockResourceManager>();
            try
            {
                // Hooks release at process exit and at domain unload. If subscribing fails, the
                // error is ignored and the lists are never released this way.
                AppDomain.CurrentDomain.ProcessExit += OnShutdown;
                AppDomain.CurrentDomain.DomainUnload += OnShutdown;
            }
            catch
            {
                //Can't do this in medium trust.
            }
            // Built-in sources are registered first, so any source a caller adds later for the
            // same kind is searched before them.
            AddImageResources("Zaldaren.Resources.Images", Assembly.GetExecutingAssembly());
            AddCursorResources("Zaldaren.Resources.Cursors", Assembly.GetExecutingAssembly());
            AddSoundResources("Zaldaren.Resources.Sounds", Assembly.GetExecutingAssembly());
            AddSwfResources("Zaldaren.Resources.Swfs", Assembly.GetExecutingAssembly());
		}

        
        public static void AddStringResources(ResourceManager resourceManager)
        {
            // Adding the same manager twice is allowed, and it is then searched twice.
            Stringresources2.Add(resourceManager);
        }

        public static void AddStringResources(string baseName, Assembly assembly)
        {
            Stringresources.Add(new StockResourceManager(baseName, assembly));
        }

        public static void AddImageResources(string baseName, Assembly assembly)
        {
            Imageresources.Add(new StockResourceManager(baseName, assembly));
        }

        public static void AddCursorResources(string baseName, Assembly assembly)
        {
            Cursorresources.Add(new StockResourceManager(baseName, assembly));
        }

        public static void AddSwfResources(string baseName, Assembly assembly)
        {
            Swfresources.Add(new StockResourceManager(baseName, assembly));
        }

        public static void AddSoundResources(string baseName, Assembly assembly)
        {
            Soundresources.Add(new StockResourceManager(baseName, assembly));
        }

        /// <summary>
        /// Releases each manager's cached resource sets for strings, images, cursors and sounds,
        /// then empties those four lists. After that, lookups of those kinds find nothing among the
        /// cleared sources.
        /// </summary>
        static void OnShutdown(object sender, EventArgs e)
        {
            foreach (StockResourceManager rm in Stringresources)
            {
                rm.ReleaseAllResources();
            }
            Stringresources.Clear();
            foreach (StockResourceManager rm in Imageresources)
            {
                rm.ReleaseAllResources();
            }
            Imageresources.Clear();
            foreach (StockResourceManager rm in Cursorresources)
            {
                rm.ReleaseAllResources();
            }
            Cursorresources.Clear();
            foreach (StockResourceManager rm in Soundresources)
            {
                rm.ReleaseAllResources();
            }
            Soundresources.Clear();
        }
        #endregion
	}
}
