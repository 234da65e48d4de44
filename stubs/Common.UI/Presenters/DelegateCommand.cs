// Stand-in for the maker's Common.UI library, which can't be had: only the members Birds' Score calls.
using System;
using System.Windows.Input;

namespace Common.UI.Presenters
{
    /// <summary>
    /// A command that runs a delegate; it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _Execute;

        /// <summary>
        /// Initializes the <see cref="DelegateCommand"/> instance.
        /// </summary>
        /// <param name="execute">What the command runs.</param>
        public DelegateCommand(Action<object> execute)
        {
            _Execute = execute;
        }

        /// <summary>
        /// Never raised: the command can always execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Returns true: the command can always execute.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Runs the delegate with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            _Execute(parameter);
        }
    }
}
