/*
 * Drives the voicemail settings screen: the page binds to the view model held by
 * App.Instance.oConfigurePage, and its handlers read and write that shared object. The constructor
 * resets the save state and picks platform-specific layout values. PIN typing flows through
 * HiddenEntry_TextChanged, which sets the save button's label and enabled state. The focus
 * handlers use the OnPageAppeared flag to decide whether a focus gained by HiddenEntry is kept.
 * Leaving the page pauses the view model once, and RefreshConfigureDetails reloads the
 * configuration for a given public number.
 */
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using CalbeVio.CustomControls;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using CalbeVio.Helper;
using System.Threading.Tasks;

namespace CalbeVio.Views
{
    /// <summary>
    /// VoiceMailPage - Initialises data in the VoiceMail page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoiceMailPage : ContentPage
    {
        /// <summary>
        /// When true, the next focus HiddenEntry gains is dropped right away; Entry_Tapped clears
        /// it first so that a tap's focus is kept.
        /// </summary>
        public bool OnPageAppeared = false;
        #region Page Initialiser

        /// <summary>
        /// Voicemail Page initialised with ConfigurePageViewModel to load it data. 
        /// </summary>
        public VoiceMailPage()
        {
            InitializeComponent();
            // The view model is shared, not created here, so the resets below also change state
            // that other pages using it see.
            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;
            App.Instance.oConfigurePage.oConfigurePageViewModel.SaveEnabled = false;
            App.Instance.oConfigurePage.oConfigurePageViewModel.StrSaveDelete = "Save";
            // Android is the default; iOS switches to its own grid style and moves the public
            // number to row 1 instead of row 0.
            Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridAndroid"];
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridiOS"];
            }

        }


        protected override void OnAppearing()
        {
            try
            {
                // Sets the Android window to resize when the soft keyboard opens; errors from this
                // call are logged and the page still appears.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            } 
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            try
            {
                // IsPaused is set before PauseVM so that a later disappearance skips the pause
                // until something clears the flag.
                if (!App.Instance.oConfigurePage.oConfigurePageViewModel.IsPaused)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.IsPaused = true;
                    App.Instance.oConfigurePage.oConfigurePageViewModel?.PauseVM("VoiceMail");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnDisappearing();
        }

        public async Task RefreshConfigureDetails(string PublicNumber)
        {
            try
            {

                // A null number makes no request and leaves the current details in place.
                if (PublicNumber != null)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(PublicNumber);

                    // The fetched result is stored even when it is null, but StatusUpdate runs
                    // only for a non-null result.
                    if (App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails != null)
                    {
                        App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to Handle the text changed event of VoiceMail PinNo.Enables saving the Pin if it's a valid pin of 4 numerical digits or else shows an error toast for invalid inputs.
        /// </summary>
        void HiddenEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    // An empty string passes this digit check, so deleting every character reaches
                    // the empty-PIN branch below.
                    if (e.NewTextValue.All(Char.IsDigit))
                    {
                        // The checks use the view model's VoiceMailPin, not e.NewTextValue; a PIN
                        // longer than 4 characters matches no branch and leaves the save state
                        // unchanged.
                        if (!string.IsNullOrWhiteSpace(App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin))
                        {
                            if (App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin.Length == 4)
                            {
                                // Example: with storedPin "1234", entering "1234" labels the
                                // button "Clear", while "1235" labels it "Save"; either way saving
                                // is enabled and the keyboard is dismissed.
                                if (App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin != App.Instance.oConfigurePage.oConfigurePageViewModel.storedPin)
                                {
                                    App.Instance.oConfigurePage.oConfigurePageViewModel.StrSaveDelete = "Save";
                                }
                                else
                                {
                                    App.Instance.oConfigurePage.oConfigurePageViewModel.StrSaveDelete = "Clear";
                                }
                                App.Instance.oConfigurePage.oConfigurePageViewModel.SaveEnabled = true;
                                HiddenEntry.Unfocus();
                            }
                            else if (App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin.Length < 4)
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.SaveEnabled = false;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.StrSaveDelete = "Save";
                            }
                        }
                        else if (string.IsNullOrEmpty(App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin))
                        {
                            // An empty PIN that differs from a stored one enables saving so the
                            // stored PIN can be removed; if nothing is stored, saving stays
                            // disabled.
                            if (App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin != App.Instance.oConfigurePage.oConfigurePageViewModel.storedPin)
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.SaveEnabled = true;
                            }
                            else
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.SaveEnabled = false;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.StrSaveDelete = "Save";
                            }
                            HiddenEntry.Unfocus();
                        }
                    }
                    else
                    {
                        // Drops the last character of VoiceMailPin, e.g. "12a" becomes "12", and
                        // then shows the error toast.
                        App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin = App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin.Remove(App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin.Length - 1);
                        Utilities.ToastMessage("Please enter a valid 4 digit PIN number");
                    }
                }
            } 
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void CheckBox_Checked(object sender, EventArgs e)
        {
            try
            {
                if (e != null)
                {
                    // Passes the opposite of the current CheckVoiceTranscribe value to
                    // TransriptionStatus.
                    App.Instance.oConfigurePage.oConfigurePageViewModel.TransriptionStatus(!App.Instance.oConfigurePage.oConfigurePageViewModel.CheckVoiceTranscribe);
                }
            } 
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void Entry_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Clearing the flag before Focus keeps HiddenEntry_Focused from unfocusing the
                // entry the user just tapped.
                OnPageAppeared = false;
                HiddenEntry.Focus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void HiddenEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Puts the cursor after the last PIN character, so typing always appends to the
                // PIN.
                HiddenEntry.CursorPosition = App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailPin.Length;
                // A focus that arrives while OnPageAppeared is true is undone once, and the flag
                // is cleared so the next focus is kept.
                if (HiddenEntry.IsFocused && OnPageAppeared)
                {
                    OnPageAppeared = false;
                    HiddenEntry.Unfocus();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion
    }
}
