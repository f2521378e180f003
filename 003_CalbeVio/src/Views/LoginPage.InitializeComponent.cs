/*
 * Builds the login screen in code: a platform background image, then a logo row and a credentials
 * grid. The credentials grid holds username and password fields, a sign-in control, remember and
 * forgot links, and a sign-up link. Each row comes from its own factory, which sets its grid row
 * before CredentialLayout adds it. Inputs, validation state, icons and actions bind by path to the
 * page's BindingContext. Styles and converters are looked up first in page resources, then in
 * application resources.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using CalbeVio.Behaviours;
using CalbeVio.CustomControls;

namespace CalbeVio.Views
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	[DesignTimeVisible(false)]
	public partial class LoginPage : ContentPage
	{
        /// <summary>
        /// Points at the page itself and is set at the start of InitializeComponent.
        /// </summary>
        private LoginPage LabeledSwitchRoot;
        /// <summary>
        /// Row 0 (10 stars) is empty top space, the logo sits in row 1 and the credentials in row
        /// 2; the 1:100:1 columns leave thin side margins.
        /// </summary>
        private Grid ParentLayout;
        private StackLayout LogoLayout;
        private SvgCachedImage imgLogoLogin;
        private Grid CredentialLayout;
        private EntryBorder email;
        private EntryBorder password;
        private SvgCachedImage iconViewPassword;
        private Button signinBtn;
        private CustomSwitch switchRemember;
        private Label lblRemember;
        private Label lblForget;
        private Label lblNoAccount;

        /// <summary>
        /// This must run before any field is read, because it assigns the layout fields directly
        /// and email, password, signinBtn and the labels through the factories. On platforms other
        /// than iOS and Android, no background image is added.
        /// </summary>
        private void InitializeComponent()
        {
            LabeledSwitchRoot = this;
            Visual = VisualMarker.Material;
            NavigationPage.SetHasNavigationBar(this, false);

            var rootGrid = new Grid();
            if (Device.RuntimePlatform == Device.iOS)
            {
                rootGrid.Children.Add(new Image
                {
                    Source = ImageSource.FromFile("ic_background.png"),
                    Aspect = Aspect.Fill
                });
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                rootGrid.Children.Add(new CachedImage
                {
                    Source = ImageSource.FromFile("ic_background.png"),
                    Aspect = Aspect.Fill
                });
            }

            ParentLayout = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Style = (Style)Resource("ParentLayoutGrid")
            };
            ParentLayout.RowDefinitions.Add(new RowDefinition { Height = Stars(10) });
            ParentLayout.RowDefinitions.Add(new RowDefinition { Height = Stars(25) });
            ParentLayout.RowDefinitions.Add(new RowDefinition { Height = Stars(65) });
            ParentLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = Stars(1) });
            ParentLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = Stars(100) });
            ParentLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = Stars(1) });

            LogoLayout = new StackLayout { Style = (Style)Resource("LogoLayout") };
            Grid.SetRow(LogoLayout, 1);
            Grid.SetColumn(LogoLayout, 1);
            imgLogoLogin = new SvgCachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                IsOpaque = true,
                Style = (Style)Resource("LogoLogin"),
                Source = SvgResource("CalbeVio.Resource.ic_login_icon.svg"),
                Scale = 1
            };
            LogoLayout.Children.Add(imgLogoLogin);
            ParentLayout.Children.Add(LogoLayout);

            CredentialLayout = new Grid
            {
                RowSpacing = 0,
                Style = (Style)Resource("CredentialLayoutGrid")
            };
            Grid.SetRow(CredentialLayout, 2);
            Grid.SetColumn(CredentialLayout, 1);
            CredentialLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CredentialLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CredentialLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CredentialLayout.RowDefinitions.Add(new RowDefinition { Height = Stars(15) });
            CredentialLayout.RowDefinitions.Add(new RowDefinition { Height = Stars(15) });

            CredentialLayout.Children.Add(CreateUsernameGrid());
            CredentialLayout.Children.Add(CreatePasswordGrid());
            CredentialLayout.Children.Add(CreateSigninGrid());
            CredentialLayout.Children.Add(CreateTextButtonGrid());
            CredentialLayout.Children.Add(CreateNoAccountLayout());

            ParentLayout.Children.Add(CredentialLayout);
            rootGrid.Children.Add(ParentLayout);
            Content = rootGrid;
        }

        /// <summary>
        /// Row 0 of the credentials grid holds the user icon, the entry across columns 1 and 2, a
        /// validation line and the first error message.
        /// </summary>
        private Grid CreateUsernameGrid()
        {
            var usernameGrid = CreateCredentialRowGrid(0);
            usernameGrid.Children.Add(CreateFieldIcon("CalbeVio.Resource.ic_user_icon.svg"));

            email = new EntryBorder
            {
                IsKeyboardEnabled = true,
                Keyboard = Keyboard.Plain,
                Style = (Style)Resource("CredentialEntryBorder"),
                Placeholder = "Username"
            };
            // Entry text binds two-way by default, so typing updates Username.Value.
            email.SetBinding(Entry.TextProperty, "Username.Value");
            Grid.SetRow(email, 0);
            Grid.SetColumn(email, 1);
            Grid.SetColumnSpan(email, 2);
            usernameGrid.Children.Add(email);

            // The line and the error label both read Username.IsValid, so they change together.
            usernameGrid.Children.Add(CreateSeparator("Username.IsValid"));
            usernameGrid.Children.Add(CreateErrorLabel("Username.Errors", "Username.IsValid"));
            return usernameGrid;
        }

        /// <summary>
        /// Row 1 repeats the username layout with a masked entry and adds a show/hide icon.
        /// </summary>
        private Grid CreatePasswordGrid()
        {
            var passwordGrid = CreateCredentialRowGrid(1);
            passwordGrid.Children.Add(CreateFieldIcon("CalbeVio.Resource.ic_lock_icon.svg"));

            password = new EntryBorder
            {
                IsKeyboardEnabled = true,
                IsPassword = true,
                Keyboard = Keyboard.Plain,
                Style = (Style)Resource("CredentialEntryBorder"),
                Placeholder = "Password"
            };
            password.SetBinding(Entry.TextProperty, "Password.Value");
            Grid.SetRow(password, 0);
            Grid.SetColumn(password, 1);
            Grid.SetColumnSpan(password, 2);
            passwordGrid.Children.Add(password);

            iconViewPassword = new SvgCachedImage
            {
                Scale = 1,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            iconViewPassword.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth6");
            iconViewPassword.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth6");
            iconViewPassword.SetBinding(CachedImage.SourceProperty, "ShowHideIcon");
            // The icon shares column 2 with the right end of the entry and is pushed to the edge
            // by EndAndExpand.
            Grid.SetColumn(iconViewPassword, 2);
            Grid.SetRow(iconViewPassword, 0);
            var showHideTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            showHideTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHideTapCommand");
            // A tap both runs ShowHideTapCommand from the binding context and calls ShowPass on
            // the page.
            showHideTap.Tapped += ShowPass;
            iconViewPassword.GestureRecognizers.Add(showHideTap);
            passwordGrid.Children.Add(iconViewPassword);

            passwordGrid.Children.Add(CreateSeparator("Password.IsValid"));
            passwordGrid.Children.Add(CreateErrorLabel("Password.Errors", "Password.IsValid"));
            return passwordGrid;
        }

        /// <summary>
        /// Shared layout for a credential field. Row 0 is auto for the icon and entry, row 1 is a
        /// fixed 1-unit line for the separator, and row 2 holds the error text. Columns split
        /// 10:65:25, and the height comes from a screen-width resource so both field rows match.
        /// </summary>
        private Grid CreateCredentialRowGrid(int row)
        {
            var rowGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(rowGrid, row);
            rowGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth20");
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = Stars(25) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Stars(10) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Stars(65) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Stars(25) });
            return rowGrid;
        }

        /// <summary>
        /// Fills column 0 and uses the same size resource as the show/hide icon, so all field icons
        /// have the same dimensions.
        /// </summary>
        private SvgCachedImage CreateFieldIcon(string resourceName)
        {
            var icon = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = SvgResource(resourceName),
                Scale = 1
            };
            Grid.SetRow(icon, 0);
            Grid.SetColumn(icon, 0);
            icon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth6");
            icon.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth6");
            return icon;
        }

        /// <summary>
        /// The line spans all three columns of row 1, and its behaviour receives the field's bound
        /// IsValid value.
        /// </summary>
        private BoxView CreateSeparator(string isValidPath)
        {
            var separator = new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = (Color)Resource("SeperatorColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumnSpan(separator, 3);
            Grid.SetRow(separator, 1);
            var validation = new EntryLineValidationBehaviour();
            validation.SetBinding(EntryLineValidationBehaviour.IsValidProperty, isValidPath);
            separator.Behaviors.Add(validation);
            return separator;
        }

        /// <summary>
        /// Both converters are fetched with Resource when the row is built, so a key missing from
        /// page and application resources fails page construction.
        /// </summary>
        private Label CreateErrorLabel(string errorsPath, string isValidPath)
        {
            var errorLabel = new Label { Style = (Style)Resource("ErrorTextStyle") };
            Grid.SetRow(errorLabel, 2);
            Grid.SetColumnSpan(errorLabel, 3);
            errorLabel.SetDynamicResource(Label.FontSizeProperty, "ErrorFontSize");
            errorLabel.SetBinding(Label.TextProperty, new Binding(errorsPath, converter: (IValueConverter)Resource("FirstValidationErrorConverter")));
            errorLabel.SetBinding(Label.TextColorProperty, new Binding(isValidPath, converter: (IValueConverter)Resource("ColorConvertor")));
            return errorLabel;
        }

        /// <summary>
        /// Three children overlap in one cell: a faint white background button, the centred label,
        /// and a transparent button added last, which sits on top and receives taps for CmdSignin.
        /// </summary>
        private Grid CreateSigninGrid()
        {
            var signinGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            signinGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth10");
            Grid.SetRow(signinGrid, 2);

            var signinBackground = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Opacity = 0.2
            };
            // Fires only when MultiTriggerConverter's output is "true" for both the password and
            // the username text. It then raises the background's opacity from 0.2 to 0.5, and the
            // initial values return once either condition fails.
            var filledTrigger = new MultiTrigger(typeof(Button));
            filledTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("Text", converter: (IValueConverter)Resource("MultiTriggerConverter"), source: password),
                Value = "true"
            });
            filledTrigger.Conditions.Add(new BindingCondition
            {
                Binding = new Binding("Text", converter: (IValueConverter)Resource("MultiTriggerConverter"), source: email),
                Value = "true"
            });
            filledTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            filledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            filledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            signinBackground.Triggers.Add(filledTrigger);
            signinGrid.Children.Add(signinBackground);

            var signinLabel = new Label
            {
                Text = "Sign In",
                Style = (Style)Resource("CredentialButtonLable"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            signinGrid.Children.Add(signinLabel);

            // The trigger above does not touch this button; its enabled state follows CmdSignin.
            signinBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                Opacity = 0.2
            };
            signinBtn.SetBinding(Button.CommandProperty, "CmdSignin");
            signinGrid.Children.Add(signinBtn);
            return signinGrid;
        }

        /// <summary>
        /// Row 3 puts the remember-me group in column 0, hidden by IsVisible = false, and the
        /// forgot-password link in column 1.
        /// </summary>
        private Grid CreateTextButtonGrid()
        {
            var textButtonGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                Style = (Style)Resource("TextButtonLayout")
            };
            Grid.SetRow(textButtonGrid, 3);
            textButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            textButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var switchGrid = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Resource("SwitchGrid")
            };
            Grid.SetColumn(switchGrid, 0);
            switchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            switchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            switchRemember = new CustomSwitch
            {
                Style = (Style)Resource("LoginPageSwitch"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(switchRemember, 0);
            // The binding is two-way so that toggling writes RememberMe back.
            switchRemember.SetBinding(Switch.IsToggledProperty, "RememberMe", BindingMode.TwoWay);
            switchGrid.Children.Add(switchRemember);

            lblRemember = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Remember Me",
                Style = (Style)Resource("CredentialTextButton"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(lblRemember, 1);
            // Tapping the label runs CmdRememberUser; it does not flip the switch directly.
            lblRemember.GestureRecognizers.Add(CreateCommandTap("CmdRememberUser"));
            switchGrid.Children.Add(lblRemember);
            textButtonGrid.Children.Add(switchGrid);

            lblForget = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Text = "Forgot Password?",
                Style = (Style)Resource("CredentialTextButton")
            };
            Grid.SetColumn(lblForget, 1);
            lblForget.GestureRecognizers.Add(CreateCommandTap("CmdForget"));
            textButtonGrid.Children.Add(lblForget);
            return textButtonGrid;
        }

        private StackLayout CreateNoAccountLayout()
        {
            var noAccountLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Row 4 (15 stars) centres the sign-up link vertically.
            Grid.SetRow(noAccountLayout, 4);

            lblNoAccount = new Label
            {
                Style = (Style)Resource("CredentialTextButton"),
                Text = "Don't Have an Account?",
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblNoAccount.GestureRecognizers.Add(CreateCommandTap("CmdNoAccount"));
            noAccountLayout.Children.Add(lblNoAccount);
            return noAccountLayout;
        }

        private static TapGestureRecognizer CreateCommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path resolves against the binding context the recognizer inherits from the label
            // it is attached to.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// Page resources are searched first, then application resources, whose indexer throws when
        /// the key is in neither. Example: a key defined only at application level fails the first
        /// test and is read from Application.Current.Resources.
        /// </summary>
        private object Resource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static ImageSource SvgResource(string resourceName)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://" + resourceName);
        }

        /// <summary>
        /// Proportional size shorthand: the page rows Stars(10), Stars(25) and Stars(65) get 10%,
        /// 25% and 65% of the height.
        /// </summary>
        private static GridLength Stars(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }
    }      
}
