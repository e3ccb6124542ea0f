/*
 * Backs a Learn More button: it keeps the most recent obsolescence status pushed by the injected
 * observable and, when executed, opens an in-product help page. The page is picked from the
 * operating system's bitness, the enterprise updates override and whether the version is already
 * obsolete.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Doubles;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DesktopAppObsoleteLearnMoreButton : ButtonBase, IDesktopAppObsoleteLearnMoreButton
    {
        private readonly IInProductContent inProductContent;

        private readonly IDisposable desktopAppObsolescenceSubscription;

        private readonly IEnterpriseOverrides enterpriseOverrides;

        private readonly IEnvironment environment;

        private IDesktopAppObsolescenceStatus desktopAppObsolescenceStatus;

        public DesktopAppObsoleteLearnMoreButton(
            IDispatcher dispatcher,
            IObservable<IDesktopAppObsolescenceStatus> desktopAppObsolescenceObservable,
            IInProductContent inProductContent,
            IEnterpriseOverrides enterpriseOverrides,
            IEnvironment environment
        )
            : base(dispatcher)
        {
            this.inProductContent = inProductContent;
            this.enterpriseOverrides = enterpriseOverrides;
            this.environment = environment;
            Text = Resources.Properties.Resources.LearnMore;

            // The field stays null until the observable first emits; Execute reads it in both
            // 64-bit branches, so a status must have arrived before a click on a 64-bit system.
            desktopAppObsolescenceSubscription =
                desktopAppObsolescenceObservable.Subscribe(status => desktopAppObsolescenceStatus = status);
        }

        public void Dispose()
        {
            // Ends the subscription so the stored status no longer changes.
            desktopAppObsolescenceSubscription.Dispose();
        }

        public override void Execute(object parameter)
        {
            InProductContentId id;

            // A 32-bit system gets the unsupported-system page whatever the obsolescence status,
            // so this check has to stay first.
            if (!environment.Is64BitOperatingSystem)
            {
                id = InProductContentId.UnsupportedSystem;
            }
            else if (enterpriseOverrides.AreUpdatesDisabled)
            {
                // With updates disabled by enterprise override, the enterprise variants of the
                // obsolete and old-version pages are used.
                id = desktopAppObsolescenceStatus.IsObsolete
                    ? InProductContentId.ObsoleteVersionEnterprise
                    : InProductContentId.OldVersionEnterprise;
            }
            else
            {
                id = desktopAppObsolescenceStatus.IsObsolete
                    ? InProductContentId.ObsoleteVersion
                    : InProductContentId.OldVersion;
            }

            inProductContent.OpenHelpLink(id);
        }

        public void SetVisibility(System.Windows.Visibility value)
        {
            Visibility = value;
        }
    }
}
