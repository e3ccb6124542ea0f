/*
 * Counts the slides, designs, layouts and player tabs of a presentation, either from an exported
 * XML file or from an OpenXML package. Layout counts are also kept per design so they can be
 * looked up later. The XML path takes TotalSlideCount from the document's presentation info. The
 * package path has no tabs, so it sets TotalSlideCount to the sum of the other counts.
 */
using System.Xml;
using Zaldaren.IO.PackagingShim;
using Zaldaren.Package;
using ElbeLia.Import.PowerPoint.ObjectModel;
using ElbeLia.Import.PowerPoint.OpenXml;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint;

internal sealed class PresentationCounts {
  /// <summary>
  /// Maps a design key to its layout count. The key is the "id" attribute in the XML path, or the
  /// 1-based slide master index in the package path.
  /// </summary>
  private readonly Dictionary<int, int> layoutCounts;

  private PresentationCounts() {
    this.layoutCounts = new Dictionary<int, int>();
  }

  private PresentationCounts(string xmlFile) : this() {
    CalculateCounts(xmlFile);
  }

  /// <summary>
  /// Probes numbered parts from 1 upward and stops at the first missing one. For example, if slides
  /// 1 to 3 exist, the loop ends at 4, giving SlideCount 3. A numbering gap ends the count early.
  /// </summary>
  private PresentationCounts(IPersistedPackage powerPointPackage) : this() {
    var index = 1;
    while ( powerPointPackage.PartExists(OpenXmlHelpers.GetSlideUri(index)) ) {
      index++;
    }

    SlideCount = index - 1;

    index = 1;
    var numLayouts = 0;
    while ( powerPointPackage.PartExists(OpenXmlHelpers.GetSlideMasterUri(index)) ) {
      var part = new OpenXmlPackagePart(powerPointPackage, OpenXmlHelpers.GetSlideMasterUri(index));
      var layouts = part.DocumentElement.SelectNodes("descendant::p:sldLayoutId", part.NamespaceManager);
      if ( layouts != null ) {
        layoutCounts[index] = layouts.Count;
        numLayouts += layouts.Count;
      }

      index++;
    }

    DesignCount = index - 1;
    LayoutCount = numLayouts;
    // TabCount is still 0 here, so the total is slides plus masters plus layouts.
    TotalSlideCount = TotalProcessableSlideCount;
  }

  public int DesignCount { get; private set; }

  public int SlideCount { get; private set; }

  public int LayoutCount { get; private set; }

  public int TabCount { get; private set; }

  public int TotalProcessableSlideCount => SlideCount + DesignCount + LayoutCount + TabCount;

  public int TotalSlideCount { get; private set; }

  /// <summary>
  /// Returns 0 for any design key that was never recorded.
  /// </summary>
  public int GetLayoutCount(int designId) {
    if ( layoutCounts.ContainsKey(designId) ) {
      return layoutCounts[designId];
    }

    return 0;
  }

  public static PresentationCounts FromXml(string xmlFile) {
    return new PresentationCounts(xmlFile);
  }

  /// <summary>
  /// The package is closed even when counting throws.
  /// </summary>
  public static PresentationCounts FromOpenXml(string openXmlFile) {
    var package = PackageShim.Open(openXmlFile);
    try {
      return new PresentationCounts(package);
    }
    finally {
      package.Close();
    }
  }

  private void CalculateCounts(string xmlFile) {
    var doc = new XmlDocument();
    doc.Load(xmlFile);
    var documentNode = doc.DocumentElement;
    var presentationInfo = new PresentationInfo(documentNode);
    // Here TotalSlideCount comes from the presentation info, not from the sum of the separate
    // counts.
    TotalSlideCount = presentationInfo.SlideCount;

    if ( documentNode != null ) {
      var slideNodes = documentNode.SelectNodes("descendant::Slide");
      if ( slideNodes != null ) {
        SlideCount = slideNodes.Count;
      }

      var designNodes = documentNode.SelectSingleNode("Designs").SelectNodes("Design");
      if ( designNodes != null ) {
        DesignCount = designNodes.Count;
        var totalLayouts = 0;
        foreach ( XmlNode designNode in designNodes ) {
          var designId = XmlParser.ParseAttributeAsInt(designNode, "id");
          var layoutNodes = designNode.SelectNodes("descendant::CustomLayout");
          if ( layoutNodes != null ) {
            var numLayouts = layoutNodes.Count;
            // If two designs share an id, the later one replaces the map entry, but both are added
            // to the total.
            layoutCounts[designId] = numLayouts;
            totalLayouts += numLayouts;
          }
        }

        LayoutCount = totalLayouts;
      }

      var tabNodes = documentNode.SelectSingleNode("PlayerTabs").SelectNodes("PlayerTab");
      if ( tabNodes != null ) {
        TabCount = tabNodes.Count;
      }
    }
  }
}
