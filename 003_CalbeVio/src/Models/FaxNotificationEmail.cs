using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// An e-mail address of the call notification or fax receipt list. EditEntry is set while
    /// the row is being edited; EnableEditOption tells whether its edit actions are offered.
    /// </summary>
    public class FaxNotificationEmail : ViewModelBase
    {
        private string email;
        public string Email
        {
            get { return email; }
            set
            {
                if (email == value)
                    return;
                email = value;
                OnPropertyChanged();
            }
        }

        private bool editEntry;
        public bool EditEntry
        {
            get { return editEntry; }
            set
            {
                if (editEntry == value)
                    return;
                editEntry = value;
                OnPropertyChanged();
            }
        }

        private bool enableEditOption;
        public bool EnableEditOption
        {
            get { return enableEditOption; }
            set
            {
                if (enableEditOption == value)
                    return;
                enableEditOption = value;
                OnPropertyChanged();
            }
        }
    }
}
