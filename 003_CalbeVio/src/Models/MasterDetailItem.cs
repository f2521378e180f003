using System;
using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// An entry of the side menu: its title and icon, and the type of the page it opens.
    /// </summary>
    public class MasterDetailItem : ViewModelBase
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

        private string iconSource;
        public string IconSource
        {
            get { return iconSource; }
            set
            {
                if (iconSource == value)
                    return;
                iconSource = value;
                OnPropertyChanged();
            }
        }

        public Type TargetType { get; set; }
    }
}
