using CalbeVio.ViewModels.Base;

namespace CalbeVio.Models
{
    /// <summary>
    /// A choice of the number of rings before voicemail, and whether it is the chosen one.
    /// </summary>
    public class VoiceMailRing : ViewModelBase
    {
        private int ringCount;
        public int RingCount
        {
            get { return ringCount; }
            set
            {
                if (ringCount == value)
                    return;
                ringCount = value;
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
