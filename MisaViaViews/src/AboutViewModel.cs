/*
 * Backs the About window with a build-version string and two commands. One command opens, through
 * the shell, whatever the translated "Page_SmartConnect" text names, and the other asks the
 * presentation controller to hide the About window. Both commands stay null until
 * InitializeICommands runs.
 */
using System;
using MisaVia.Core;
using MisaVia.Localization;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.Diagnostics;
using MisaVia.Data;

namespace MisaVia.Views
{
    public class AboutViewModel : ViewModelBase
    {
        private IPresentationController controller;
        
        private ICommand learnMoreHyperlink;
        
        private ICommand closeCommand;  

        public AboutViewModel( IPresentationController controller)
        {
            this.controller = controller;
        }

        public override void InitializeICommands()
        {
            closeCommand = new DelegateCommand<object>(OnCloseCommand);
            learnMoreHyperlink = new DelegateCommand<object>(OnLearnMoreHyperLink);
        }

        public ICommand LearnMoreHyperlink
        {
            get
            {
                return learnMoreHyperlink;
            }
        }

        private void OnLearnMoreHyperLink(object o)
        {
            // Process.Start hands the translated text straight to the shell, so for each language
            // that text must be something the shell can open.
            Process.Start(TranslationManager.Instance.Translate("Page_SmartConnect"));
        }

        public ICommand CloseCommand
        {
            get
            {                
                return closeCommand;
            }
        }

        private void OnCloseCommand( object o )
        {
            controller.RequestHideWindow(typeof(AboutWindow));
        }

        public String BuildVersion
        {
            get
            {
                
                // Formats with the current language as the provider and adds a leading space, so a
                // build version of "2.1" becomes " 2.1".
                return string.Format(TranslationManager.Instance.CurrentLanguage, " {0}", AgentConnectService.Instance.BuildVersion);
      
            }
        }

    }
}
