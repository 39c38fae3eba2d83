namespace CefSharp.Wpf.Example.Views.DialogBoxes
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// An invisible element placed in a view; a button runs Show to open the box's window, and the
    /// derived box decides in execute what the window does.
    /// </summary>
    public class DialogBox : FrameworkElement, INotifyPropertyChanged
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(string), typeof(DialogBox));

        protected Action<object> execute = null;

        public DialogBox()
        {
            Visibility = Visibility.Collapsed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The window title; an empty caption leaves the window's own title.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Bound to a button's Command; its CommandParameter reaches execute.
        /// </summary>
        public ICommand Show => new DialogBoxCommand(this);

        protected virtual bool CanShow(object parameter) => execute != null;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private class DialogBoxCommand : ICommand
        {
            private readonly DialogBox _dialogBox;

            public DialogBoxCommand(DialogBox dialogBox)
            {
                _dialogBox = dialogBox;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter) => _dialogBox.CanShow(parameter);

            public void Execute(object parameter) => _dialogBox.execute(parameter);
        }
    }

    /// <summary>
    /// A dialog box that runs bound commands with CommandParameter once its window closes.
    /// </summary>
    public class CommandDialogBox : DialogBox
    {
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(CommandDialogBox));

        protected Predicate<object> canExecute = null;

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override bool CanShow(object parameter) => base.CanShow(parameter) && (canExecute == null || canExecute(parameter));

        protected static void ExecuteCommand(ICommand command, object commandParameter)
        {
            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
