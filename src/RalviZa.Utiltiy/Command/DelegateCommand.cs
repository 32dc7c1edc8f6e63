/*
 * ICommand whose Execute and CanExecute call the delegates given at construction, casting the
 * parameter to T; Execute runs without consulting CanExecute.
 */
using System;
using System.Windows.Input;

namespace RalviZa.Utiltiy.Command
{
    /// <summary>
    /// 把执行和能否执行交给委托的命令
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;
        private readonly Func<T, Boolean> m_canExecute;

        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, Boolean> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are not kept, so this event never fires and bound controls are not told to
        /// check CanExecute again.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public Boolean CanExecute(Object parameter)
        {
            // Having no predicate means the command can always execute; a parameter that is not a
            // T throws InvalidCastException in either method.
            return m_canExecute == null || m_canExecute((T)parameter);
        }

        public void Execute(Object parameter)
        {
            m_execute((T)parameter);
        }
    }
}
