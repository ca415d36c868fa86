/*
 * Exposes layout values and a label that differ between enterprise and normal mode, for binding.
 * The mode is read once from AgentConnectService in the constructor, and every property derives
 * from that stored flag. An existing instance therefore does not see a later mode change.
 */
using System;
using System.ComponentModel;
using MisaVia.Localization;

namespace MisaVia.Data
{
    public class EnterpriseModeVisualSettings : INotifyPropertyChanged
    {
        public EnterpriseModeVisualSettings()
        {
            this.isEnterpriseMode = AgentConnectService.Instance.IsEnterpriseMode();
        }

        public string HiddenGridRowHeight
        {
            get
            {
                // In grid sizing, "*" lets the row take the remaining space and "0" collapses it,
                // so the row shows only in enterprise mode.
                return this.isEnterpriseMode ? "*" : "0";
            }
        }

        public string GridRowHeight
        {
            get
            {
                return this.isEnterpriseMode ? "12" : "14";
            }
        }

        public string EmailLabel
        {
            get
            {
                // The translation key is chosen by mode and looked up again on each read.
                return this.isEnterpriseMode ?
                    TranslationManager.Instance.Translate("Exchange_email") :
                    TranslationManager.Instance.Translate("Email");
            }
        }

        public bool IsEnterpriseMode 
        {
            get
            {
                return this.isEnterpriseMode;
            }
            private set
            {
                this.isEnterpriseMode = value;
            }
        }
        
        // Private Member Methods
        private void FirePropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private bool isEnterpriseMode;
    }
}
