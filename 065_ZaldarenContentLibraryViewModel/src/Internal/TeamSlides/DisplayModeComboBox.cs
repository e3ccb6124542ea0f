/*
 * Offers the Projects/Slides view choice. While the deleted-items folder is selected, the box is
 * disabled and reports Project whatever choice is stored. The stored choice comes back once
 * another folder is selected. Each Updated event from the injected updateable raises both Updated
 * and EnabledChanged, since a folder change can alter both Selected and Enabled.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ContentLibrary.Resources.Properties;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    sealed class DisplayModeComboBox : IDisplayModeComboBox
    {
        DisplayMode selected;
        readonly Func<bool> isDeletedItemsFolderSelected;

        public event EventHandler EnabledChanged;

        public event EventHandler Updated;

        public bool Enabled
        {
            get { return !isDeletedItemsFolderSelected(); }
        }

        public IEnumerable<Tuple<DisplayMode, string>> Values { get; }

        public DisplayMode Selected
        {
            get { return isDeletedItemsFolderSelected() ? DisplayMode.Project : selected; }
            set
            {
                // Compares against the effective value, not the stored one. While deleted items
                // are shown, setting Project is ignored, but setting Slide stores it and raises
                // Updated even though Selected still reads Project.
                if (Selected == value)
                    return;

                selected = value;
                NotifyUpdated();
            }
        }

        public bool Visible { get { return true; } }

        public string Label { get { return Zaldaren.ContentLibrary.Resources.Properties.Resources.View; } }

        public DisplayModeComboBox(Func<bool> isDeletedItemsFolderSelected, IUpdateable updateable)
        {
            this.isDeletedItemsFolderSelected = isDeletedItemsFolderSelected;

            updateable.Updated += (_, __) =>
            {
                NotifyUpdated();
                NotifyEnabledChanged();
            };

            Values = new List<Tuple<DisplayMode, string>>
            {
                Tuple.Create(DisplayMode.Project, Zaldaren.ContentLibrary.Resources.Properties.Resources.Projects),
                Tuple.Create(DisplayMode.Slide, Zaldaren.ContentLibrary.Resources.Properties.Resources.Slides)
            };

            // Project is the initial view until the user picks another.
            selected = DisplayMode.Project;
        }

        void NotifyEnabledChanged()
        {
            OnEnabledChanged(EventArgs.Empty);
        }

        void OnEnabledChanged(EventArgs eventArgs)
        {
            EnabledChanged?.Invoke(this, eventArgs);
        }

        void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }
    }
}
