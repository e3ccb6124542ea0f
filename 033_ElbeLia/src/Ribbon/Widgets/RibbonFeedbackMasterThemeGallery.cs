/*
 * Gallery of the theme combinations used across a project's slides. LoadThemes disposes the old
 * buttons and builds one button per distinct colours-and-fonts pair across all slides in all
 * scenes. Choosing a button copies its colours, fonts and text styles into the FormatterContext
 * overrides, re-marks the current button and raises ThemeSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Theme;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
    internal sealed class RibbonFeedbackMasterThemeGallery : RibbonGallery
    {
        public event EventHandler ThemeSelected;

        internal RibbonFeedbackMasterThemeGallery()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Stretch = true;
            ViewportSize = new Size(300, 56);
        }

        internal void LoadThemes(IProject project)
        {
            // Old buttons own thumbnail bitmaps, so they are disposed before new ones are built.
            ClearItems();

            Dictionary<Tuple<object, object>, FeedbackMasterThemeGalleryButton> lookup = new Dictionary<Tuple<object, object>, FeedbackMasterThemeGalleryButton>();

            foreach (var slide in project.GetAllScenes().SelectMany(scene => scene.Slides)) {
                // Slides are grouped by their colours and fonts, so only equal combinations
                // share one button.
                var themeKey = Tuple.Create<object, object>(slide.Colors, slide.Fonts);
                
                FeedbackMasterThemeGalleryButton button;
                if (lookup.TryGetValue(themeKey, out button))
                {
                    button.AddSlide(slide);

                }
                else
                {
                    lookup.Add(themeKey, new FeedbackMasterThemeGalleryButton(this, slide));
                }
            }

            // A project with no slides leaves the gallery empty.
            Items.AddRange(lookup.Values.ToArray());
        }

        internal void UpdateSelection()
        {
            foreach (FeedbackMasterThemeGalleryButton button in Items)
            {
                // A button is current only when both its colours and its fonts equal the active
                // overrides.
                button.Current = button.Colors.Equals(FormatterContext.ThemeColorsOverride) && button.Fonts.Equals(FormatterContext.ThemeFontsOverride);
            }
        }

        internal void NotifyButtonSelected(FeedbackMasterThemeGalleryButton button)
        {
            FormatterContext.ThemeColorsOverride = button.Colors;
            FormatterContext.ThemeFontsOverride = button.Fonts;
            FormatterContext.TextStylesOverride = button.TextStyles;

            // Current marks are refreshed before ThemeSelected fires, so handlers see the updated
            // state.
            UpdateSelection();

            this.ThemeSelected?.Invoke(this, EventArgs.Empty);
        }

        private void ClearItems()
        {
            if (Items.Count <= 0)
                return;

            // Items are copied out and the list cleared before disposing, so no disposed widget is
            // left in Items.
            var items = new Zaldaren.Ribbon.Items.WidgetBase[Items.Count];
            Items.CopyTo(items, 0);
            Items.Clear();

            foreach (IDisposable item in items.OfType<IDisposable>()) {
                item.Dispose();
            }
        }
    }
}
