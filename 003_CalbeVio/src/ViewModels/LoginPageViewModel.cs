/*
 * Backs the sign-in form. The username and password are each a ValidatableObject with a rule that
 * rejects blank text, and the constructor pre-fills both from AppSettings. The sign-in command
 * validates both fields, writes the accepted values back to AppSettings and then awaits
 * App.Instance.Login(). The other commands show fixed alerts or flip the remember-me and
 * show-password flags. Each handler catches and logs its own exceptions instead of passing them
 * on.
 */
using System;
using System.Windows.Input;
using NLog;
using CalbeVio.Helper;
using CalbeVio.Validators;
using CalbeVio.Validators.ValidatorInterface;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    /// <summary>
    /// The sign-in form: checks that both fields are filled, hands the credentials to
    /// AppSettings and lets App sign in.
    /// </summary>
    public class LoginPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fails for an empty or blank value.
        /// </summary>
        private class IsNotNullOrEmptyRule : IValidationRule<string>
        {
            /// <summary>
            /// Check never reads this; it only carries the text the constructor assigns for this
            /// field.
            /// </summary>
            public string ValidationMessage { get; set; }

            public bool Check(string value)
            {
                // IsNullOrWhiteSpace makes null, "" and "   " all fail, while " a " passes.
                return !string.IsNullOrWhiteSpace(value);
            }
        }

        private INavigation _Navigation;
        public INavigation Navigation
        {
            get => _Navigation;
            set
            {
                // Skips the assignment and the notification when the same navigation object is set
                // again.
                if (Equals(_Navigation, value))
                    return;
                _Navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        /// <summary>
        /// Username and Password get their rules in the constructor, before any Validate call in
        /// SigninTapped.
        /// </summary>
        public ValidatableObject<string> Username { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> Password { get; } = new ValidatableObject<string>();

        private bool _IsPasswordShow;
        /// <summary>
        /// True while the password is shown in clear text.
        /// </summary>
        public bool IsPasswordShow
        {
            get => _IsPasswordShow;
            set
            {
                if (_IsPasswordShow == value)
                    return;
                _IsPasswordShow = value;
                OnPropertyChanged(nameof(IsPasswordShow));
            }
        }

        /// <summary>
        /// Set when the page is shown again after signing out, so it focuses the username.
        /// </summary>
        public bool FromSignoutPage = false;

        /// <summary>
        /// Has no backing field: AppSettings is the store, so the getter returns whatever value was
        /// last written there. The equality check avoids a redundant write and notification.
        /// </summary>
        public bool RememberMe
        {
            get => AppSettings.RememberMe;
            set
            {
                if (AppSettings.RememberMe == value)
                    return;
                AppSettings.RememberMe = value;
                OnPropertyChanged(nameof(RememberMe));
            }
        }

        public ICommand CmdSignin { get; }

        public ICommand CmdForget { get; }

        public ICommand CmdNoAccount { get; }

        public ICommand CmdRememberUser { get; }

        public ICommand ShowHideTapCommand { get; }

        public LoginPageViewModel(INavigation navigation)
        {
            try
            {
                Navigation = navigation;

                // Each field gets its own rule instance so that each one reports its own
                // empty-field message.
                Username.Validations.Add(new IsNotNullOrEmptyRule { ValidationMessage = AppStrings.UserNameEmpty });
                Password.Validations.Add(new IsNotNullOrEmptyRule { ValidationMessage = AppStrings.PasswordEmpty });

                // Pre-fills the form with the credentials last saved by SigninTapped.
                Username.Value = AppSettings.UserName;
                Password.Value = AppSettings.Password;

                CmdSignin = new Command(SigninTapped);
                CmdForget = new Command(ForgetTapped);
                CmdNoAccount = new Command(NoAccountTapped);
                // Both toggles go through the property setters, so the change notifications still
                // fire.
                CmdRememberUser = new Command(() => RememberMe = !RememberMe);
                ShowHideTapCommand = new Command(() => IsPasswordShow = !IsPasswordShow);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// This is async void because Command takes a plain action, so nothing can await it; the
        /// catch below keeps exceptions from escaping.
        /// </summary>
        private async void SigninTapped()
        {
            try
            {
                // Both results are stored before the check so both fields are validated and both
                // can show messages. Writing "Username.Validate() && Password.Validate()" would
                // skip the password once the username fails.
                bool isUsernameValid = Username.Validate();
                bool isPasswordValid = Password.Validate();
                if (!isUsernameValid || !isPasswordValid)
                {
                    return;
                }

                // Only the username is trimmed; "  bob " is saved as "bob", and the password is
                // kept exactly as typed.
                AppSettings.UserName = Username.Value.Trim();
                AppSettings.Password = Password.Value;

                // The credentials are written to AppSettings before this call, because Login takes
                // no arguments.
                await App.Instance.Login();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void ForgetTapped()
        {
            try
            {
                // Only shows an alert; no navigation or state change follows.
                await App.Instance.MainPage.DisplayAlert(AppStrings.ForgetPassword, AppStrings.ResetPassword, "OK");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void NoAccountTapped()
        {
            try
            {
                await App.Instance.MainPage.DisplayAlert(AppStrings.DontHaveAccount, AppStrings.NoAccount, "OK");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
