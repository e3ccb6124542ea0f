using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.UI.SlideLayers;

/// <summary>
/// The slide layers side panel: the current slide's layers, base layer last, each with its
/// thumbnail and name and a box that locks its visibility, over a strip of new, delete, duplicate
/// and dim buttons. It changes nothing itself: every user action is raised as a request that the
/// presenter carries out, and the presenter renders the layers back.
/// </summary>
public class SlideLayers : SidePanelBase, ISlideLayersView
{
    private const int ThumbnailWidth = 64;

    private readonly ListView list = new ListView();
    private readonly ImageList thumbnails = new ImageList();
    private readonly FlowLayoutPanel buttons = new FlowLayoutPanel();
    private readonly MetroButton newButton = new MetroButton();
    private readonly MetroButton deleteButton = new MetroButton();
    private readonly MetroButton duplicateButton = new MetroButton();
    private readonly MetroCheckBox dimCheckBox = new MetroCheckBox();
    private readonly ContextMenuStrip contextMenu = new ContextMenuStrip();
    private bool rendering;
    private int suspendRender;

    public SlideLayers()
    {
        thumbnails.ImageSize = new Size(ThumbnailWidth, ThumbnailWidth * 9 / 16);
        thumbnails.ColorDepth = ColorDepth.Depth32Bit;

        list.Dock = DockStyle.Fill;
        list.View = View.Details;
        list.HeaderStyle = ColumnHeaderStyle.None;
        list.FullRowSelect = true;
        list.HideSelection = false;
        list.LabelEdit = true;
        list.CheckBoxes = true;
        list.AllowDrop = true;
        list.SmallImageList = thumbnails;
        list.Columns.Add(Properties.Resources.SlideLayer, 200);

        newButton.Text = Properties.Resources.InsertANewLayer;
        deleteButton.Text = Properties.Resources.DeleteSlideLayer;
        duplicateButton.Text = Properties.Resources.DuplicateSlideLayer;
        dimCheckBox.Text = Properties.Resources.DimNonSelectedLayers;
        foreach (Control control in new Control[] { newButton, deleteButton, duplicateButton, dimCheckBox })
        {
            control.AutoSize = true;
            buttons.Controls.Add(control);
        }

        buttons.Dock = DockStyle.Bottom;
        buttons.AutoSize = true;

        contextMenu.Items.Add(Properties.Resources.DuplicateSelectedLayer, null, (_, _) => Duplicate?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(SelectedLayers)));
        contextMenu.Items.Add(Properties.Resources.CopySelectedLayer, null, (_, _) => Copy?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(SelectedLayers)));
        contextMenu.Items.Add(Properties.Resources.PasteSlideLayer, null, (_, _) => Paste?.Invoke(this, EventArgs.Empty));
        contextMenu.Items.Add(Properties.Resources.DeleteSelectedLayer, null, (_, _) => Delete?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(SelectedLayers)));

        Controls.Add(list);
        Controls.Add(buttons);

        newButton.Click += (_, _) => New?.Invoke(this, EventArgs.Empty);
        deleteButton.Click += (_, _) => Delete?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(SelectedLayers));
        duplicateButton.Click += (_, _) => Duplicate?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(SelectedLayers));
        dimCheckBox.CheckedChanged += (_, _) =>
        {
            if (!rendering)
            {
                DimChangeRequested?.Invoke(this, new EventArgs<bool>(dimCheckBox.Checked));
            }
        };

        list.SelectedIndexChanged += (_, _) =>
        {
            if (!rendering && list.SelectedItems.Count > 0)
            {
                SelectionChangeRequested?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(SelectedLayers));
            }
        };
        list.ItemCheck += (_, e) =>
        {
            // The box shows the layer's visibility lock; clicking it asks for the lock to toggle,
            // and the next render shows the result.
            if (!rendering && list.Items[e.Index].Tag is ISlideLayer layer)
            {
                e.NewValue = e.CurrentValue;
                ToggleVisibilityLock?.Invoke(this, new EventArgs<ISlideLayer>(layer));
            }
        };
        list.BeforeLabelEdit += (_, e) =>
        {
            // The base layer keeps its name.
            if (list.Items[e.Item].Tag is ISlideLayer { BaseLayer: true })
            {
                e.CancelEdit = true;
            }
        };
        list.AfterLabelEdit += (_, e) =>
        {
            // The name is applied by the presenter, which renders it back; an empty or unchanged
            // name asks for nothing.
            e.CancelEdit = true;
            if (e.Label is { Length: > 0 } name && list.Items[e.Item].Tag is ISlideLayer layer && name != layer.Name)
            {
                EditName?.Invoke(this, new EventArgs<ISlideLayer, string>(layer, name));
            }
        };
        list.DoubleClick += (_, _) =>
        {
            var selected = SelectedLayers.ToArray();
            if (selected.Length > 0 && selected.All(layer => layer.HasProperties))
            {
                EditProperties?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(selected));
            }
        };
        list.MouseUp += (_, e) =>
        {
            if (e.Button == MouseButtons.Right && list.SelectedItems.Count > 0)
            {
                var location = e.Location;
                ShowContextMenu?.Invoke(this, new EventArgs<Action>(() => contextMenu.Show(list, location)));
            }
        };
        list.KeyDown += List_KeyDown;
        list.ItemDrag += (_, e) => list.DoDragDrop(SelectedLayers.ToArray(), DragDropEffects.Move);
        list.DragOver += (_, e) => e.Effect = e.Data.GetDataPresent(typeof(ISlideLayer[])) ? DragDropEffects.Move : DragDropEffects.None;
        list.DragDrop += (_, e) =>
        {
            if (e.Data.GetData(typeof(ISlideLayer[])) is ISlideLayer[] dragged)
            {
                var target = list.GetItemAt(list.PointToClient(new Point(e.X, e.Y)).X, list.PointToClient(new Point(e.X, e.Y)).Y);
                var index = target?.Index ?? list.Items.Count - 1;
                DragDropSlideLayer?.Invoke(this, new SlideLayerMoveEventArgs(dragged, index));
            }
        };
    }

    public event EventHandler New;
    public event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Delete;
    public event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> EditProperties;
    public event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> SelectionChangeRequested;
    public event EventHandler<EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>> MoveItemRequested;
    public event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Duplicate;
    public event EventHandler<EventArgs<ISlideLayer, string>> EditName;
    public event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Copy;
    public event EventHandler Paste;
    public event EventHandler<SlideLayerMoveEventArgs> DragDropSlideLayer;
    public event EventHandler<EventArgs<Action>> ShowContextMenu;
    public event EventHandler<EventArgs<ISlideLayer>> ToggleVisibilityLock;
    public event EventHandler<EventArgs<bool>> DimChangeRequested;

    public bool NewDeleteDuplicateDimVisible
    {
        set => buttons.Visible = value;
    }

    public bool CanEdit
    {
        set
        {
            list.LabelEdit = value;
            newButton.Enabled = value;
        }
    }

    public bool CanDelete
    {
        set => deleteButton.Enabled = value;
    }

    public bool CanDuplicate
    {
        set => duplicateButton.Enabled = value;
    }

    public bool Dim
    {
        set
        {
            rendering = true;
            dimCheckBox.Checked = value;
            rendering = false;
        }
    }

    private IEnumerable<ISlideLayer> SelectedLayers => list.SelectedItems.Cast<ListViewItem>().Select(item => (ISlideLayer)item.Tag).ToList();

    public void SetSelectedItem(ISlideLayer selectedItem) => SetSelectedItems(selectedItem == null ? Array.Empty<ISlideLayer>() : new[] { selectedItem });

    public void SetSelectedItems(IEnumerable<ISlideLayer> selectedItems)
    {
        var identifiers = new HashSet<Guid>(selectedItems.Select(layer => layer.Identifier));
        rendering = true;
        try
        {
            foreach (ListViewItem item in list.Items)
            {
                item.Selected = identifiers.Contains(((ISlideLayer)item.Tag).Identifier);
            }
        }
        finally
        {
            rendering = false;
        }
    }

    public void RenderItems(ISlideLayerManager controller)
    {
        if (controller == null || suspendRender > 0)
        {
            return;
        }

        var selected = new HashSet<Guid>(SelectedLayers.Select(layer => layer.Identifier));
        rendering = true;
        list.BeginUpdate();
        try
        {
            list.Items.Clear();
            thumbnails.Images.Clear();
            foreach (var layer in controller.SlideLayers)
            {
                var image = layer.ThumbnailFactory?.Invoke(ThumbnailWidth, () => BeginInvokeIfCreated(() => Invalidate(true)));
                if (image != null)
                {
                    thumbnails.Images.Add(image);
                }

                var name = layer.BaseLayer ? string.Format("{0} {1}", layer.Name, Properties.Resources.ParenthesesBaseLayer) : layer.Name;
                list.Items.Add(new ListViewItem(name, image != null ? thumbnails.Images.Count - 1 : -1)
                {
                    Tag = layer,
                    Checked = layer.VisibilityLocked,
                    Selected = selected.Contains(layer.Identifier)
                });
            }

            dimCheckBox.Checked = controller.Dim;
        }
        finally
        {
            list.EndUpdate();
            rendering = false;
        }
    }

    public void SuspendRender() => suspendRender++;

    public void ResumeRender(ISlideLayerManager controller)
    {
        if (suspendRender > 0)
        {
            suspendRender--;
        }

        RenderItems(controller);
    }

    public void ShowDialog(DialogType dialogType)
    {
        if (dialogType == DialogType.SlideLayerNameMustBeUnique)
        {
            MessageBoxEx.ShowWarning(Properties.Resources.SlideLayerNameMustBeUnique, MessageBoxButtons.OK);
        }
    }

    public void EndNameEdit()
    {
        // A label still being edited is ended by giving the list the focus back.
        if (list.ContainsFocus)
        {
            list.Focus();
        }
    }

    public void ResizeToFit()
    {
        if (list.Columns.Count > 0)
        {
            list.Columns[0].Width = Math.Max(0, list.ClientSize.Width - 1);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        ResizeToFit();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            contextMenu.Dispose();
            thumbnails.Dispose();
        }

        base.Dispose(disposing);
    }

    private void List_KeyDown(object sender, KeyEventArgs e)
    {
        var selected = SelectedLayers.ToArray();
        switch (e.KeyData)
        {
            case Keys.Delete:
                Delete?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(selected));
                break;
            case Keys.F2 when list.SelectedItems.Count == 1:
                list.SelectedItems[0].BeginEdit();
                break;
            case Keys.Control | Keys.C:
                Copy?.Invoke(this, new EventArgs<IEnumerable<ISlideLayer>>(selected));
                break;
            case Keys.Control | Keys.V:
                Paste?.Invoke(this, EventArgs.Empty);
                break;
            case Keys.Control | Keys.Up:
                MoveItemRequested?.Invoke(this, new EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>(SlideLayerMoveOperation.Up, selected));
                break;
            case Keys.Control | Keys.Down:
                MoveItemRequested?.Invoke(this, new EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>(SlideLayerMoveOperation.Down, selected));
                break;
            case Keys.Control | Keys.Shift | Keys.Up:
                MoveItemRequested?.Invoke(this, new EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>(SlideLayerMoveOperation.Top, selected));
                break;
            case Keys.Control | Keys.Shift | Keys.Down:
                MoveItemRequested?.Invoke(this, new EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>(SlideLayerMoveOperation.Bottom, selected));
                break;
            default:
                return;
        }

        e.Handled = true;
    }

    private void BeginInvokeIfCreated(Action action)
    {
        if (IsHandleCreated && !IsDisposed)
        {
            BeginInvoke(action);
        }
    }
}
