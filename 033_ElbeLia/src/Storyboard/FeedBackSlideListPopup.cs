/*
 * Fills a compact popup with the messages scene's slides, filtered to one message type, plus a
 * tile for adding a slide of that type. With the type set to none, slides of every type are listed
 * under a general heading and no add tile is shown. The gallery is narrowed to fit a single row
 * when fewer than four slides match.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Storyboard;

using Properties = Zaldaren.Resources.Properties;

public sealed class FeedBackSlideListPopup : SlideListPopup
{

    protected override Size ViewPortSize
    {
        get { return new Size(325, 150); }
    }
    
    public MessageSlideType MessageSlideType { get; set; }

    public override void PopulateGallery()
    {
        Gallery.Items.Clear();

        // With no project the gallery stays empty and keeps whatever viewport size it had before.
        if(ProjectProvider.Current == null)
            return;

        string heading = MessageSlideType == MessageSlideType.none ? Properties.Resources.MessagesAndFeedback : MessageSlideTypeInfo.GetName(MessageSlideType);
        Gallery.Items.Add(new RibbonPopupHeading(heading));

        // Counts only tiles for existing slides; the add tile is not included.
        int buttons = 0;
        var messageScene = (IMessagesScene)MessagesScene.FindMessagesScene(ProjectProvider.Current);
        if(messageScene != null)
        {
            foreach(IMessageSlide slide in messageScene.Slides)
            {
                if(slide.MessageSlideType == this.MessageSlideType || MessageSlideType == MessageSlideType.none)
                {
                    var button = new SlideListGalleryButton(this, slide);
                    Gallery.Items.Add(button);
                    buttons++;
                }
            }

            if(MessageSlideType != MessageSlideType.none)
            {
                var blank = new BlankFeedBackSlideGalleryButton(this, MessageSlideType);
                Gallery.Items.Add(blank);
            }
        }

        // Adjust the viewport if there is only 1 row
        if(buttons < 4)
        {
            // The extra slot makes room for the add tile, so with 2 matching slides the width is
            // (2 + 1) * 112 = 336.
            var size = new Size((buttons + 1) * 112, 135); // 112 width + margins + blank slide
            Gallery.ViewportSize = size;
            return;
        }

        Gallery.ViewportSize = ViewPortSize;
    }
}
