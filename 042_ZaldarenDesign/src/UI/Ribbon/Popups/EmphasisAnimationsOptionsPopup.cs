/*
 * Builds the options popup for the emphasis animation that is currently selected in
 * AnimationContext. Its items are rebuilt every time it opens, so they match the current
 * selection. The selected type's info decides which sections appear: an amount list headed by the
 * type's own amount text, then an options section with easing and teeter-direction submenus. Each
 * entry wraps a private command that reads the shared emphasis context for its checked state when
 * built. When executed, it writes its one value back to that context.
 */
using Zaldaren.Design.Animations.Emphasis;
using System;
using System.Drawing;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class EmphasisAnimationsOptionsPopup : RibbonPopup
{
    /// <summary>
    /// Re-read on every access; it is null when no emphasis type is selected, and then both
    /// sections are skipped.
    /// </summary>
    private static EmphasisAnimationInfo AnimationInfo => Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType?.GetInfo(); 

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        // Clearing and rebuilding on each opening is also what refreshes the commands' Checked
        // flags, since their OnUpdate does nothing.
        LoadItems();
    }

    private void LoadItems()
    {
        Items.Clear();
        AddAmountItems();
        AddAdditionalOptions();
    }

    private string GetEmphasisAmountText() => AnimationInfo?.AmountText ?? string.Empty;

    private void AddAmountItems()
    {
        var info = AnimationInfo;
        if (info is not { HasAmountOptions: true })
        {
            return;
        }

        var heading = new RibbonPopupHeading(GetEmphasisAmountText());
        Items.Add(heading);

        var menu = new RibbonMenu { DrawMargin = false };
        Items.Add(menu);

        var canRestore = info.CanRestore;
        // Values come in enum declaration order; Restore is left out when the type cannot restore,
        // so its text is never looked up.
        foreach (EmphasisAmount direction in Enum.GetValues(typeof(EmphasisAmount)))
        {
            if (!canRestore && direction == EmphasisAmount.Restore)
            {
                continue;
            }

            menu.Items.Add(new PaddedMenuItem(new EmphasisAmountCommand(direction), true));
        }
    }


    private void AddEasingOptions(RibbonMenu menu)
    {
        var subMenu = new PaddedMenuItem(
            StockResources.GetSharedImage(StockImages.EasingImage), 
            Resources.AnimationEasing, 
            false);

        menu.Items.Add(subMenu);
        var easingMenu = new RibbonMenu { DrawMargin = false };
        subMenu.Items.Add(easingMenu);

        // Every enum value becomes an item, so each value needs a case in EmphasisEasingCommand or
        // opening the popup throws.
        foreach (int easing in Enum.GetValues(typeof(EmphasisEasing)))
        {
            var item = new PaddedMenuItem(new EmphasisEasingCommand((EmphasisEasing) easing), true);
            easingMenu.Items.Add(item);
        }
    }

    private void AddAdditionalOptions()
    {
        var info = AnimationInfo;
        // The heading and menu depend on this flag alone; the easing and teeter flags below decide
        // what goes into the menu.
        if (info is not { HasAdditionalOptions : true })
        {
            return;
        }

        var heading = new RibbonPopupHeading(Resources.EmphasisOptionsMenuHeader);
        Items.Add(heading);
        var menu = new RibbonMenu { DrawMargin = false };
        Items.Add(menu);

        if (info.HasEasingOptions)
        {
            AddEasingOptions(menu);
        }

        if (info.HasTeeterOptions)
        {
            AddTeeterOptions(menu);
        }
    }

    private void AddTeeterOptions(RibbonMenu menu)
    {
        // A null image makes this submenu text-only, unlike the easing submenu.
        var subMenu = new PaddedMenuItem(null, Resources.EmphasisTeeterDirectionMenuItem, false);
        menu.Items.Add(subMenu);

        var directionMenu = new RibbonMenu { DrawMargin = false };
        subMenu.Items.Add(directionMenu);
        directionMenu.Items.Add(
            new PaddedMenuItem(new EmphasisTeeterDirectionCommand(EmphasisDirection.Left), true));
        directionMenu.Items.Add(
            new PaddedMenuItem(new EmphasisTeeterDirectionCommand(EmphasisDirection.Right), true));
    }

    private sealed class EmphasisEasingCommand : CommandBase
    {
        private readonly EmphasisEasing easing;

        public override string Text { get; }
        public override string ToolTipTitle => string.Empty;

        public EmphasisEasingCommand(EmphasisEasing easing)
        {
            this.easing = easing;
            switch (easing)
            {
                case EmphasisEasing.Linear:
                    Image = StockResources.GetSharedImage(StockImages.LinearEasingImage);
                    Text = Resources.EasingDirectionNone;
                    break;
                case EmphasisEasing.In:
                    Image = StockResources.GetSharedImage(StockImages.ExpoOutEasingImage);
                    Text = Resources.EasingDirectionIn;
                    break;
                case EmphasisEasing.Out:
                    Image = StockResources.GetSharedImage(StockImages.ExpoInEasingImage);
                    Text = Resources.EasingDirectionOut;
                    break;
                case EmphasisEasing.InOut:
                    Image = StockResources.GetSharedImage(StockImages.ExpoInOutEasingImage);
                    Text = Resources.EasingDirectionInOut;
                    break;
                default:
                    // Thrown for any EmphasisEasing value that has no case above.
                    throw new ArgumentOutOfRangeException(nameof(easing), easing, null);
            }

            // Checked is set once from the shared context; rebuilding the popup is what refreshes
            // it.
            Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationContext.Easing == easing;
        }

        protected override void OnExecute(params object[] values)
        {
            Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationContext.Easing = easing;
        }

        protected override void OnUpdate()
        {
        }
    }

    private sealed class EmphasisAmountCommand : CommandBase
    {
        private readonly EmphasisAmount amount;

        public override string Text { get; }

        public override string ToolTipTitle
        {
            get
            {
                var types = Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType;
                // Looked up afresh on each read from the currently selected type; the map must
                // hold an entry for this amount.
                return types.GetInfo().AmountTextMap[amount].ToolTipText;
            }
        }

        public EmphasisAmountCommand(EmphasisAmount amount)
        {
            this.amount = amount;
            var types = Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType;
            var info = types.GetInfo();
            // AmountTextMap needs an entry for every amount that AddAmountItems creates, or this
            // lookup fails while the popup is being built.
            Text = info.AmountTextMap[amount].Text;
            Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationContext.EmphasisAmount == amount;
        }

        protected override void OnExecute(params object[] values)
        {
            Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationContext.EmphasisAmount = amount;
        }

        protected override void OnUpdate()
        {
        }
    }
    
    private sealed class EmphasisTeeterDirectionCommand : CommandBase
    {
        private readonly EmphasisDirection direction;

        /// <summary>
        /// Any direction other than Right shows the Left text.
        /// </summary>
        public override string Text =>
            direction == EmphasisDirection.Right
                ? Resources.EmphasisTeeterDirectionRight
                : Resources.EmphasisTeeterDirectionLeft;

        public override string ToolTipTitle => string.Empty;

        public EmphasisTeeterDirectionCommand(EmphasisDirection direction)
        {
            this.direction = direction;
            Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationContext.Direction == direction;
        }

        protected override void OnExecute(params object[] values)
        {
            // Writes straight to the shared emphasis context; the popup offers only Left and
            // Right.
            Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationContext.Direction = direction;
        }

        protected override void OnUpdate()
        {
        }
    }
}
