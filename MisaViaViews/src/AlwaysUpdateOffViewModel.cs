/*
 * Backs a view that has one learn-more command, which asks the controller to open the
 * always-update learn-more window modally. It also passes the injected size-change manager through
 * to the view. The command is null until InitializeICommands runs.
 */
using MisaVia.Core;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using MisaVia.Data;

namespace MisaVia.Views
{
    public class AlwaysUpdateOffViewModel : ViewModelBase
    {
        private IPresentationController controller;

        private ICommand learnMoreCommand;

        private ISizeChangedManager sizeChangedManager;

        public AlwaysUpdateOffViewModel(IPresentationController controller, ISizeChangedManager sizeChangedManager)
        {
            this.controller = controller;
            this.sizeChangedManager = sizeChangedManager;
        }

        public override void InitializeICommands()
        {
            learnMoreCommand = new DelegateCommand<object>(OnLearnMoreCommand);
        }

        public ICommand LearnMoreCommand
        {
            get
            {
                return learnMoreCommand;
            }
        }

        private void OnLearnMoreCommand(object o)
        {
            controller.RequestOpenWindowModal(typeof(AlwaysUpdateLearnMoreWindow));
        }

        /// <summary>
        /// Returns the same manager the constructor received, so the view shares one size-change
        /// source with other view models.
        /// </summary>
        public ISizeChangedManager SizeChangedManager
        {
            get
            {
                return sizeChangedManager;
            }
        }
       
    }
}
