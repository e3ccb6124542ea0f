/*
 * Designer for a ribbon chunk, a strip layout that cannot itself be placed in a strip. Initialize
 * caches the designer host and change service, then turns the border off after base
 * initialization.
 */
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace Zaldaren.Ribbon.Design
{
    internal class RibbonChunkDesigner : StripLayoutDesigner
    {
        IDesignerHost designerHost;
        IComponentChangeService changeService;

        public RibbonChunkDesigner()
        {
            AllowPlaceInStrip = false;
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            DrawBorder = false;
        }
    }
}
