/*
 * View model behind an editor for the JavaScript that builds the xAPI actor. The editor text lives
 * outside this class and is reached only through the two delegates given to the constructor, so
 * `JavaScript` always reads the live text. The constructor seeds the editor, falling back to the
 * static mailbox template when no script is given. Each of the three insert commands goes through
 * `SetJavaScript`, which swaps in a template, records its type and closes the convert popup.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Wpf;

namespace Zaldaren.Design.Publish;

internal sealed class LrsActorJavaScriptEditorViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// Nothing is cached here; every read of `JavaScript` calls back into the editor, so typed
    /// edits are picked up.
    /// </summary>
    private readonly Func<string> getEditorText;
    private readonly Action<string> setEditorText;
    private bool convertPopupOpen;
    private ActorJavaScriptType actorJavaScriptType;

    public LrsActorJavaScriptEditorViewModel(string javaScript, ActorJavaScriptType actorJavaScriptType,
        Action<string> setEditorText, Func<string> getEditorText)
    {
        // The fallback replaces the type as well as the text, so a passed type is ignored: ("",
        // RandomAccount) yields the static mailbox template with type StaticMailbox.
        if (string.IsNullOrEmpty(javaScript))
        {
            javaScript = Properties.Resources.LrsActorStaticMailboxJavaScript;
            actorJavaScriptType = ActorJavaScriptType.StaticMailbox;
        }

        this.setEditorText = setEditorText;
        this.getEditorText = getEditorText;

        // The editor gets its text before the type is set, so the text is already in place when
        // the change notifications for the type fire.
        setEditorText.Invoke(javaScript);
        this.ActorJavaScriptType = actorJavaScriptType;

        this.XApiButtonImage = StockResources.GetSharedImage(StockImages.XApiButtonImage).ToBitmapImage();
        this.InsertStaticMailbox =
            new Command(() => SetJavaScript(Properties.Resources.LrsActorStaticMailboxJavaScript, ActorJavaScriptType.StaticMailbox));
        this.InsertStaticAccount =
            new Command(() => SetJavaScript(Properties.Resources.LrsActorStaticAccountJavaScript, ActorJavaScriptType.StaticAccount));
        this.InsertRandomAccount =
            new Command(() => SetJavaScript(Properties.Resources.LrsActorRandomAccountJavaScript, ActorJavaScriptType.RandomAccount));
    }

    /// <summary>
    /// Shared by all three insert commands; picking a template also closes the convert popup.
    /// </summary>
    private void SetJavaScript(string javaScript, ActorJavaScriptType actorJavaScriptType)
    {
        this.setEditorText.Invoke(javaScript);
        this.ActorJavaScriptType = actorJavaScriptType;
        this.ConvertPopupOpen = false;
    }

    public string JavaScript => this.getEditorText();

    public ActorJavaScriptType ActorJavaScriptType
    {
        get => actorJavaScriptType;
        private set
        {
            this.actorJavaScriptType = value;
            this.NotifyPropertyChanged(nameof(this.ActorJavaScriptType));
            // `ActorJavaScriptTypeName` is computed from the type and has no setter, so it must be
            // announced here or bound labels would go stale.
            this.NotifyPropertyChanged(nameof(this.ActorJavaScriptTypeName));
        }
    }

    public string ActorJavaScriptTypeName
    {
        get
        {
            // Any value outside the three known types throws when this is read, for example by a
            // binding.
            return ActorJavaScriptType switch
            {
                ActorJavaScriptType.StaticAccount => Properties.Resources.StaticAccount,
                ActorJavaScriptType.StaticMailbox => Properties.Resources.StaticMailbox,
                ActorJavaScriptType.RandomAccount => Properties.Resources.RandomAccount,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }

    public bool ConvertPopupOpen
    {
        get => this.convertPopupOpen;
        // Public so the view can open the popup; `SetJavaScript` sets it to false once a template
        // is chosen.
        set
        {
            this.convertPopupOpen = value;
            this.NotifyPropertyChanged(nameof(this.ConvertPopupOpen));
        }
    }

    public ICommand InsertStaticMailbox { get; }
    public ICommand InsertStaticAccount { get; }
    public ICommand InsertRandomAccount { get; }
    public BitmapImage XApiButtonImage { get; }
}
