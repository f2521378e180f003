/*
 * Implements a collapsible section with a tappable title whose content view is shown or hidden.
 * Changing IsOpen, by a tap or through a binding, runs IsOpenChanged, which calls Close or Open to
 * swap the header colours per platform, set the content's visibility and animate it. Opening also
 * passes the Title to the configure page's view model. The constructor applies the closed look
 * once directly, because IsOpen already starts at its default of false and so raises no change
 * callback.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccordionVoiceMail : ContentView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        public static readonly BindableProperty AccordionContentViewProperty =
            BindableProperty.Create(
                nameof(AccordionContentView),
                typeof(View),
                typeof(AccordionVoiceMail));

        public View AccordionContentView
        {
            get => (View) GetValue(AccordionContentViewProperty);
            set
            {
                // Assigning the same view again returns early, so neither SetValue nor the extra
                // change notification runs.
                if (Equals(AccordionContentView, value))
                {
                    return;
                }

                SetValue(AccordionContentViewProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                nameof(Title),
                typeof(string),
                typeof(AccordionVoiceMail));

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set
            {
                // The comparison is ordinal and case-sensitive, so titles differing only in letter
                // case count as a change.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The default binding mode is TwoWay, so a tap that toggles IsOpen also updates a bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(
                nameof(IsOpen),
                typeof(bool),
                typeof(AccordionVoiceMail),
                false,
                BindingMode.TwoWay,
                propertyChanged: IsOpenChanged);

        public bool IsOpen
        {
            get => (bool) GetValue(IsOpenProperty);
            set
            {
                if (IsOpen == value)
                {
                    return;
                }

                SetValue(IsOpenProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(
                nameof(HeaderBackgroundColor),
                typeof(Color),
                typeof(AccordionVoiceMail),
                Color.FromHex("#FFFFFF"),
                BindingMode.OneWay);

        public Color HeaderBackgroundColor
        {
            get => (Color) GetValue(HeaderBackgroundColorProperty);
            set
            {
                if (HeaderBackgroundColor == value)
                {
                    return;
                }

                SetValue(HeaderBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty HeaderTextColorProperty =
            BindableProperty.Create(
                nameof(HeaderTextColor),
                typeof(Color),
                typeof(AccordionVoiceMail),
                Color.FromHex("#004C84"),
                BindingMode.OneWay);

        /// <summary>
        /// This is static, so every instance shares it; changing it alters all later open and close
        /// animations.
        /// </summary>
        public static uint AnimationDuration { get; set; } = 250;

        public Color HeaderTextColor
        {
            get => (Color) GetValue(HeaderTextColorProperty);
            set
            {
                if (HeaderTextColor == value)
                {
                    return;
                }

                SetValue(HeaderTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// By the time this runs the new value is already stored, so view.IsOpen equals newValue.
        /// </summary>
        private static void IsOpenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable == null || newValue == null)
            {
                return;
            }

            var view = (AccordionVoiceMail) bindable;
            // This flag is true only when the section has just opened, so the view model hears
            // about opening, not closing.
            bool callEvent = (bool) newValue;
            if (!view.IsOpen)
            {
                VisualStateManager.GoToState(view, "Open");
                view.Close();
            }
            else
            {
                VisualStateManager.GoToState(view, "Closed");
                view.Open();
            }
            
            if (callEvent == true)
            {
                // The view model receives the Title, so distinct sections need distinct titles to
                // be told apart.
                App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailAccordionStateChange(view.Title);
            }
        }

        public AccordionVoiceMail()
        {
            try
            {
                InitializeComponent();
                // Close is called directly because setting IsOpen to false on its default does not
                // fire IsOpenChanged.
                Close();
                IsOpen = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it; exceptions are caught and logged here.
        /// </summary>
        private async void Close()
        {
            try
            {
                HeaderTextColor = Color.FromHex("#004C84");
                // On Android the closed header is transparent, while other platforms use a white
                // background.
                if (Device.RuntimePlatform == "Android")
                {
                    HeaderBackgroundColor = Color.Transparent;
                }
                else
                {
                    HeaderBackgroundColor = Color.FromHex("#FFFFFF");
                }

                // The content is hidden before the fade starts, so it disappears at once rather
                // than after the 50 ms fade.
                _accContent.IsVisible = false;
                // Both animations run together; TranslateTo to (0, 0) lasts AnimationDuration (250
                // ms by default), so the await ends after about 250 ms.
                await Task.WhenAll(
                    _accContent.TranslateTo(0, 0, AnimationDuration),
                    _accContent.FadeTo(0, 50));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void Open()
        {
            try
            {
                // Android fills the opened header with the dark blue, while other platforms leave
                // it transparent, and both use white text.
                if (Device.RuntimePlatform == "Android")
                {
                    HeaderBackgroundColor = Color.FromHex("#004C84");
                }
                else
                {
                    HeaderBackgroundColor = Color.Transparent;
                }

                HeaderTextColor = Color.FromHex("#FFFFFF");
                _accContent.IsVisible = true;
                await Task.WhenAll(
                    _accContent.TranslateTo(0, 0, AnimationDuration),
                    _accContent.FadeTo(
                        30,
                        50,
                        easing: Easing.SinIn));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void TitleTapped(object sender, EventArgs e)
        {
            // Going through the setter rather than SetValue keeps the equality guard and triggers
            // IsOpenChanged, which opens or closes the content.
            IsOpen = !IsOpen;
        }
    }
}
