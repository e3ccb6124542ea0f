/*
 * Adds a row to the ribbon application menu that either opens a submenu or runs a fallback
 * command. The submenu has a heading label above a menu of choice commands, is built lazily and is
 * attached only while the service configuration reports the cloud manager as available. On each
 * update the row finds the main-menu item whose Command is this instance and adds or removes the
 * submenu. It records whether the submenu is shown, and OnExecute reads that flag to decide
 * whether to run the fallback row command. Four concrete commands follow: two open a project from
 * the library link or from a local file, and two save it as a library copy or a local copy, each
 * by delegating to another command or service.
 */
using System;
using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;

namespace ElbeLia.Commands.FileMenu
{
    /// <summary>
    /// Subclasses supply IsAvailable and the constructor's heading, choices and fallback. Because
    /// the constructor is private protected, only derived classes in the same assembly can create
    /// one.
    /// </summary>
    public abstract class FileMenuSubmenuCommand : 
        BaseCommand
    {
        /// <summary>
        /// Written by every OnUpdate from UpdateSubmenu's result. While it is true, executing the
        /// row does nothing.
        /// </summary>
        private bool isSubmenuAttached;
        
        /// <summary>
        /// Called again on every execute rather than cached, so it resolves the fallback command at
        /// the moment of use.
        /// </summary>
        private readonly Func<ICommand> getRowCommand;
        /// <summary>
        /// Built on first access to Value, which only happens once UpdateSubmenu has to show it.
        /// getChoices is called once at that point.
        /// </summary>
        private readonly Lazy<WidgetBase> submenu;
        /// <summary>
        /// Cache for ServiceConfiguration; null until the first update resolves it.
        /// </summary>
        private IDesktopServiceConfiguration bts;
        
        /// <summary>
        /// Drives Enabled on every update; visibility stays true regardless.
        /// </summary>
        protected abstract bool IsAvailable { get; }

        private protected FileMenuSubmenuCommand(
            string heading, 
            Func<ICommand[]> getChoices, 
            Func<ICommand> getRowCommand)
        {
            this.getRowCommand = getRowCommand;
            // Choices are not requested at construction, so the choice commands only need to exist
            // by the time the submenu is first shown.
            this.submenu = new Lazy<WidgetBase>(
                () => CreateSubmenu(heading, getChoices()));

            base.Visible = true;
            base.Enabled = true;
            base.Events = Zaldaren.Design.Commands.ProjectEvent.CurrentProjectChanged;
        }

        /// <summary>
        /// Resolved from the container once, on first access, and cached in bts, so the container
        /// must be configured before the first update.
        /// </summary>
        private IDesktopServiceConfiguration ServiceConfiguration =>
            this.bts ??= Zaldaren.Configuration.ContainerFactoryBase.Container
                .Resolve<IDesktopServiceConfiguration>();

        protected override void OnExecute(params object[] values)
        {
            if (this.isSubmenuAttached) return;
            this.getRowCommand().Execute(values);
        }

        protected override void OnUpdate()
        {
            this.Visible = true;
            this.Enabled = this.IsAvailable;
            
            // MainForm must be a RibbonForm or null, because the explicit cast throws otherwise. A
            // null form, ribbon or application menu makes UpdateSubmenu return false, so the row
            // falls back to executing.
            this.isSubmenuAttached = UpdateSubmenu(
                ((RibbonForm)MainForm)?.Ribbon?.ApplicationMenu,
                this,
                this.submenu,
                this.ServiceConfiguration.IsCloudManagerAvailable);
        }

        protected override void Dispose(bool disposing)
        {
            // Checking IsValueCreated keeps disposal from building a submenu that was never shown,
            // only to dispose it.
            if (disposing && this.submenu.IsValueCreated)
            {
                this.submenu.Value.Dispose();
            }
            
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// With the row item found, a shown and detached submenu is added and the method returns
        /// true, while a hidden and attached one is removed and the method returns false. The
        /// result is isShown, whether or not anything changed, and it is false when no row item
        /// exists.
        /// </summary>
        internal static bool UpdateSubmenu(
            ApplicationMenu applicationMenu,
            ICommand rowCommand, 
            Lazy<WidgetBase> submenu,
            bool isShown)
        {
            // The row is matched by reference to the command instance, since == on an interface
            // type compares references.
            var menuItem = applicationMenu?.Items
                .OfType<RibbonMainMenuItem>()
                .FirstOrDefault(
                    item => item.Command == rowCommand);
            
            if (menuItem == null)
            {
                return false;
            }
            
            // IsValueCreated is tested first so that asking whether the submenu is attached never
            // creates it.
            var isAttached = submenu.IsValueCreated && 
                             menuItem.Items.Contains(submenu.Value);

            // Shown and already attached, or hidden and not attached, match no case and leave the
            // menu untouched.
            switch (isShown)
            {
                case true when !isAttached:
                    menuItem.Items.Add(submenu.Value);
                    break;
                
                case false when isAttached:
                    menuItem.Items.Remove(submenu.Value);
                    break;
            }

            return isShown;
        }
        
        /// <summary>
        /// A single shared instance used as the padding of every heading label.
        /// </summary>
        private static readonly WidgetEdges HeadingPadding = 
            new WidgetEdges(7, 5, 0, 5);
        
        /// <summary>
        /// The result stacks the heading label above a menu holding one localization item per
        /// choice, in array order.
        /// </summary>
        private static RibbonStripLayout CreateSubmenu(
            string heading,
            ICommand[] choices)
        {
            var menu = new Menu
            {
                DrawMargin = false
            };
            
            foreach (var choice in choices)
            {
                menu.Items.Add(new RibbonLocalizationMenuItem(choice));
            }

            // The visible text wraps the heading in '#' markers, while the accessible name keeps
            // the plain heading.
            var title = new Zaldaren.Ribbon.Items.Label
            {
                Text = "#" + heading + "#",
                AccessibleName = heading,
                AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText,
                Padding = HeadingPadding
            };

            var button = new RibbonStripLayout
            {
                LayoutDirection = LayoutDirection.VerticalTopToBottom
            };
            
            button.Items.Add(title);
            button.Items.Add(menu);

            return button;
        }
    }
    
    /// <summary>
    /// Opens a project through the library link service and is always visible and enabled.
    /// </summary>
    public sealed class OpenLibraryProjectCommand : BaseCommand
    {
        private CloudManager.LandaraLibraryLink linkService;
        
        internal OpenLibraryProjectCommand()
        {
            base.Image = Zaldaren.Resources.StockResources
                .GetSharedImage(Zaldaren.Resources.StockImages.OpenLibrary16);
        }
        
        public override string Text
        {
            get
            {
                return Properties.Resources.FileMenuOpenLibraryProject;
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Resolved from the container on first execute and cached in linkService.
        /// </summary>
        private CloudManager.LandaraLibraryLink LibraryLink =>
            this.linkService ??= Zaldaren.Configuration.ContainerFactoryBase.Container
                .Resolve<CloudManager.LandaraLibraryLink>();
        

        protected override void OnExecute(params object[] values)
        {
            this.LibraryLink.Open();
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = true;
        }
    }
    
    /// <summary>
    /// Delegates to OpenCommand and is enabled only when IsOpenAvailable allows it.
    /// </summary>
    public sealed class OpenLocalProjectCommand : BaseCommand
    {
        internal OpenLocalProjectCommand()
        {
            base.Image = Zaldaren.Resources.StockResources
                .GetSharedImage(Zaldaren.Resources.StockImages.OpenFile16);
        }
        
        public override string Text
        {
            get
            {
                return Properties.Resources.FileMenuOpenLocalProject;
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            GetCommand<OpenCommand>().Execute();
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = IsOpenAvailable();
        }
        
        /// <summary>
        /// Opening is blocked in the slide master view and while a project is loading.
        /// </summary>
        internal static bool IsOpenAvailable()
        {
            return View != Zaldaren.Design.UI.ViewType.SlideMaster && 
                   !Zaldaren.Design.ProjectFileBase<Zaldaren.Design.IProject>.Loading;
        }
    }
    
    /// <summary>
    /// Sets Events to None, unlike the submenu command's CurrentProjectChanged, and saves through
    /// SaveToCloudCommand as a new cloud copy.
    /// </summary>
    public sealed class SaveAsLibraryProjectCommand : BaseCommand
    {
        internal SaveAsLibraryProjectCommand()
        {
            Image = Zaldaren.Resources.StockResources
                .GetSharedImage(Zaldaren.Resources.StockImages.OpenLibrary16);
            Events = Zaldaren.Design.Commands.ProjectEvent.None;
        }
        
        public override string Text
        {
            get
            {
                return Properties.Resources.FileMenuSaveAsLibraryProject;
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            GetCommand<SaveToCloudCommand>().SaveAsNewCloudCopy();
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // The property pattern fails on a null ProjectFile, so this needs both an open project
            // and a file that is not a template.
            Enabled = HasProject && ProjectFile is
            {
                IsTemplate: false
            };
        }
    }
    
    /// <summary>
    /// Delegates to SaveAsCommand and is enabled whenever a project is open.
    /// </summary>
    public sealed class SaveAsLocalProjectCommand : BaseCommand
    {
        internal SaveAsLocalProjectCommand()
        {
            base.Image = Zaldaren.Resources.StockResources
                .GetSharedImage(Zaldaren.Resources.StockImages.SaveAsN16);
        }
        
        public override string Text
        {
            get
            {
                return Properties.Resources.FileMenuSaveAsLocalProject;
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            GetCommand<SaveAsCommand>().Execute();
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = HasProject;
        }
    }
}
