/*
 * Holds one phone number of a contact and the icon of its kind of device as bindable properties;
 * each setter raises PropertyChanged only when the value really changes.
 */
using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// A phone number of a contact, with the icon of its kind of device.
    /// </summary>
    public class PersonContacts : ViewModelBase
    {
        public int Id { get; set; }

        private string contactNumber;
        public string ContactNumber
        {
            get { return contactNumber; }
            set
            {
                // Assigning an equal string returns early, so bound views are not refreshed for
                // nothing.
                if (contactNumber == value)
                    return;
                contactNumber = value;
                OnPropertyChanged();
            }
        }

        private string deviceIcon;
        public string DeviceIcon
        {
            get { return deviceIcon; }
            set
            {
                if (deviceIcon == value)
                    return;
                deviceIcon = value;
                OnPropertyChanged();
            }
        }
    }
}
