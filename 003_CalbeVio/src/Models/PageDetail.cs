using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// A tile of the configure page: the name of the settings page it opens and its image
    /// (one entry of AppConstants.AppConfiguration).
    /// </summary>
    public class PageDetail : ViewModelBase
    {
        private string pageName;
        public string PageName
        {
            get { return pageName; }
            set
            {
                if (pageName == value)
                    return;
                pageName = value;
                OnPropertyChanged();
            }
        }

        private string pageImages;
        public string PageImages
        {
            get { return pageImages; }
            set
            {
                if (pageImages == value)
                    return;
                pageImages = value;
                OnPropertyChanged();
            }
        }
    }
}
