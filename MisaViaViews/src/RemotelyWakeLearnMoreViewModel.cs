/*
 * Sizes a remote-wake learn-more window in steps based on the length of one translated text,
 * capped to the desktop work area. The width and height getters share the lowResolutionDetected
 * flag; once either size would reach the work area, both return work-area sizes from then on. The
 * constructor reads WindowWidth early so that a width cap already forces the height to the work
 * area. The two commands close the window or open an external page.
 */
using System.Windows.Input;
using MisaVia.Core;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using MisaVia.Localization;
using System.Diagnostics;

namespace MisaVia.Views
{
    public class RemotelyWakeLearnMoreViewModel : ViewModelBase
    {
        int contentLenght;
        private IPresentationController controller;
        private bool lowResolutionDetected = false;
        private double windowHeight;
        private double windowWidth;
        private ICommand closeCommand;
        private ICommand linkCommand;


        public RemotelyWakeLearnMoreViewModel(IPresentationController controller)
        {
            // Character count of the translated remote-wake text for the language current at
            // construction; it is not recomputed later.
            contentLenght = TranslationManager.Instance.Translate("Remote_Wake_LearnMore").Length;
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

                // Height grows by 25 per step: 1000 characters is under 1100 and gives 510, and
                // any length of 1225 or more gives 560.
                if (contentLenght < 850)
                    windowHeight = 460;
                else if (contentLenght < 975)
                    windowHeight = 485;
                else if (contentLenght < 1100)
                    windowHeight = 510;
                else if (contentLenght < 1225)
                    windowHeight = 535;
                else
                    windowHeight = 560;

                // Equal counts as too tall. The flag makes WindowWidth return the full work-area
                // width on its next read.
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

                // Uses the same thresholds as the height and is always 100 wider, so 1000
                // characters gives 610 wide by 510 high.
                if (contentLenght < 850)
                    windowWidth = 560;
                else if (contentLenght < 975)
                    windowWidth = 585;
                else if (contentLenght < 1100)
                    windowWidth = 610;
                else if (contentLenght < 1225)
                    windowWidth = 635;
                else
                    windowWidth = 660;

                // A width cap sets the shared flag, so every later WindowHeight read returns the
                // work-area height.
                if (SystemParameters.WorkArea.Width <= windowWidth)
                {
                    lowResolutionDetected = true;
                    return SystemParameters.WorkArea.Width;
                }

                return windowWidth;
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
            controller.RequestHideWindow(typeof(RemotelyWakeLearnMoreWindow));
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
                // exactly "RightToLeft"; otherwise the value is 1.
                return TranslationManager.Instance.Translate("FlowDirection") == "RightToLeft" ? -1 : 1;
            }
        }

    }

}
