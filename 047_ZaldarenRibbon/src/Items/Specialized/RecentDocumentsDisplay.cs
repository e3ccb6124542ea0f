/*
 * Shows the recent documents from a RecentDocumentsManager as a vertical column of buttons, one
 * per document, with heading widgets between groups when any document has a group. RefreshList
 * rebuilds the whole list at construction and whenever the manager raises DocumentsListChanged. If
 * that event arrives while the widget has no host, the rebuild waits until OnAddedToHost.
 * Activating a button raises LoadDocument with the DocumentInformation kept in the button's Tag.
 * When no document is grouped, one heading holding the widget's Text is painted directly, and
 * GetLayoutRectangle moves the buttons down below it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

#endregion

namespace Zaldaren.Ribbon.Items.Specialized
{
	internal class RecentDocumentsDisplay
		: ScrollableStripLayout
	{
		#region Constants

		/// <summary>
		/// CreateAccessibleName removes this suffix from the end of a title, but the visible button
		/// text keeps it.
		/// </summary>
		private const string LauncherSuffix = "~^";

		#endregion

		#region Events

		public event DocumentInformationEventHandler LoadDocument;

		#endregion

		#region Fields

		private readonly RecentDocumentsManager documents;
		/// <summary>
		/// Set when the manager's list changes while there is no host control, and checked by
		/// OnAddedToHost to catch up on the missed rebuild.
		/// </summary>
		private bool documentsChanged;
		private bool allowScrolling;
		/// <summary>
		/// True when at least one document has a non-empty Group. RefreshList sets it, and
		/// DrawForeground and GetLayoutRectangle both read it to choose between per-group heading
		/// items and the single painted heading.
		/// </summary>
		private bool isGrouped;

		#endregion

		#region Constructor

		public RecentDocumentsDisplay(RecentDocumentsManager documents)
		{
			this.documents = documents;
			// Dispose removes this handler again; otherwise the manager's event would keep
			// referring to a disposed widget.
			documents.DocumentsListChanged += OnDocumentsChanged;
			LayoutDirection = Ribbon.LayoutDirection.Vertical;
			ItemSpacing = 0;
			Text = "Recent Documents";
			RefreshList();
		}

		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches button handlers and disposes the generated children before the manager
				// subscription is dropped.
				Clear();
				documents.DocumentsListChanged -= OnDocumentsChanged;
			}

			base.Dispose(disposing);
		}

		protected override bool IsScrollingEnabled()
		{
			return allowScrolling;
		}

		protected override void DrawForeground(RenderingContext context)
		{
			base.DrawForeground(context);

			// A grouped list gets its headings as RecentDocumentsHeading items, so the single top
			// heading is painted only for an ungrouped list.
			if (isGrouped) return;
			var headingBounds = BoundsWithoutPadding;
			headingBounds.Height = RecentDocumentsHeading.HeadingHeight;
			RecentDocumentsHeading.Draw(context, headingBounds, Text, Font, GetDrawState(), false);
		}

		protected override Rectangle GetLayoutRectangle()
		{
			var retVal = base.GetLayoutRectangle();
			if (!isGrouped)
			{
				// With HeadingHeight 23 and HeadingBelow 4, the layout area starts 27 pixels lower
				// and is 27 pixels shorter, so the buttons sit below the painted heading.
				retVal.Y += RecentDocumentsHeading.HeadingHeight + RecentDocumentsHeading.HeadingBelow;
				retVal.Height -= RecentDocumentsHeading.HeadingHeight + RecentDocumentsHeading.HeadingBelow;
			}
			return retVal;
		}

		#endregion

		#region Protected Methods

		protected virtual void OnLoadDocument(DocumentInformationEventArgs e)
		{
			if (LoadDocument != null) LoadDocument(this, e);
		}

		#endregion

		#region Private Methods

		private void OnDocumentsChanged(object sender, EventArgs e)
		{
			// With no host control the list is not rebuilt now; the flag records that the change
			// is pending.
			if (HostControl == null)
			{
				documentsChanged = true;
				return;
			}
			RefreshList();
		}

		protected override void OnAddedToHost(SandRibbonControlBase hostControl)
		{
			base.OnAddedToHost(hostControl);
			if (documentsChanged) RefreshList();
		}


		private void Clear()
		{
			// Items are copied first so the collection can be emptied before each item is unhooked
			// and disposed, instead of changing it while iterating.
			var items = new WidgetBase[Items.Count];
			Items.CopyTo(items, 0);
			Items.Clear();
			foreach (var item in items)
			{
				var button = item as Button;
				if (button != null)
					button.Activate -= OnButtonActivate;
				item.Dispose();
			}
		}

		private void RefreshList()
		{
			Clear();
			isGrouped = documents.Documents.Any(document => document.Group.Length > 0);
			string currentGroup = null;
			foreach (var document in documents.Documents)
			{
				// A heading is added whenever a document's group differs from the previous one's,
				// so neighbouring documents share a heading, and a group that comes back later
				// gets a second one. Only the first heading, added while currentGroup is still
				// null, gets isFirstGroup true.
				if (isGrouped && document.Group != currentGroup)
				{
					Items.Add(new RecentDocumentsHeading(document.Group, currentGroup == null));
					currentGroup = document.Group;
				}

				var button = new Button(document.Title);
				// The group is put in the accessible name only when the list is grouped.
				button.AccessibleName = CreateAccessibleName(document.Title, isGrouped ? document.Group : string.Empty);
				button.Padding = new WidgetEdges(8, 3, 8, 3);
				if (document.ToolTip.Length > 0)
					button.ToolTip = new SuperToolTip(document.ToolTip);
				button.Tag = document;
				button.Activate += OnButtonActivate;
				Items.Add(button);
			}
		}

		internal static string CreateAccessibleName(string title, string group)
		{
			if (title.EndsWith(LauncherSuffix, StringComparison.Ordinal))
				title = title.Substring(0, title.Length - LauncherSuffix.Length);

			StringBuilder builder = new StringBuilder(title.Length);
			for (int index = 0; index < title.Length; index++)
			{
				// An ampersand followed by another character is skipped and the next character
				// kept, so "&&" becomes "&" and a trailing lone "&" stays. For example,
				// ("Re&port~^", "Work") gives "Work, Report".
				if (title[index] == '&' && index + 1 < title.Length) index++;
				builder.Append(title[index]);
			}
			return group.Length > 0 ? group + ", " + builder : builder.ToString();
		}

		#endregion

		#region Event Handlers

		private void OnButtonActivate(object sender, EventArgs e)
		{
			var button = (Button)sender;
			var document = (DocumentInformation)button.Tag;
			OnLoadDocument(new DocumentInformationEventArgs(document));
		}

		#endregion

		#region Public Properties

		public bool AllowScrolling
		{
			get { return allowScrolling; }
			set
			{
				allowScrolling = value;
				// Turning scrolling on or off changes how the strip sizes itself, so it must be
				// measured again.
				InvalidateMeasure();
			}
		}

		#endregion
	}
}
