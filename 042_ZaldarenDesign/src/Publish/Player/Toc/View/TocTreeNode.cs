/*
 * A tree node for a table-of-contents tree whose Tag decides its kind: a slide, a scene, a slide
 * draw, or a header when Tag is null. Two bit flags in one int hold the SelectChildren and
 * ShowSlideDrawContent options. A change to SelectChildren asks the owning TocTreeView to repaint
 * the node. Publish names and ids are derived from the node's Name and kind. Child nodes are
 * exposed through the ITocTreeNode interface.
 */
using System;
using Zaldaren.Design.Localization.Properties;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Player;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    [Serializable]
    public sealed class TocTreeNode : TreeNode, ITocTreeNode
    {
        private const int STATE_SELECTCHILDREN = 1;
        private const int STATE_EXPANDSLIDEDRAWER = 2;
        /// <summary>
        /// Starts with SelectChildren on; the text constructors turn it off, while the slide and
        /// scene constructors keep it on.
        /// </summary>
        private int state = STATE_SELECTCHILDREN;
        private bool enabled = true;

        private static readonly string SceneId = CommonUtils.GetUniqueKey(new Guid("6F0AB3BE-E2E3-4429-8AEA-9674DE4D3200"));
        private static readonly string SlideId = CommonUtils.GetUniqueKey(new Guid("284C3B35-89DC-4908-967D-404EF59EFBB8"));

        public TocTreeNode() : base() { }

        public TocTreeNode(string text) : base(text)
        {
            SelectChildren = false;
        }

        public TocTreeNode(string text, int imageIndex, int selectedImageIndex) : base(text, imageIndex, selectedImageIndex)
        {
            SelectChildren = false;
        }

        public TocTreeNode(ISlide slide)
        {
            Name = slide.DisplayName;
            Text = slide.DisplayName;
            Tag = slide;
        }

        public TocTreeNode(IScene scene)
        {
            Name = scene.DisplayName;
            Text = scene.DisplayName;
            Tag = scene;
            Expand();
        }

        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// True when any bit of the flag is set in state.
        /// </summary>
        private bool GetState(int flag)
        {
            return (state & flag) != 0;
        }

        private void SetState(int flag, bool value)
        {
            if (value)
                state = state | flag;
            else
                state = state & ~flag;
        }

        /// <summary>
        /// The cast needs base.Clone to return a TocTreeNode. SelectChildren is the only flag
        /// copied here.
        /// </summary>
        public override object Clone()
        {
            var copy = (TocTreeNode)base.Clone();
            copy.SelectChildren = SelectChildren;
            return copy;
        }

        private TocTreeView TocTreeView
        {
            // Null when the node is not in a tree, or when its tree is not a TocTreeView.
            get { return this.TreeView as TocTreeView; }
        }

        public Guid CorrelationGuid { get; set; }

        public bool SelectChildren
        {
            get { return GetState(STATE_SELECTCHILDREN); }
            set
            {
                // Only a real change repaints; outside a TocTreeView only the flag is stored.
                if (SelectChildren != value)
                {
                    SetState(STATE_SELECTCHILDREN, value);
                    if (TocTreeView != null)
                    {
                        TocTreeView.InvalidateNode(this);
                    }
                }
            }
        }
        
        string ITocTreeNode.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        public string OutlineNumber { get; set; }

        public bool IsScene { get { return Tag is IScene; } }

        public bool IsSlide { get { return Tag is ISlide; } }

        public bool IsSlideDraw
        {
            get { return Tag is IPlayerSlideDraw; }
        }

        public bool ShowSlideDrawContent
        {
            get { return GetState(STATE_EXPANDSLIDEDRAWER); }
            set { SetState(STATE_EXPANDSLIDEDRAWER, value); }
        }

        public bool IsHeader { get { return Tag == null; } }

        public bool IsContainer { get { return IsScene || IsHeader; } }

        /// <summary>
        /// A header returns Name unchanged. With no OutlineNumber, the first space-separated word
        /// is dropped: "1.2 Intro slide" becomes "Intro slide", and " Intro" becomes "Intro". A
        /// name without a space, such as "Intro", is returned whole.
        /// </summary>
        public string PublishName {
            get
            {
                if (IsHeader)
                {
                    return Name;
                }

                if (string.IsNullOrEmpty(OutlineNumber))
                {
                    var parts = Name.Split(' ');
                    if (parts.Length > 1)
                    {
                        var label = parts[0];
                        return Name.Substring(label.Length + 1);
                    }
                    return Name;
                }

                return Name;
            }
        }

        public string PublishId
        {
            get
            {
                // Slides, slide draws and any other node with a non-null Tag get both keys; scenes
                // and headers get only the scene key.
                if (IsScene == false && IsHeader == false)
                {
                    return $"_player.{SceneId}.{SlideId}";
                }
                return "_player." + SceneId;
            }
        }

        public bool IsHidden
        {
            // Unchecked nodes count as hidden.
            get { return Checked == false; }
        }

        public string NameInPrimaryLanguage { get; set; }

        public LocalizedString LocalizedNameString { get; set; }

        public bool HasChildren
        {
            get
            {
                // True only when there is at least one child node.
                return Nodes != null && Nodes.Count > 0;
            }
        }

        public IList<ITocTreeNode> Entries
        {
            get
            {
                // Builds a new list on each call. Every child is cast to ITocTreeNode, so a child
                // of another type throws InvalidCastException.
                var list = new List<ITocTreeNode>();
                foreach (var n in Nodes)
                {
                    list.Add((ITocTreeNode)n);
                }
                return list;
            }
        }

        bool ITocTreeNode.IsExpanded
        {
            get { return IsExpanded; }
        }
    }
}
