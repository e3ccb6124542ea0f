/*
 * Dialog window that stores a caller-supplied callback and runs it when its learn-more button is
 * clicked.
 */
using System;
using System.Windows;
using Zaldaren.Wpf.View;

namespace ElbeLia.Localization;

public partial class HowToEditMultiLangDialog : DialogWindow
{
    private readonly Action learnMoreAction;

    public HowToEditMultiLangDialog(Action learnMoreAction)
    {
        this.learnMoreAction = learnMoreAction;
        InitializeComponent();
    }

    /// <summary>
    /// A null callback makes the click do nothing.
    /// </summary>
    private void LearnMoreBtn_OnClick(object sender, RoutedEventArgs e) => this.learnMoreAction?.Invoke();
}
