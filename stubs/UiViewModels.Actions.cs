// Stand-in for 3ds Max's UiViewModels assembly: the base class of the actions that 3ds Max puts in its action tables.
namespace UiViewModels.Actions
{
    public abstract class CuiActionCommandAdapter
    {
        public abstract string ActionText { get; }

        public abstract string Category { get; }

        public abstract string InternalActionText { get; }

        public abstract string InternalCategory { get; }

        public abstract void Execute(object parameter);

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual bool IsChecked
        {
            get { return false; }
        }
    }
}
