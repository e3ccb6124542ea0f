/*
 * Diagnostic command, excluded from automatic loading, that resolves the SubscriptionStateTracker
 * from the container and calls ForceActiveSubscription on it. It is shown and enabled only while
 * every simulation feature is available.
 */
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using ElbeLia.Subscription;
using Zaldaren.Windows.Forms;
using static Zaldaren.Configuration.ContainerFactoryBase;

namespace ElbeLia.Commands.AiAvatars
{
    [SkipAutomaticCommandLoading]
    internal sealed class RibbonForceActiveSubscriptionCommand : BaseCommand
    {
        public override string Text => "Force active subscription";

        public override string ToolTipTitle => string.Empty;

        protected override void OnUpdate()
        {
            Visible = AiAvatarSimulationMenus.AreSimulationsAvailable;
            Enabled = Visible;
        }

        /// <summary>
        /// The tracker is resolved on each execution rather than stored in a field.
        /// </summary>
        protected override void OnExecute(params object[] values)
            => Container.Resolve<SubscriptionStateTracker>()
                .ForceActiveSubscription();
    }
}
