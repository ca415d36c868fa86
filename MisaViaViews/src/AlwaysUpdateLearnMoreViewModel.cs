/*
 * Sizes a learn-more window in steps based on the length of one translated text, and caps the size
 * to the desktop work area. The width and height getters share the lowResolutionDetected flag.
 * Once either size would reach the work area, both getters return work-area sizes and FontSize
 * drops to 14 for the rest of the object's life. The constructor reads WindowWidth early so the
 * flag is already set before the view reads WindowHeight or FontSize. The two commands close the
 * window or open an external page.
 */
using System.Windows.Input;
using MisaVia.Core;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using MisaVia.Localization;
using System.Diagnostics;

namespace MisaVia.Views
{
    public class AlwaysUpdateLearnMoreViewModel : ViewModelBase
    {
        /// <summary>
        /// Character count of the translated learn-more text for the language current at
        /// construction; it is not recomputed after a language change.
        /// </summary>
        int contentLenght;
        private IPresentationController controller;
        private bool lowResolutionDetected = false;
        private double windowHeight;
        private double windowWidth;
        private ICommand closeCommand;
        private ICommand linkCommand;


        public AlwaysUpdateLearnMoreViewModel(IPresentationController controller)
        {
            contentLenght = TranslationManager.Instance.Translate("Always_Update_LearnMore").Length;
            this.controller = controller;

            // Precalculate WindowWidth            
            double w = WindowWidth;
        }

        public double WindowHeight
        {
            get
            {
                if (lowResolutionDetected)
                    return SystemParameters.WorkArea.Height;

                // Height grows by 25 per step: 1500 characters is under 1550 and gives 610, and
                // any length of 1870 or more gives 710.
                if (contentLenght < 1425)
                    windowHeight = 585;
                else if (contentLenght < 1550)
                    windowHeight = 610;
                else if (contentLenght < 1675)
                    windowHeight = 635;
                else if (contentLenght < 1800)
                    windowHeight = 660;
                else if (contentLenght < 1870)
                    windowHeight = 685;
                else
                    windowHeight = 710;

                // Equal counts as too tall. Setting the flag here also switches WindowWidth and
                // FontSize to their low-resolution values on their next read.
                if (SystemParameters.WorkArea.Height <= windowHeight)
                {
                    lowResolutionDetected = true;
                    return SystemParameters.WorkArea.Height;
                }

                return windowHeight;
            }
        }

        public double WindowWidth
        {
            get
            {
                if (lowResolutionDetected)
                    return SystemParameters.WorkArea.Width;

                // Uses the same length thresholds as the height and stays 75 wider: 1500
                // characters gives 685 wide by 610 high.
                if (contentLenght < 1425)
                    windowWidth = 660;
                else if (contentLenght < 1550)
                    windowWidth = 685;
                else if (contentLenght < 1675)
                    windowWidth = 710;
                else if (contentLenght < 1800)
                    windowWidth = 735;
                else if (contentLenght < 1870)
                    windowWidth = 760;
                else
                    windowWidth = 785;

                // A cap on width sets the same shared flag, so later WindowHeight reads return the
                // full work-area height without re-checking.
                if (SystemParameters.WorkArea.Width <= windowWidth)
                {
                    lowResolutionDetected = true;
                    return SystemParameters.WorkArea.Width;
                }

                return windowWidth;
            }
        }

        public int FontSize
        {
            get
            {
                // 14 applies only after a work-area cap was hit in either dimension.
                if (lowResolutionDetected)
                    return 14;
                return 16;
            }
        }

        public override void InitializeICommands()
        {
            closeCommand = new DelegateCommand<object>(OnCloseCommand);
            linkCommand = new DelegateCommand<object>(OnLinkCommand);
        }

        public ICommand CloseCommand
        {
            get
            {
                return closeCommand;
            }
        }

        private void OnCloseCommand(object o)
        {
            controller.RequestHideWindow(typeof(AlwaysUpdateLearnMoreWindow));
        }

        public ICommand LinkCommand
        {
            get
            {
                return linkCommand;
            }
        }

        private void OnLinkCommand(object o)
        {
            Process.Start("http://www.vendor.example/smart-connect-technology-compatible-apps-brief.html");
        }

        public int ImageOrientation
        {
            get
            {
                // -1 mirrors the image horizontally only when the translated FlowDirection text is
                // exactly "RightToLeft"; any other value gives 1.
                return TranslationManager.Instance.Translate("FlowDirection") == "RightToLeft" ? -1 : 1;
            }
        }
        
    }

}
