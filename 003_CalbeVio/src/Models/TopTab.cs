using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// One tab of the calls ribbon (In, Out, Missed, Voice, Blocked): its title, the icon shown
    /// while it is selected and the one shown otherwise.
    /// </summary>
    public class TopTab : ViewModelBase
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

        private string icon;
        public string Icon
        {
            get { return icon; }
            set
            {
                if (icon == value)
                    return;
                icon = value;
                OnPropertyChanged();
            }
        }

        private string unSelectedIcon;
        public string UnSelectedIcon
        {
            get { return unSelectedIcon; }
            set
            {
                if (unSelectedIcon == value)
                    return;
                unSelectedIcon = value;
                OnPropertyChanged();
            }
        }
    }
}
