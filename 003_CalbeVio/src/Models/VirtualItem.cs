using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// A row of the All Vumbers list: the number's nickname (or the number when it has none),
    /// the number, and boolImage set on the active one.
    /// </summary>
    public class VirtualItem : ViewModelBase
    {
        private string strVirtualName;
        public string StrVirtualName
        {
            get { return strVirtualName; }
            set
            {
                if (strVirtualName == value)
                    return;
                strVirtualName = value;
                OnPropertyChanged();
            }
        }

        private string strVirtualNumber;
        public string StrVirtualNumber
        {
            get { return strVirtualNumber; }
            set
            {
                if (strVirtualNumber == value)
                    return;
                strVirtualNumber = value;
                OnPropertyChanged();
            }
        }

        private bool _boolImage;
        public bool boolImage
        {
            get { return _boolImage; }
            set
            {
                if (_boolImage == value)
                    return;
                _boolImage = value;
                OnPropertyChanged();
            }
        }
    }
}
