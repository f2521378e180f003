/*
 * Builds the VoIP audio settings page in code: a header whose back icon binds to CmdBackTapped, an
 * info block, and a scrolling list with a mic volume slider and five audio toggles. Controls bind
 * by property path to the page's binding context. Styles and colors are read from
 * Application.Current.Resources, so those keys must exist before InitializeComponent runs. The
 * list has twelve auto rows: volume at row 0, toggles at even rows 2 to 10, and a separator on
 * each odd row.
 */
using FFImageLoading.Svg.Forms;
using CalbeVio.Controls;
using CalbeVio.Interfaces;
using CalbeVio.Views.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VOIPSettings : ContentPage, IView
    {
        private VOIPSettings voipPage;
        private Slider sliderVolume;
        private Switch switchVAD;
        private Switch switchAEC;
        private Switch switchCNG;
        private Switch switchAGC;
        private Switch switchANS;

        private void InitializeComponent()
        {
            voipPage = this;
            BackgroundColor = FromResources<Color>("White");
            NavigationPage.SetHasBackButton(this, false);

            var rootGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(74, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Header
            var headerMainGrid = new Grid { Style = FromResources<Style>("HeaderMainGrid") };
            Grid.SetRow(headerMainGrid, 0);
            Grid.SetColumn(headerMainGrid, 1);

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var backIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = "resource://CalbeVio.Resource.ic_arrow_left.svg",
                Style = FromResources<Style>("BackIconHeader")
            };
            Grid.SetColumn(backIcon, 0);
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdBackTapped");
            backIcon.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backIcon);

            var headerIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = "resource://CalbeVio.Resource.ic_voip_header.svg",
                Style = FromResources<Style>("SVGIconForHeader")
            };
            Grid.SetColumn(headerIcon, 2);
            headerGrid.Children.Add(headerIcon);

            var headerLabel = new Label
            {
                Text = "VOIP AUDIO SETTINGS",
                Style = FromResources<Style>("LableForHeader")
            };
            Grid.SetColumn(headerLabel, 3);
            headerGrid.Children.Add(headerLabel);

            headerMainGrid.Children.Add(headerGrid);
            rootGrid.Children.Add(headerMainGrid);

            var headerSeparator = new BoxView
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = FromResources<Color>("SeperatorColor")
            };
            Grid.SetRow(headerSeparator, 1);
            Grid.SetColumnSpan(headerSeparator, 3);
            rootGrid.Children.Add(headerSeparator);

            // Info text
            var infoGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            infoGrid.SetDynamicResource(VisualElement.StyleProperty, "SettingsInfoGrid");
            Grid.SetRow(infoGrid, 2);
            Grid.SetColumnSpan(infoGrid, 3);
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            var infoLabel = new Label
            {
                Text = "These settings are for VoIP calls.",
                VerticalTextAlignment = TextAlignment.Center,
                Style = FromResources<Style>("SoundLabelHeader")
            };
            Grid.SetRow(infoLabel, 1);
            infoGrid.Children.Add(infoLabel);

            var warningLabel = new Label
            {
                Text = "Don't change them unless there is a related issue.",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = FromResources<Style>("SoundLabelHeader")
            };
            Grid.SetRow(warningLabel, 2);
            infoGrid.Children.Add(warningLabel);

            rootGrid.Children.Add(infoGrid);

            // Settings list
            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 3);
            Grid.SetColumn(scrollView, 1);

            var settingsGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = FromResources<Color>("White"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            for (int row = 0; row < 12; row++)
            {
                settingsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(79, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(19, GridUnitType.Star) });

            var volumeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Style = FromResources<Style>("SettingsGridStackLayout"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(volumeLayout, 0);
            Grid.SetColumn(volumeLayout, 1);
            Grid.SetColumnSpan(volumeLayout, 2);

            var micIcon = new SvgCachedImage { IsOpaque = true };
            micIcon.SetDynamicResource(VisualElement.StyleProperty, "SpeakerMicICGrid");
            micIcon.Source = "resource://CalbeVio.Resource.ic_mic_settings.svg";
            micIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            micIcon.HorizontalOptions = LayoutOptions.Start;
            micIcon.Scale = 1;
            volumeLayout.Children.Add(micIcon);

            var volumeLabel = new Label();
            volumeLabel.SetBinding(Label.TextProperty, new Binding("OutputVolumeScalingPercent", stringFormat: "Mic Volume ({0})"));
            volumeLabel.Style = FromResources<Style>("SSettingsTitleText");
            volumeLayout.Children.Add(volumeLabel);

            sliderVolume = new Slider
            {
                Maximum = 1000,
                Minimum = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            sliderVolume.SetBinding(Slider.ValueProperty, "OutputVolumeScaling");
            sliderVolume.ThumbColor = FromResources<Color>("SliderThumbColor");
            sliderVolume.MaximumTrackColor = FromResources<Color>("NavigationBarColor");
            sliderVolume.MinimumTrackColor = FromResources<Color>("NavigationBarColor");
            sliderVolume.Margin = new Thickness(30, 0, 10, 0);
            volumeLayout.Children.Add(sliderVolume);

            settingsGrid.Children.Add(volumeLayout);
            settingsGrid.Children.Add(CreateSeparator(1));

            switchVAD = AddToggleRow(settingsGrid, 2, "Voice Activity Detection (VAD)", "VAD", "IsVADEnabled");
            switchAEC = AddToggleRow(settingsGrid, 4, "Acoustic Echo Cancellation (AEC)", "AEC", "IsAECEnabled");
            switchCNG = AddToggleRow(settingsGrid, 6, "Comfort Noice Generation (CNG)", "CNG", "IsCNGEnabled");
            switchAGC = AddToggleRow(settingsGrid, 8, "Automatic Gain Control (AGC)", "AGC", "IsAGCEnabled");
            switchANS = AddToggleRow(settingsGrid, 10, "Audio Noice Suppression (ANS)", "ANS", "IsANSEnabled");

            scrollView.Content = settingsGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// Places a title and switch at the given row and a separator at row + 1, so callers pass
        /// even rows to avoid overlap; IsToggled follows toggledPath and IsEnabled follows
        /// enabledPath.
        /// </summary>
        private static Switch AddToggleRow(Grid parent, int row, string title, string toggledPath, string enabledPath)
        {
            var rowGrid = new Grid();
            Grid.SetRow(rowGrid, row);
            Grid.SetColumn(rowGrid, 1);
            Grid.SetColumnSpan(rowGrid, 2);
            rowGrid.SetDynamicResource(VisualElement.StyleProperty, "LocalSettingsGrid");
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            var titleLabel = new Label
            {
                Text = title,
                Style = FromResources<Style>("SettingsTitleText")
            };
            Grid.SetColumn(titleLabel, 0);
            rowGrid.Children.Add(titleLabel);

            var toggle = new Switch();
            toggle.SetBinding(Switch.IsToggledProperty, toggledPath);
            toggle.SetBinding(VisualElement.IsEnabledProperty, enabledPath);
            toggle.OnColor = Color.FromHex("#D9FFC7");
            Grid.SetColumn(toggle, 1);
            toggle.Style = FromResources<Style>("AppSettingsSwitch");
            rowGrid.Children.Add(toggle);

            parent.Children.Add(rowGrid);
            parent.Children.Add(CreateSeparator(row + 1));
            return toggle;
        }

        private static BoxView CreateSeparator(int row)
        {
            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = FromResources<Color>("SeperatorColor"),
                Margin = new Thickness(20, 0, 20, 0)
            };
            Grid.SetRow(separator, row);
            // Starting at column 0 and spanning three columns covers the full settings grid width.
            Grid.SetColumnSpan(separator, 3);
            return separator;
        }

        private static T FromResources<T>(string key)
        {
            // Reads the value once, unlike SetDynamicResource, so later resource changes are not
            // picked up; a value of another type makes the cast throw.
            return (T)Application.Current.Resources[key];
        }
    }
}
