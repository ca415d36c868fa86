namespace iSCTResource
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Sample delegate command using delegate function of Action and Predicate
    /// </summary>
    /// <typeparam name="T">Sample: Type of param</typeparam>
    public class DelegateCommand<T> : ICommand
    {
        #region Fields
        /// <summary>
        /// Store function of Predicate to execute for determining the command is executing or not
        /// </summary>
        private readonly Predicate<T> canExecute;

        /// <summary>
        /// Store function of Action to execute
        /// </summary>
        private readonly Action<T> execute;
        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor for Sample Delegate Command
        /// </summary>
        /// <param name="execute">Store function of Action to execute</param>
        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Default Constructor for Sample Delegate Command
        /// </summary>
        /// <param name="execute">Store function of Action to execute</param>
        /// <param name="canExecute">Store function of Predicate to execute for determining the command is executing or not</param>
        public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // canExecute may be null, which means the command is always enabled.
            this.execute = execute;
            this.canExecute = canExecute;
        }
        #endregion

        #region ICommand Members

        /// <summary>
        /// Event Hanlder to implement ICommand interface
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// To check the command is executing or not
        /// </summary>
        /// <param name="parameter">Sample Type of param</param>
        /// <returns>Returns True if executing, else False</returns>
        public bool CanExecute(object parameter)
        {
            if (this.canExecute == null)
            {
                return true;
            }
            else
            {
                // The parameter is cast to T, and a mismatched binding parameter throws
                // InvalidCastException. Null throws as well when T is a value type.
                return this.canExecute((T)parameter);
            }
        }

        /// <summary>
        /// To execute the command
        /// </summary>
        /// <param name="parameter">Sample Type of param</param>
        public void Execute(object parameter)
        {
            this.execute((T)parameter);
        }

        /// <summary>
        /// WPF cannot tell when the predicate's inputs change. Call this after they do so bound
        /// controls query CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
