/*
 * Keeps a text box's hyperlinks in a Guid-keyed table and keeps them in step with the text. The
 * static UpdateHyperlinks overloads reconcile the table against the hyperlinks a text editor finds
 * in the document: they add new entries, sync trigger link text, and remove entries and triggers
 * for links that disappeared. Validate lays the text out again in an offscreen TextEditor to
 * recompute each link's character range and hit rectangles. It caches the result against Version,
 * which MakeDirty bumps. The table also saves itself as XML item elements and reads them back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.TextStyles.Model;
using System.Collections;
using Autofac;

namespace Zaldaren.Design
{
    
    [Serializable]
	public sealed class HyperlinkTable : Zaldaren.Collections.SerializedHashtable, IHyperlinkList, IEnumerable<ITextHyperlink>, IXElementCreator
    {
        /// <summary>The element (and serialization key) the table is saved under.</summary>
        public const string LocalName = "hyperlinks";

        /// <summary>
        /// Validate works only when the source is an ITextBox; the copy and XElement constructors
        /// leave it null until Source is set.
        /// </summary>
        private IHyperlinkSource source;
        private int version;
        /// <summary>
        /// Version the rectangles were last computed for; starting at -1 against version 0 forces
        /// the first Validate to run.
        /// </summary>
        int rectversion = -1;

        public IHyperlinkSource Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        public HyperlinkTable(IHyperlinkSource source)
        {
            this.source = source;
        }

        public HyperlinkTable(HyperlinkTable other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public HyperlinkTable(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        public void CopyTo(ITextHyperlink[] array, int arrayIndex)
        {
            Values.CopyTo(array, arrayIndex);
        }

        bool IHyperlinkList.ContainsKey(Guid id)
        {
            return ContainsKey(id);
        }

        public void Validate()
        {
            ITextBox textBox = Source as ITextBox;
            if (textBox == null) return;
            // Don't need to validate
            if (this.rectversion == this.Version) return;
            // An empty table returns without recording rectversion, so every call repeats these
            // checks until links exist.
            if (this.Values.Count < 1) return;

            var frame = Size.Round(textBox.Size);
            // Negative sizes are made positive before the layout rectangle is built from the box
            // and its text margins.
            var layoutBounds = TextBoxBase.CalculateLayoutBounds(new RectangleF(0, 0, Math.Abs(frame.Width), Math.Abs(frame.Height)), textBox.GetMargins(new RectangleF(0, 0, Math.Abs(textBox.Width), Math.Abs(textBox.Height))), textBox.GetTextMargins());
            // For rotated text the layout rectangle is turned by the opposite angle (270 uses 90,
            // 90 uses 270), so the editor lays out in the unrotated frame; the link rectangles are
            // turned back below.
            switch (textBox.TextDirection)
            {
                case Enums.TextDirection.Rotated270:
                    layoutBounds = Rectangle.Round(((RectangleF)layoutBounds).RotateRectangle(90));
                    break;
                case Enums.TextDirection.Rotated90:
                    layoutBounds = Rectangle.Round(((RectangleF)layoutBounds).RotateRectangle(270));
                    break;
                default:
                    break;
            }
            using (TextEditor textEditor = new TextEditor(textBox as Zaldaren.Model.Text.ITextBaseFormat))
            {
                textEditor.LoadRtfOrState(textBox.Text, new TextStyleFactory(textBox.Slide), null);
                textEditor.Control.Document.Scale = textBox.DocumentScaleFactor;
                textEditor.Control.VerticalAlignment = textBox.VerticalAlign;
                textEditor.Control.Wrap = textBox.WrapText;
                textEditor.Control.Autofit = textBox.Autofit == Enums.Autofit.Shrink ? Zaldaren.Model.Text.TextAutofit.ShrinkText : Zaldaren.Model.Text.TextAutofit.None;
                textEditor.Control.LayoutBounds = layoutBounds;
                textEditor.Control.UpdateLayout();
                // Every link is reset before any new rectangles are added; links the document no
                // longer contains are left reset.
                foreach (ITextHyperlink item in Values)
	            {
                    item.Reset();
	            }
                foreach (var h in textEditor.Control.Document.Hyperlinks.Hyperlinks)
			    {
				    var hyperLink = this[h.Id];
				    // Document hyperlinks whose id isn't in this table are skipped.
				    if (hyperLink != null)
				    {
                        hyperLink.Start = h.Start;
					    hyperLink.Length = h.Length;
					    var bounds = h.Bounds.Select(b => 
                            {
                                // Each bound is converted to client coordinates, then, for rotated
                                // text, rotated back about the layout centre, and normalized.
                                var cb = (RectangleF)textEditor.Control.BoundsToClient(Rectangle.Round(b)); 
                                switch (textBox.TextDirection)
                                {
                                    case Enums.TextDirection.Rotated270:
                                        return ((RectangleF)Rectangle.Round(cb.RotateRectangle(90, layoutBounds.Center()))).NormalizeRectangle();
                                    case Enums.TextDirection.Rotated90:
                                        return ((RectangleF)Rectangle.Round(cb.RotateRectangle(270, layoutBounds.Center()))).NormalizeRectangle();
                                    default:
                                        return cb.NormalizeRectangle();
                                }
                            });
					    foreach (var rect in bounds)
					    {
                            hyperLink.AddRectangle(rect);
					    }
				    }
			    }
                
            }
            // Later calls skip the layout until MakeDirty changes Version.
            this.rectversion = this.Version;
        }

        public int Version
        {
            get { return this.version; }
        }

        public void MakeDirty()
        {
            // Interlocked keeps concurrent increments from being lost; any change of the value,
            // not a particular value, invalidates the cache.
            Interlocked.Increment(ref this.version);
        }

        public static void UpdateHyperlinks(ITextBox textBox)
        {
            UpdateHyperlinks(textBox, true);
        }

        /// <summary>
        /// Loads the box's EditText into a temporary editor with no style factory; the editor is
        /// disposed when done.
        /// </summary>
        public static void UpdateHyperlinks(ITextBox textBox, bool removeOldLinks)
        {
            if (textBox == null) return;
            using (TextEditor textEditor = new TextEditor())
            {
                textEditor.LoadRtfOrState(textBox.EditText, null, null);
                UpdateHyperlinks(textBox.Hyperlinks, textEditor, removeOldLinks, textBox);
            }
        }

        public static void UpdateHyperlinks(ITextBox textBox, ITextEditor textEditor)
        {
            if (textBox == null) return;
            UpdateHyperlinks(textBox.Hyperlinks, textEditor, textBox);
        }

        public static void UpdateHyperlinks(IHyperlinkList hyperLinks, ITextEditor textEditor, ITextBox textBox = null)
        {
            UpdateHyperlinks(hyperLinks, textEditor, true, textBox);
        }

        public static void UpdateHyperlinks(IHyperlinkList hyperLinks, ITextEditor textEditor, bool removeOldLinks, ITextBox textBox = null)
        {
            // Reconciles in one pass. Example: the table holds A and B, and the document holds A
            // and C. A is reset and enabled, and C is created enabled. B stays disabled and, when
            // removeOldLinks is true, is removed along with its trigger.
            if (hyperLinks == null) return;

            // Create a copy
            ITextHyperlink[] oldArray = new ITextHyperlink[hyperLinks.Count];
            // The snapshot fixes which links existed before, and lets the loops below add and
            // remove table entries without enumerating the table itself.
            hyperLinks.CopyTo(oldArray, 0);

            // Flag as not found
            foreach (var item in oldArray)
            {
                // Disabled here means not yet seen in the document; the loop re-enables every link
                // it finds.
                item.Enabled = false;
            }

            // List of bad hyper links
            var badHyperLinks = new List<Guid>();
            // The undo predicate captures this local, so it sees the assignments made inside the
            // block.
            var triggersChanged = false;
            // Update
            using (var undoBlock = ContainerFactoryBase.Container.Resolve<Zaldaren.Design.Triggers.ITriggerOperations>().BeginUpdate(() => !triggersChanged))
            {
                foreach (var h in textEditor.Control.Document.Hyperlinks.Hyperlinks)
                {
                    ITextHyperlink hyperLink = hyperLinks[h.Id];
                    if (hyperLink == null)
                    {
                        hyperLink = new TextHyperlink(h.Id);
                        hyperLinks.Add(hyperLink);
                        hyperLink.Enabled = true;
                    }
                    else
                    {
                        hyperLink.Reset();
                        hyperLink.Enabled = true;
                    }

                    // set trigger
                    var textBoxLive = textEditor.Shape as ITextBox;
                    // Trigger checks run only when the editor is bound to a live text box;
                    // otherwise no link is judged bad.
                    if (textBoxLive != null)
                    {
                        // Obtain the slide copy hyperlink
                        var slideLink = textBoxLive.Hyperlinks[h.Id];
                        if (slideLink != null)
                        {
                            // Set the guid
                            hyperLink.TriggerGuid = slideLink.TriggerGuid;
                        }
                        // The guid comes from the live box's copy of the link when it has one;
                        // otherwise it is whatever the entry already held.
                        if (textBoxLive.Triggers.FindTriggerByGuid(hyperLink.TriggerGuid) is IHyperLinkTrigger trigger)
                        {
                            if (trigger.LinkText != h.Text)
                            {
                                trigger.LinkText = h.Text;
                                ProjectFile.Current.NotifyTriggerChanged(trigger);
                                triggersChanged = true;
                            }
                        }
                        else
                        {
                            // A link whose guid doesn't resolve to an IHyperLinkTrigger is dropped
                            // from the editor's document, but its table entry stays enabled.
                            badHyperLinks.Add(hyperLink.Id);
                        }
                    }
                }
                // Remove bad ones
                if (badHyperLinks.Count > 0)
                {
                    foreach (var item in badHyperLinks)
                    {
                        textEditor.Control.Document.Hyperlinks.Remove(item);
                    }
                }
                // These are the dead ones
                if (removeOldLinks)
                {
                    foreach (ITextHyperlink oldLink in oldArray)
                    {
                        // Still disabled means the link is gone from the document. Its trigger is
                        // removed from the textBox argument, not from the live box, and only when
                        // textBox was passed.
                        if (!oldLink.Enabled)
                        {
                            // remove trigger
                            if (oldLink.TriggerGuid != Guid.Empty && textBox != null)
                            {
                                var trigger = textBox.Triggers.FindTriggerByGuid(oldLink.TriggerGuid);
                                if (trigger != null)
                                {
                                    textBox.Triggers.Remove(trigger);
                                    ProjectFile.Current.NotifyTriggerRemoved(trigger);
                                    triggersChanged = true;
                                }
                            }
                            // The entry is removed even when no trigger was found or textBox is
                            // null.
                            hyperLinks.Remove(oldLink.Id);
                        }
                    }
                }
            }
        }

        public Guid NextId()
        {
            return Guid.NewGuid();
        }

        public void Add(Guid id, ITextHyperlink hyperlink)
        {
            this[id] = hyperlink;
        }

        public void Add(ITextHyperlink link)
        {
            Add(link.Id, link);
        }

        public void Remove(Guid id)
        {
            // Removing an id that isn't present does nothing.
            if (ContainsKey(id))
                base.Remove(id);
        }

        public void Replace(Guid oldLinkId, ITextHyperlink newLink)
        {
            // The new link is stored under its own Id, which need not equal oldLinkId.
            Remove(oldLinkId);
            Add(newLink);
        }

        public ITextHyperlink this[Guid id]
        {
            get
            {
                // Reads and writes take SyncRoot; Validate and UpdateHyperlinks enumerate Values
                // without it.
                lock (SyncRoot)
                {
                    return (ITextHyperlink)base[id];
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    base[id] = value;
                }
            }
        }

        public bool Contains(ITextHyperlink hyperlink)
        {
            lock (SyncRoot)
            {
                return this.ContainsValue(hyperlink);
            }
        }

        protected override bool KeyEquals(object item, object key)
        {
            // Int keys are mapped to Guids through CommonUtils.IntToGuid, so an int key and its
            // Guid form compare equal.
            if (item is int)
                item = CommonUtils.IntToGuid((int)item);

            if (key is int)
                key = CommonUtils.IntToGuid((int)key);

            return base.KeyEquals(item, key);
        }

        private void ReadXElement(XElement xelement, IXContext context)
        {
            // Existing entries are cleared first; each item needs an id attribute and at least one
            // child element, or the cast or First throws.
            Clear();
            foreach (var item in xelement.Elements("item"))
            {
                this[(Guid)item.Attribute("id")] = context.Create<TextHyperlink>(item.Elements().First());
            }
        }

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            var element = new XElement(name);
            var e = GetEnumerator();
            while (e.MoveNext())
            {
                // Values that aren't IHyperlink are skipped, int keys are written as their Guid
                // form, and a null name lets each link use its own element name.
                if (e.Value is IHyperlink)
                    element.Add(new XElement("item",
                        new XAttribute("id", e.Key is int ? (object)CommonUtils.IntToGuid((int)e.Key) : e.Key),
                        ((IHyperlink)e.Value).CreateXElement(writer, null)));
            }
            return element;
        }

        private HyperlinkTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        IEnumerator<ITextHyperlink> IEnumerable<ITextHyperlink>.GetEnumerator()
        {
            // OfType skips any stored value that isn't an ITextHyperlink.
            return Values.OfType<ITextHyperlink>().GetEnumerator();
        }
    }
}
