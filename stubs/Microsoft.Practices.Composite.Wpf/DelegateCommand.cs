// Stand-in for DelegateCommand<T> of the composite WPF application library
// (Microsoft.Practices.Composite.Wpf), which no package registry reachable here serves:
// a working ICommand that hands its parameter to an Action<T>.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Composite.Wpf.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }
            _executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _executeMethod((T)parameter);
        }
    }
}
