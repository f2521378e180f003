/*
 * Holds two bindable toolbar settings for the home dashboard: a text, starting null, and an
 * enabled flag, starting false. Each setter raises a change notification only when the value
 * actually changes.
 */
using CalbeVio.ViewModels.Base;

namespace CalbeVio.ViewModels.Menu
{
    public class HomeDashBoardViewModel : ViewModelBase
    {
        public string ToolBarTxt
        {
            get { return toolbartxt; }
            set
            {

                if (toolbartxt != value)
                {
                    toolbartxt = value;
                    OnPropertyChanged();
                }

            }


        }
        private string toolbartxt = null;

        public bool ToolbarEnabled
        {
            get { return toolbarenabled; }
            set
            {

                if (toolbarenabled != value)
                {
                    toolbarenabled = value;
                    OnPropertyChanged();
                }

            }


        }
        private bool toolbarenabled = false;
    }

}
