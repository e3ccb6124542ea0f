using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// One filter of the voice lists: its options start with the "all" option, and a voice passes when
/// that option is selected or when the voice's property equals the selected option's value.
/// SelectionChanged carries the option selected before.
/// </summary>
internal class VoiceFilter : NotifyPropertyChangedSource
{
    private VoiceFilterOption selectedOption;
    private bool isEnabled = true;

    public event EventHandler<VoiceFilterOption> SelectionChanged;

    public string Display { get; }

    public string Key { get; }

    public Func<VoiceBase, string> PropertyAccessor { get; }

    public List<VoiceFilterOption> Options { get; } = new();

    public VoiceFilterOption SelectedOption
    {
        get => selectedOption;
        set
        {
            var previousOption = selectedOption;
            if (!SetField(ref selectedOption, value))
            {
                return;
            }

            SelectionChanged?.Invoke(this, previousOption);
        }
    }

    public bool IsEnabled
    {
        get => isEnabled;
        set => SetField(ref isEnabled, value);
    }

    public VoiceFilter(string display, string key, Func<VoiceBase, string> propertyAccessor)
    {
        Display = display;
        Key = key;
        PropertyAccessor = propertyAccessor;
        Options.Add(VoiceFilterOption.CreateAllOption(Properties.Resources.AiVoiceFilterAll));
    }

    /// <summary>
    /// Options with a value already listed are skipped.
    /// </summary>
    public void AddOption(VoiceFilterOption option)
    {
        if (Options.Any(o => o.Value == option.Value))
        {
            return;
        }

        Options.Add(option);
        NotifyPropertyChanged(nameof(Options));
    }

    /// <summary>
    /// Keeps the "all" option and puts the given options after it; the selection stays when its
    /// value is still offered, else the "all" option is selected.
    /// </summary>
    public void ReplaceOptions(IEnumerable<VoiceFilterOption> options)
    {
        var selectedValue = SelectedOption?.Value;
        Options.RemoveAll(o => !o.IsAll);
        foreach (var option in options)
        {
            AddOption(option);
        }

        NotifyPropertyChanged(nameof(Options));
        SelectedOption = Options.FirstOrDefault(o => !o.IsAll && o.Value == selectedValue) ?? Options[0];
    }

    public virtual bool IsMatch(VoiceBase voice)
    {
        if (SelectedOption is null or { IsAll: true })
        {
            return true;
        }

        return PropertyAccessor is not null && PropertyAccessor(voice) == SelectedOption.Value;
    }
}
