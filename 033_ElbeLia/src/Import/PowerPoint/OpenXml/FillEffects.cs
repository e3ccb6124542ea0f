/*
 * Collects the fill overlays of a shape's a:effectLst into a list. FromParentNode finds the
 * a:effectLst child and parses each a:fillOverlay with FillOverlayEx.FromNode. It creates the
 * FillEffects object only once a first overlay parses. A shape with no effect list, or with no
 * overlays that parse, therefore yields null rather than an empty instance.
 */
using System.Collections.Generic;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class FillEffects
    {
        private readonly List<FillOverlayEx> filloverlays = new List<FillOverlayEx>();

        /// <summary>
        /// Returns the backing list itself rather than a copy. Later AddFillOverlay or
        /// ClearFillOverlays calls show through an enumerable a caller still holds, and changing
        /// the list while it is being enumerated throws.
        /// </summary>
        public IEnumerable<FillOverlayEx> FillOverlays
        {
            get
            {
                return this.filloverlays;
            }
        }

        public int Count
        {
            get
            {
                if (this.filloverlays == null)
                {
                    return 0;
                }

                return this.filloverlays.Count;
            }
        }

        public void ClearFillOverlays()
        {
            this.filloverlays.Clear();
        }

        public void AddFillOverlay(FillOverlayEx fillOverlay)
        {
            this.filloverlays.Add(fillOverlay);
        }

        public static FillEffects FromParentNode(XmlNode shapeNode, OpenXmlPackagePart package, string workingDirectory)
        {
            FillEffects result = null;
            var effectsNode = shapeNode.SelectSingleNode("a:effectLst", package.NamespaceManager);
            if (effectsNode != null)
            {
                // Only direct a:fillOverlay children of a:effectLst are read, in document order;
                // overlays for which FromNode returns null are skipped.
                var fillOverlays = effectsNode.SelectNodes("a:fillOverlay", package.NamespaceManager);
                if (fillOverlays != null)
                {
                    foreach (XmlNode fillOverlayNode in fillOverlays)
                    {
                        var filloverlay = FillOverlayEx.FromNode(fillOverlayNode, package, workingDirectory);
                        if (filloverlay != null)
                        {
                            if (result == null)
                            {
                                result = new FillEffects();
                            }

                            result.AddFillOverlay(filloverlay);
                        }
                    }
                }
            }

            return result;
        }
    }
}
