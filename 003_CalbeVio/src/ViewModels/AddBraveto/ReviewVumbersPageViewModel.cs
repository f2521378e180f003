using System.Collections.ObjectModel;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.AddBraveto
{
    /// <summary>
    /// The review step of adding numbers shows the selection held by the search page's view
    /// model, so it reads and acts through that one and relays its changes.
    /// </summary>
    public class ReviewVumbersPageViewModel : ViewModelBase
    {
        private readonly SearchNumberPageViewModel oSearchNumberPageViewModel;

        public ObservableCollection<NumberPurchase> LstReviews => oSearchNumberPageViewModel.LstReviews;

        public int Selectedcount => oSearchNumberPageViewModel.Selectedcount;

        public Command CmdBackTapped => oSearchNumberPageViewModel.CmdBackTapped;

        public Command CmdConfirmation => oSearchNumberPageViewModel.CmdConfirmation;

        public Command CmdForwardNumberPopupTap => oSearchNumberPageViewModel.CmdForwardNumberPopupTap;

        public ReviewVumbersPageViewModel()
        {
            oSearchNumberPageViewModel = App.Instance.oSearchNumberPage.oSearchNumberPageViewModel;
            oSearchNumberPageViewModel.PropertyChanged += (sender, e) => OnPropertyChanged(e.PropertyName);
        }
    }
}
