/*
 * Supplies the Shell's data context: a startup window state chosen by OS version, fixed default
 * dimensions, OEM settings taken from the presentation controller, and a Help command binding. The
 * Shell copies CommandBindings into its own, so invoking Help anywhere in the window runs
 * HelpExecuted. HelpExecuted then publishes ShowHelpEvent to its subscribers.
 */
using MisaVia.Core;
using MisaVia.Data;
using MisaVia.Views;
using Microsoft.Practices.Prism.Events;
using System.Windows;
using System.Windows.Input;

namespace MisaVia
{
    public class ShellViewModel : ViewModelBase
    {

        private double windowHeight = 700;
        private double windowWidth = 900;
        private AgentSettings agentSettings;
        private IPresentationController controller;
        private IEventAggregator eventAggregator;
        private ISizeChangedManager sizeChangedManager;
        private WindowState startupWindowState;
        private bool isWindows8;

        private string heightWidth;
        private OEMDefaultSettings oemSettings;

        public ShellViewModel(IPresentationController controller, IEventAggregator eventAggregator, ISizeChangedManager sizeChangedManager)
        {
            this.controller = controller;
            this.eventAggregator = eventAggregator;
            this.oemSettings = controller.OEMSettings;
            // The as cast yields null when the shared context is not an AgentSettings.
            this.agentSettings = controller.SharedContext as AgentSettings;
            CreateHelpBinding();
            // Windows 7 starts in a normal window and later systems start maximized, matching the
            // Shell's taskbar handling.
            this.startupWindowState = controller.IsWindows7 ? WindowState.Normal : WindowState.Maximized;
        }

        public  WindowState StartupWindowState
        {
            get { return this.startupWindowState; }
            set { this.startupWindowState = value; }
        }

        public bool IsWindows8
        {
            get
            {
                // True for any system the controller does not report as Windows 7, not only
                // Windows 8.
                return !controller.IsWindows7;
            }
        }
        public string HeightWidth
        {
            get { return heightWidth; }
            set { heightWidth = value; }
        }
        public OEMDefaultSettings OEMSettings
        {
            get
            {
                return this.oemSettings;
            }
        }



        private void SetWindowSize()
        {
            
        }

        /// <summary>
        /// The dimensions come from fields initialized to 700 by 900, and no setter exists to
        /// change them.
        /// </summary>
        public double WindowHeight
        {
            get { return this.windowHeight; }
        }
        public double WindowWidth
        {
            get { return this.windowWidth; }
        }


        private CommandBindingCollection commandBindings;
        private void CreateHelpBinding()
        {
            CommandBinding helpBinding = new CommandBinding(ApplicationCommands.Help, HelpExecuted, HelpCanExecute);
            CommandManager.RegisterClassCommandBinding(typeof(ShellViewModel), helpBinding);
            // The same binding instance goes into the collection that the Shell adds to its
            // CommandBindings.
            commandBindings = new CommandBindingCollection();
            commandBindings.Add(helpBinding);
        }
        public CommandBindingCollection CommandBindings
        {
            get { return commandBindings; }
        }
        public ExecutedRoutedEventHandler HelpExecuted
        {
            get
            {
                return (s, e) =>
                 {
                    ShowHelpEvent showHelpEvent = eventAggregator.GetEvent<ShowHelpEvent>();
                    // The payload is a bare object; the event carries no data.
                    showHelpEvent.Publish(new object());

                };
            }
        }
        public CanExecuteRoutedEventHandler HelpCanExecute
        {
            // Help is always available, so the command is never disabled.
            get { return (s, e) => { e.CanExecute = true; }; }
        }

    }
}
