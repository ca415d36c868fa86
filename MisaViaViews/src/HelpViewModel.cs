/*
 * Serves the help menu. It chooses which culture subfolder under the application startup directory
 * holds the compiled help file, then acts on menu indexes. The folder is resolved once in the
 * constructor from the current language, so a later language change does not move it. ShowHelp
 * runs both for menu index 0 and for each ShowHelpEvent published through the event aggregator.
 */
using MisaVia.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using MisaVia.Localization;
using MisaVia.Data;

namespace MisaVia.Views
{
    public class HelpViewModel : ViewModelBase
    {
        private IPresentationController controller;

        private string cultureFolder;
        private string helpFilePath;

        private OEMDefaultSettings oemSettings;
        private ICommand selectedHelpCommand;

        public HelpViewModel(IPresentationController controller, IEventAggregator eventAggregator)
        {
            this.controller = controller;
            this.oemSettings = controller.OEMSettings;                  
            // The true argument asks Prism to keep a strong reference to the handler, so this view
            // model stays alive and keeps responding for as long as the event holds the
            // subscription.
            eventAggregator.GetEvent<ShowHelpEvent>().Subscribe(o => ShowHelp(), true);
            GetLocaleFolderName();
        }

        public override void InitializeICommands()
        {          
            selectedHelpCommand = new DelegateCommand<int?>(OnSelectedHelpCommand);
        }

        public ICommand SelectedHelpCommand
        {
            get
            {
                return selectedHelpCommand;
            }
        }


        /// <summary>
        /// Resolves cultureFolder in up to three steps. Chinese cultures map by parent name to
        /// zh-Hans or zh-Hant. Other cultures try the full name, then the two-letter language. Any
        /// name still missing on disk becomes "en". For example, de-AT with only a "de" folder
        /// yields "de", and a culture with neither folder yields "en".
        /// </summary>
        private void GetLocaleFolderName()
        {
            CultureInfo info = TranslationManager.Instance.CurrentLanguage;
            cultureFolder = info.ToString();
         
            // Chinese skips the full-name check. A parent other than the two listed names defaults
            // to zh-Hans, and the final existence check can still turn it into "en".
            if (info.TwoLetterISOLanguageName.Equals("zh"))
            {
                switch (info.Parent.ToString())
                {
                    case "zh-CHS":
                        cultureFolder = "zh-Hans";
                        break;
                    case "zh-CHT":
                        cultureFolder = "zh-Hant";
                        break;
                    default:
                        cultureFolder = "zh-Hans";
                        break;
                }
            }
            else if(!Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder))
            {
                //Check for neutral culture directory
                cultureFolder = info.TwoLetterISOLanguageName;
            }
            
            if (!Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder))
           {
                cultureFolder = "en";
           }           
        }


        /// <summary>
        /// The index arrives from the binding as a nullable int; null or any value outside 0 to 3
        /// does nothing.
        /// </summary>
        private void OnSelectedHelpCommand(int? selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0: //Contents
                    ShowHelp();
                    break;
                case 1: //Support
                    // Opens, through the shell, whatever the translated support text names.
                    Process.Start(TranslationManager.Instance.Translate("Page_Support"));
                    break;
                case 2://Check for updates
                    Process.Start("http://downloadcenter.vendor.example/SearchResult.aspx?lang=eng&Product=Smart+Connect+Technology");
                    break;
                case 3: //About              
                    controller.RequestOpenWindowModal(typeof(AboutWindow));
                    break;
                default:
                    break;
            }
        }

        private void ShowHelp()
        {

            // The folder is checked again at call time because its contents on disk can differ
            // from when the constructor resolved it.
            if (Directory.Exists(System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder))
            {
                helpFilePath = System.Windows.Forms.Application.StartupPath + @"\" + cultureFolder + @"\iSCTHelp.chm";
                System.Windows.Forms.Help.ShowHelp(null, helpFilePath);
            }
            else
            {
                // Right-to-left languages get right-to-left reading order in the error box.
                MessageBoxOptions opt = MessageBoxOptions.None;
                if (TranslationManager.Instance.CurrentLanguage.TextInfo.IsRightToLeft)
                    opt |= MessageBoxOptions.RtlReading;

                // The translated error template receives the startup path as {0} and the folder
                // name as {1}. After the box is dismissed, help opens from the en folder without
                // checking that this file exists.
                MessageBox.Show(string.Format(TranslationManager.Instance.Translate("Help_file_error"), System.Windows.Forms.Application.StartupPath, cultureFolder), TranslationManager.Instance.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, opt);
                System.Windows.Forms.Help.ShowHelp(null, System.Windows.Forms.Application.StartupPath + @"\en\iSCTHelp.chm");
            }
            
        }

        public Visibility UpdateMenuItemVisibility
        {
            get
            {
                // Collapsed removes the update entry when the OEM settings disallow it.
                return oemSettings.CanShowUpdateMenuItem ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
