/*
 * Provides design-time behavior for a single ribbon tab. It registers the tab's root widget as a
 * nested component named "ChunkStrip" and offers an "Add Chunk" verb. It paints a help text into
 * the free space to the right of the rightmost chunk. The tab is locked on the design surface, and
 * a new tab starts with one chunk, added through the same handler as the verb.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Design.Controls {
   internal class RibbonTabDesigner : ControlHostDesigner {
      //Fields
      private DesignerVerbCollection customVerbs;
      private static readonly string helpText = "To add items to any container, right-click it and choose the type of item you would like to add.\r\n\r\nTo create more complex layouts, use the LayoutDirection property together with nested StripLayout controls.";
      private IDesignerHost designerHost;
      private IComponentChangeService changeService;
      //Methods
      public override void Initialize(IComponent component) {
         base.Initialize(component);
         this.designerHost = (IDesignerHost)this.GetService(typeof(IDesignerHost));
         this.changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
         // The linear search keeps the root widget from being added to the nested container a
         // second time when it is already present.
         INestedContainer container = (INestedContainer)this.GetService(typeof(INestedContainer));
         if(container != null) {
            bool found = false;
            for(int i = 0; i < container.Components.Count; i++) {
               if(container.Components[i] == this.RibbonTab.RootWidget) {
                  found = true;
                  break;
               }
            }
            if(found == false) {
               container.Add(this.RibbonTab.RootWidget, "ChunkStrip");
            }
         }
      }
      protected override void OnPaintAdornments(PaintEventArgs pe) {
         // maxWidth ends as the rightmost edge among all chunks, or 0 when there are none; the
         // help area runs from there to the tab's right edge.
         int maxWidth = 0;
         foreach(WidgetBase chunk in RibbonTab.Chunks) {
            maxWidth = Math.Max(maxWidth, chunk.Bounds.Right);
         }
         Rectangle rect = new Rectangle(maxWidth, 0, this.RibbonTab.ClientRectangle.Width - maxWidth, this.RibbonTab.ClientRectangle.Height);
         // Text is drawn only when the free area is wider than 100 and taller than 50. It is then
         // shrunk by 20 on each side and 10 at top and bottom: with a 600 by 90 tab whose chunks
         // end at 250, the 350 by 90 area becomes 310 by 70 at (270, 10).
         if(rect.Width > 100 && rect.Height > 50) {
            rect.Inflate(-20, -10);
            using(TextFormattingInformation format = TextFormattingInformation.CreateFormattingInformation(false, true, System.Drawing.StringAlignment.Near, false)) {
               IndependentText.DrawText(pe.Graphics, helpText, this.RibbonTab.Font, rect, format, SystemColors.ControlText);
            }
         }
         base.OnPaintAdornments(pe);
      }
      //Properties
      public override SelectionRules SelectionRules {
         // Visible but Locked, so the tab cannot be moved or resized on the design surface.
         get {
            return SelectionRules.Visible | SelectionRules.Locked;
         }
      }
      public override DesignerVerbCollection Verbs {
         get {
            // Built once on first access and merged into the base verbs, as in the ribbon's
            // designer.
            if(this.customVerbs == null) {
               this.customVerbs = new DesignerVerbCollection(new DesignerVerb[] {
                  new DesignerVerb("Add Chunk",new EventHandler(this.OnAddChunk))
               });
               base.Verbs.AddRange(this.customVerbs);
            }
            return base.Verbs;
         }
      }
      [Obsolete]
      public override void OnSetComponentDefaults() {
         base.OnSetComponentDefaults();
         OnAddChunk(null, null);
      }
      //Properties
      private RibbonTab RibbonTab {
         get {
            return this.Control as RibbonTab;
         }
      }
      /// <summary>
      /// Each call adds one more chunk, grouped with its defaults and the Chunks change
      /// notifications in one transaction; unlike the ribbon's verb handlers, the current selection
      /// is left as it is.
      /// </summary>
      private void OnAddChunk(object sender, EventArgs e) {
         DesignerTransaction transaction = designerHost.CreateTransaction("Add Chunk");
         RibbonChunk widget = (RibbonChunk)DesignerUtilities.CreateWidget(typeof(RibbonChunk), designerHost);
         ((ComponentDesigner)designerHost.GetDesigner(widget)).OnSetComponentDefaults();
         this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Component)["Chunks"]);
         this.RibbonTab.Chunks.Add(widget);
         this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Component)["Chunks"], null, null);
         transaction.Commit();
      }
   }
}
