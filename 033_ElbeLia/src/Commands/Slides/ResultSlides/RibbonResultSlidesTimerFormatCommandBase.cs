/*
 * Shared base for ribbon options that each stand for one player timer format. The player data
 * stores the format as the enum's localized description, so both the checked state and the change
 * compare and write that string. A change is made in one undo step.
 */
using Zaldaren;
using System.Drawing;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Undo;
using Zaldaren.Design;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal abstract class RibbonResultSlidesTimerFormatCommandBase : BaseCommand
    {
        public abstract PlayerTimerFormat PlayerTimerFormat { get; }

        public override string ToolTipTitle
        {
            get
            {
                return PlayerTimerFormat.ToToolTip();
            }
        }

        public override string Text
        {
            get
            {
                return PlayerTimerFormat.ToDisplayString();
            }
        }

        internal RibbonResultSlidesTimerFormatCommandBase()
        {
            // The subclass's property initializer has already run when this base constructor reads
            // it, so the icon matches the subclass's format.
            Image = PlayerTimerFormat.ToMenuIcon();
        }

        protected override void OnExecute( params object[] values )
        {
            IPlayerData playerData = ProjectProvider.Current.PlayerData;

            // Leaves early when there is no player data or when the stored string already equals
            // this format's description, so no redundant undo step is recorded.
            if ( playerData == null || playerData.TimerFormat == PlayerTimerFormat.GetLocalizedDescription() )
            {
                return;
            }

            using ( IUndoGroup group = UndoManager.BeginUndoGrouping( ElbeLia.Properties.Resources.TimerFormat ) )
            {
                group.Add( playerData );

                playerData.TimerFormat = PlayerTimerFormat.GetLocalizedDescription();
            }
        }

        protected override void OnUpdate()
        {
            // The option is unchecked when there is no player data, because the null-conditional
            // comparison is then false.
            Checked = ( ProjectProvider.Current.PlayerData?.TimerFormat == PlayerTimerFormat.GetLocalizedDescription() );
        }
    }
}
