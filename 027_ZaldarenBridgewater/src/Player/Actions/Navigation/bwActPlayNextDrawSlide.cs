/*
 * Navigation action without data. After the base slide-map step, it records an action-type link
 * named by its node name with an empty last argument.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.SlideMap;


namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Summary description for bwActPlayNextDrawSlide.
    /// </summary>
    public sealed class bwActPlayNextDrawSlide : bwActNavigation
    {
        public const string XML_NODE_NAME = "playnextdrawslide";

        public bwActPlayNextDrawSlide()
            : base()
        {
        }

        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);
            // Passes String.Empty because the action holds no reference to record.
            slideRef.AddSlideLink(new bwSlideMapLink(XML_NODE_NAME, eSlideMapLinkType.action, String.Empty));
        }
    }
}
