/*
 * Holds top-level slides for the clipboard as XML under a version-specific data format, and
 * rebuilds them through the reading context. When master slides are gathered, it adds to the base
 * list the master of each sub-slide's layout, resolved against the slide's project.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Document;

namespace Zaldaren.Design
{
    public sealed class SlideClipboardData : SlideBaseClipboardData<ISlide>, ISlideClipboardData
    {
        public static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(SlideClipboardData), "xml");
        
        public SlideClipboardData(IProject project, IEnumerable<ISlide> slides, bool createNewVariables = false)
            : base(project, slides, createNewVariables)
        {
            
        }

        public SlideClipboardData(string xml)
            : base(xml)
        {
        }

        protected override ISlide CreateSlideInstance(XElement element, IXContext context)
        {
            return context.CreateSlide(element);
        }

        /// <summary>
        /// Sub-slides with no layout add nothing. The list returned by the base is extended in
        /// place and then returned.
        /// </summary>
        protected override IList<IMasterSlide> GetMasterSlides(ISlide slide)
        {
            IList<IMasterSlide> masterSlides = base.GetMasterSlides(slide);

            foreach (var subSlide in slide.SubSlides)
            {
                var layout = subSlide.GetLayoutCore(slide.Project);
                if (layout != null)
                    masterSlides.Add(layout.MasterSlide);
            }

            return masterSlides;
        }
    }
}
