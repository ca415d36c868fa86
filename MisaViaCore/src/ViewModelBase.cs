namespace MisaVia.Core
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    /// <summary>
    /// The simple ViewModel
    /// Implement INotifyPropertyChanged interface to provide the basic Notify method if the value is changed
    /// </summary>      
    public class ViewModelBase : INotifyPropertyChanged
    {
        #region Constructors
        /// <summary>
        /// Simple constructor.
        /// </summary>
        public ViewModelBase()
        {
            // This virtual call runs overrides before the derived constructor body, so fields
            // assigned there are still unset.
            this.InitializeICommands();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Default contructor already call this method
        /// You must override this method to initialize your command interface
        /// </summary>
        public virtual void InitializeICommands()
        {
        }

        /// <summary>
        /// Notify property changed by the specific property name
        /// </summary>
        /// <param name="property">Name of Property which the value is changed</param>
        public void FirePropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public void FirePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // The body must be a member access such as () => Name. Otherwise memberExpression is
            // null and raising the event throws whenever a handler is attached.
            MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(memberExpression.Member.Name));
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event Handler to implement INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
