/*
 * Presents a list model of shortcut models as a collection of IShortcut items. The base collection
 * asks CreateChildItem to wrap each child model in a Shortcut, and ToString joins the items' own
 * text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Collections;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Serialization;
using Zaldaren.Runtime.Serialization;
using CaptureModel = Zaldaren.DataModel.Storyline.Recording.Actions.KeyboardTypingActionShortCutListModel;
using Zaldaren.Ranges;
using Zaldaren.DataModel.Storyline.Recording.Actions;

using ShortcutModel = Zaldaren.DataModel.Storyline.Recording.ShortcutModel;

namespace Zaldaren.Capture.DataModel.InputEvents {
    [Serializable]
    public sealed class Shortcuts : ModelCollectionBase<CaptureModel, ShortcutModel, IShortcut>, IShortcuts {

        public Shortcuts() {
        }

        public Shortcuts(CaptureModel model) : base(model) {
        }

        /// <summary>
        /// Every child model is wrapped in a new Shortcut.
        /// </summary>
        protected override IShortcut CreateChildItem(ShortcutModel childModel) {
            return new Shortcut(childModel);
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();

            bool first = true;
            // Append(object) calls each Shortcut's ToString, and a ", " goes between items only.
            // For example, two shortcuts give "Control + S, Shift + A".
            foreach (IShortcut shortcut in this) {
                if (first) {
                    first = false;
                }
                else {
                    sb.Append(", ");
                }
                sb.Append(shortcut);
            }

            return sb.ToString();
        }

    }
}
