/*
 * Offers a gallery tile that adds a new message slide of one fixed type to the project's messages
 * scene. Its label is the localized type name. The slide is created inside an undo group named
 * after that label, so the creation can be undone as one step.
 */
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.Storyboard;

using Properties = Zaldaren.Resources.Properties;

public sealed class BlankFeedBackSlideGalleryButton  : BlankSlideGalleryButton
{
    public BlankFeedBackSlideGalleryButton(SlideListPopup popup,MessageSlideType type) : base(popup)
    {
        this.popup = popup;
       MessageSlideType = type;
       Text = string.Format(Properties.Resources.NewXSlide, MessageSlideTypeInfo.GetName(type));
    }

    public override string HistoryText
    {
        get { return Text; }
    }

    public MessageSlideType MessageSlideType { get; set; }

    public override ISlide CreateSlide()
    {
        return DoCreateSlide();
    }

    /// <summary>
    /// Returns null and creates nothing when the current project has no messages scene. The undo
    /// group is still opened and closed in that case.
    /// </summary>
    public IMessageSlide DoCreateSlide()
    {
        IMessageSlide slide = null;

        using(ProjectProvider.Current.UndoManager.BeginUndoGrouping(HistoryText))
        {
            var messageScene = (IMessagesScene) MessagesScene.FindMessagesScene(ProjectProvider.Current);
            if(messageScene != null)
            {
                slide = new MessageSlide(messageScene.Slides, MessageSlideType);
            }
        }
        return slide;
    }
}
