/*
 * Loads resources embedded in this assembly by manifest name and registers stock resources with
 * StockResources. It returns caption and ribbon XML as text, hands out raw streams and images, and
 * adds strings, images and swf files to the stock store. Enum-based image lookups read the
 * ResourceAttribute on the enum field to get a relative name. They then prefix
 * "ElbeLia.Shared.Resources." and fetch the image either by decoding the stream or through
 * GDICache.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Zaldaren.Resources;
using Resources = Zaldaren.Resources;

namespace ElbeLia.Shared
{
    /// <summary>
    /// Tags a member with a resource name and, optionally, the short name of the assembly that
    /// holds that resource.
    /// </summary>
    public sealed class ResourceAttribute : Attribute
    {
        public ResourceAttribute(string name)
        {
            Name = name;
        }

        public ResourceAttribute(string name, string assemblyName)
            : this(name)
        {
            AssemblyName = assemblyName;
        }

        /// <summary>
        /// Takes the assembly short name from resourceType, so the attribute points at the assembly
        /// that defines that type.
        /// </summary>
        public ResourceAttribute(Type resourceType, string name)
            : this(name, resourceType.Assembly.GetName().Name)
        {
        }

        public string AssemblyName { get; private set; }

        public string Name { get; private set; }

        public Assembly Assembly
        {
            get
            {
                // Only assemblies already loaded in the current domain are searched, matched by
                // short name ignoring case. If the name is empty or nothing matches, the executing
                // assembly is used instead.
                if (!string.IsNullOrEmpty(AssemblyName))
                {
                    var domain = AppDomain.CurrentDomain;
                    foreach (var item in domain.GetAssemblies())
                    {
                        if (item.GetName().Name.Equals(AssemblyName, StringComparison.OrdinalIgnoreCase))
                        {
                            return item;
                        }
                    }
                }
                return Assembly.GetExecutingAssembly();
            }
        }
    }

    public static class SR
    {
        public static string GetCaptureCaptionsXml()
        {
            string txt = string.Empty;
            // GetManifestResourceStream yields null when no resource has this exact name, so a
            // missing resource gives an empty string rather than an exception.
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElbeLia.Shared.Resources.Capture.ActionDescriptions.xml");

            if (stream != null)
            {
                
                using (var reader = new System.IO.StreamReader(stream))
                {
                    txt = reader.ReadToEnd();
                }
                stream.Close();
            }

            return txt;
        }

        public static string GetRibbonXml()
        {
            string txt = string.Empty;
            System.IO.Stream ribbonxml = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElbeLia.Shared.Resources.Ribbon.ribbon.xml");

            if (ribbonxml != null)
            {

                using (var reader = new System.IO.StreamReader(ribbonxml))
                {
                    txt = reader.ReadToEnd();
                }
                ribbonxml.Close();
            }

            return txt;
        }

        public static System.IO.Stream GetInteractionDialogRibbonXmlStream()
        {
            // The stream may be null if the resource is missing, and the caller owns and must
            // dispose it.
            System.IO.Stream ribbonxml = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ElbeLia.Shared.Resources.Ribbon.InteractionDialogRibbon.xml");
            return ribbonxml;
        }

        public static Image GetTempImage(SharedImages sharedImage)
        {
            // The enum field must carry a ResourceAttribute, because index 0 is read directly. A
            // value that is not a single named field makes GetField return null, which throws. For
            // example, a field tagged "Foo.png" resolves to "ElbeLia.Shared.Resources.Foo.png".
            return GetTempImage(((ResourceAttribute[])sharedImage.GetType().GetField(sharedImage.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false))[0].Name);
        }

        public static Image GetTempImage(string name)
        {
            
            System.IO.Stream stream = GetTempImageStream(name);
            if (stream != null)
            {
                // The stream is left open because Image.FromStream needs its source stream for the
                // image's whole lifetime.
                return Image.FromStream(stream);
            }
            return null;
        }

        public static System.IO.Stream GetTempImageStream(string name)
        {
            // Names are relative to the Resources folder of the shared namespace, using dots as
            // separators.
            name = "ElbeLia.Shared.Resources." + name;
            return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        }

        public static Image GetSharedImage(SharedImages sharedImage)
        {
            return GetSharedImage(((ResourceAttribute[])sharedImage.GetType().GetField(sharedImage.ToString()).GetCustomAttributes(typeof(ResourceAttribute), false))[0].Name);
        }

        public static Image GetSharedImage(string name)
        {
            name = "ElbeLia.Shared.Resources." + name;
            // Uses the same prefix as temp images, but the lookup goes through GDICache with this
            // assembly instead of decoding a new image from the stream.
            return GDICache.GetImage(Assembly.GetExecutingAssembly(), name);
        }

        private static void AddStockStrings()
        {
            Resources.StockResources.AddStringResources(ElbeLia.Shared.Properties.Resources.ResourceManager);
        }

        private static void AddStockImages()
        {
            Resources.StockResources.AddImageResources("ElbeLia.Shared.Resources.Stock.Images", Assembly.GetExecutingAssembly());
        }

        private static void AddStockSwfs()
        {
            StockResources.AddSwfResources("ElbeLia.Shared.Resources.Stock.Swfs", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Add any static resource not defined in this class
        /// </summary>
        public static void AddStockResources()
        {
            // Registers strings from this assembly's resource manager first, then the images and
            // swf files under the Stock resource folders.
            AddStockStrings();
            AddStockImages();
            AddStockSwfs();
        }

        /// <summary>
        /// Add stock string resources from the given resource manager
        /// </summary>
        public static void AddStockResources(ResourceManager resourceManager)
        {
            // Only strings are added here; no images or swf files are registered from this
            // overload.
            Resources.StockResources.AddStringResources(resourceManager);
        }
    }
}
