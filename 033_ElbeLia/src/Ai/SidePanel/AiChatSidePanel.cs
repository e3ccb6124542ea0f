/*
 * Hosts a chat control resolved from the Autofac container inside a side panel, re-raises the
 * control's completion event as the panel's own, and tells the control whenever the panel is
 * shown. The constructor subscribes to the control's event, gives the control a way to read the
 * panel's visibility and sets the control as the panel's content.
 */
using System;
using System.Windows;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.AI.Chat.UI.View;
using ElbeLia.Commands;
using Zaldaren.Windows.Forms;
using Autofac;

namespace ElbeLia.Ai.SidePanel
{
    /// <summary>
    /// Side panel that hosts the Zaldaren AI chat.
    /// </summary>
    internal sealed class AiChatSidePanel : WpfElementHostSidePanel
    {
        private readonly IChatControl assistantControl;

        public override int HeaderTotalHeight => 42;
        public override bool CanCollapse => false;
        public override string FloatingStateSetting => "AiChatSidePanelState";

        /// <summary>
        /// Raised when the chat control reports a completed chat.
        /// </summary>
        public event EventHandler ChatCompleted;

        public AiChatSidePanel()
        {
            assistantControl = ContainerFactoryBase.Container.Resolve<IChatControl>();
            assistantControl.ChatCompleted += ChatControl_ChatCompleted;
            // The lambda reads Visible each time it is called, so the control always sees the
            // panel's current visibility rather than its value during construction.
            assistantControl.SidePaneIsVisible = () => Visible;
            // This cast needs the resolved IChatControl implementation to also be a WPF UIElement;
            // any other type throws InvalidCastException here.
            Content = (UIElement)assistantControl;
            Command = Zaldaren.Design.Commands.Command.GetCommand<SidePanelAiChatCommand>();
            Callout = new FeatureBadgeOnlyCallout(FeatureBadgeType.Beta, Zaldaren.InProductContentId.AiAssistant);
        }

        private void ChatControl_ChatCompleted(object sender, EventArgs e)
        {
            // The event is raised again with this panel as sender, so subscribers see the panel
            // and not the inner control.
            ChatCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The control is told only when the panel turns visible, not when it is hidden; the
            // null check covers any call made before the constructor has assigned the field.
            if (assistantControl != null && Visible)
            {
                assistantControl.PaneBecameVisible();
            }
        }
    }
}
