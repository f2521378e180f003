using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// A ring strategy of call forwarding: its title, its routeCallSubTreatment value (Status)
    /// and whether it is the chosen one.
    /// </summary>
    public class CallForwardingItems : ViewModelBase
    {
        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (title == value)
                    return;
                title = value;
                OnPropertyChanged();
            }
        }

        public int Status { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnPropertyChanged();
            }
        }
    }
}
