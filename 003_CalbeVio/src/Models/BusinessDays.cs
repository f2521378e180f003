using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// A weekday of the business hours (DayInit, its short name as in inHoursScheduleDays, any
    /// case) and whether it is a business day.
    /// </summary>
    public class BusinessDays : ViewModelBase
    {
        private string dayInit;
        public string DayInit
        {
            get { return dayInit; }
            set
            {
                if (dayInit == value)
                    return;
                dayInit = value;
                OnPropertyChanged();
            }
        }

        private bool boolImage;
        public bool BoolImage
        {
            get { return boolImage; }
            set
            {
                if (boolImage == value)
                    return;
                boolImage = value;
                OnPropertyChanged();
            }
        }
    }
}
