using MisaVia.Core;
using MisaVia.Data;

namespace MisaVia.Views
{
    /// <summary>
    /// View model of the schedule window; the window saves the shared settings when it closes.
    /// </summary>
    public class CustomizeWindowViewModel : ViewModelBase
    {
        private IPresentationController controller;

        public CustomizeWindowViewModel(IPresentationController controller)
        {
            this.controller = controller;
        }

        public void SaveAgentSettings()
        {
            AgentSettings settings = this.controller.SharedContext as AgentSettings;
            if (settings != null)
            {
                AgentConnectService.Instance.SaveAgentSettings(settings);
            }
        }
    }
}
