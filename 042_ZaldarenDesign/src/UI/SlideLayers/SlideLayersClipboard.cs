using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.SlideLayers
{
    /// <summary>
    /// The clipboard that the program's copy, cut, paste and duplicate commands use while the layers
    /// panel has the focus: they act on the selected layers of the selected slide.
    /// </summary>
    public sealed class SlideLayersClipboard : ISlideLayersClipboard
    {
        public SlideLayersClipboard(ISlideLayerController controller, ISlideLayerSelection selection)
        {
            ClipboardContext = new LayersClipboard(controller, selection);
        }

        public IClipboard ClipboardContext { get; }

        private sealed class LayersClipboard : IClipboard
        {
            private readonly ISlideLayerController controller;
            private readonly ISlideLayerSelection selection;

            public LayersClipboard(ISlideLayerController controller, ISlideLayerSelection selection)
            {
                this.controller = controller;
                this.selection = selection;
            }

            public event EventHandler? ClipboardChanged;

            public bool CanCopy => SelectedLayers.Any();

            public bool CanDuplicate => SelectedLayers.Any(layer => !layer.BaseLayer);

            public bool CanPaste => controller.Selected != null && ClipboardEx.GetDataObject() is { } data && data.ContainsSubSlides();

            public bool CanCut => CanCopy && controller.Selected?.CanDeleteSelection == true;

            private List<ISlideLayer> SelectedLayers
            {
                get
                {
                    var selected = new HashSet<Guid>(selection.Selected.Select(timeManager => timeManager.Guid));
                    return controller.Selected?.SlideLayers.Where(layer => selected.Contains(layer.Identifier)).ToList() ?? new List<ISlideLayer>();
                }
            }

            public void Copy()
            {
                controller.Selected?.Copy(SelectedLayers);
                ClipboardChanged?.Invoke(this, EventArgs.Empty);
            }

            public void Duplicate() => controller.Selected?.Duplicate(SelectedLayers.Where(layer => !layer.BaseLayer).ToList());

            public bool Paste(PasteFormatting pasteFormatting)
            {
                if (!CanPaste)
                {
                    return false;
                }

                controller.Selected!.Paste();
                return true;
            }

            public void Cut()
            {
                var layers = SelectedLayers;
                controller.Selected?.Copy(layers);
                ClipboardChanged?.Invoke(this, EventArgs.Empty);
                controller.Selected?.Delete(layers);
            }
        }
    }
}
