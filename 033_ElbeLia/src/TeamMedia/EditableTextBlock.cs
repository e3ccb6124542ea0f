/*
 * Control whose template text box edits Text while the two-way bound IsEditing flag is set. When
 * that box becomes visible during editing, it selects the enclosing tree or list item, clears undo
 * history, takes keyboard focus and selects the text, optionally leaving the extension unselected.
 * Enter leaves edit mode, Escape undoes first, and losing focus also ends editing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia
{
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    public class EditableTextBlock : Control
    {
        public static readonly DependencyProperty IsEditingProperty =
        DependencyProperty.Register(
            nameof(IsEditing),
            typeof(bool),
            typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(
                false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MaxLengthProperty =
        DependencyProperty.Register(
            nameof(MaxLength),
            typeof(int),
            typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(
                0));

        public static readonly DependencyProperty RespectExtensionProperty =
        DependencyProperty.Register(
            nameof(RespectExtension),
            typeof(bool),
            typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(
                false));

        public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public EditableTextBlock()
        {
            // Losing focus ends editing without undoing, unlike Escape.
            LostFocus += TextBoxLostFocus;
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public bool IsEditing
        {
            get => (bool)GetValue(IsEditingProperty);
            set => SetValue(IsEditingProperty, value);
        }

        public bool RespectExtension
        {
            get => (bool)GetValue(RespectExtensionProperty);
            set => SetValue(RespectExtensionProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Requires the template to contain a TextBox named PART_TextBox.
            TextBox textBox = (TextBox)Template.FindName("PART_TextBox", this);
            textBox.KeyDown += OnKeyDown;
            textBox.IsVisibleChanged += TextBoxVisibleChanged;
        }

        private void TextBoxVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the box has just become visible and editing is active.
            if (sender is TextBox { IsVisible: true } textbox && IsEditing)
            {
                // Selecting the containing item keeps the edited row selected in a tree or list.
                var tvi = textbox.FindParent<TreeViewItem>();
                if (tvi != null)
                {
                    tvi.IsSelected = true;
                }
                var lbi = textbox.FindParent<ListBoxItem>();
                if (lbi != null)
                {
                    lbi.IsSelected = true;
                }

                // Turning IsUndoEnabled off and on clears the undo stack, so Escape's Undo cannot
                // reach text from before this edit session.
                textbox.IsUndoEnabled = false;
                textbox.IsUndoEnabled = true;

                Keyboard.Focus(textbox);

                if (RespectExtension)
                {
                    string extension = GetExtension(textbox.Text);
                    int length = extension.Length;
                    // Example: 'report.pdf' has the four-character extension '.pdf', so only
                    // 'report' is selected; a name without a dot has an empty extension and is
                    // selected whole.
                    textbox.Select(0, textbox.Text.Length - length);
                }
                else
                {
                    textbox.SelectAll();
                }
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox { IsVisible: true } textbox)
            {
                switch (e.Key)
                {
                    case Key.Return:
                        // Enter leaves edit mode without reverting; marking it handled stops the
                        // key from bubbling further.
                        IsEditing = false;
                        e.Handled = true;
                        break;
                    case Key.Escape:
                        // Escape calls Undo once before leaving edit mode.
                        textbox.Undo();
                        IsEditing = false;
                        e.Handled = true;
                        break;
                }
            }
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            IsEditing = false;
        }

        private static string GetExtension(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }

            var index = text.LastIndexOf('.');
            // The last dot wins: 'a.tar.gz' yields '.gz', while a leading dot, as in '.config',
            // makes the whole name the extension and leaves nothing selected.
            return index < 0 ? string.Empty : text.Substring(index);
        }
    }
}
