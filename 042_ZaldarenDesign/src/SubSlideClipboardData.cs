using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Design;

/// <summary>
/// Represents data copied from a sub slide
/// </summary>
public sealed class SubSlideClipboardData : SlideBaseClipboardData<ISubSlide>, ISubSlideClipboardData
{
    /// <summary>
    /// The windows data format for the sub slide XML data
    /// </summary>
    public static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(SubSlideClipboardData), "xml");

    /// <summary>   
    /// Creates new data from the collection of subslides and project
    /// </summary> 
    /// <param name="project"></param>
    /// <param name="subSlides"></param>
    public SubSlideClipboardData(IProject project, IEnumerable<ISubSlide> subSlides)
        : base(project, subSlides, false)
    { }

    /// <summary>
    /// Creates a new data from an existing xml data 
    /// </summary>
    /// <param name="xml"></param>
    public SubSlideClipboardData(string xml) : base(xml)
    { }

    /// <summary>
    /// The element is created through the context so that the layer is built by the same factory
    /// used for project loading.
    /// </summary>
    protected override ISubSlide CreateSlideInstance(XElement element, IXContext context)
    {
        return context.Create<ISubSlide>(element);
    }
}
