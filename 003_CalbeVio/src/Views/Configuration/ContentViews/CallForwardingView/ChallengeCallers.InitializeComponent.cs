/*
 * Builds the challenge callers content view in code. It holds an introductory text frame, two
 * radio options for challenging callers or not, a caption, and a voice message area. When
 * CallerVoiceExist is true the area shows a player, the message text and action icons. When it is
 * false it shows only the message with upload and keyboard icons. State and actions come through
 * bindings to the binding context, and every style and resource is read from the application
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Models;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using CalbeVio.CustomControls;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeCallers : ContentView
    {
        #region Constructor


        #endregion

        #region Layout

        /// <summary>
        /// The root has four rows: the intro frame, the options, the caption, and a star row that
        /// holds both voice sections in the same cell, where complementary visibility bindings show
        /// only one. Both radio options bind CheckChallengeCaller TwoWay, the second through
        /// InverseBoolConverter, so checking one unchecks the other. Their taps send "True" or
        /// "False" to CmdChallengeCallerORNot.
        /// </summary>
        private void InitializeComponent()
        {
            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var introLabel = new JustifiedLabel
            {
                Text = AppStrings.ChallengeCallerText,
                TextColor = Color.FromHex("#0077BC"),
                FontFamily = GetResource<string>("RegularFont"),
                Style = GetResource<Style>("TextFrameContent")
            };
            var introFrame = new Frame
            {
                BackgroundColor = Color.FromHex("#D6F3FF"),
                BorderColor = Color.FromHex("#B5E0F9"),
                Style = GetResource<Style>("TextFrame"),
                Content = introLabel
            };
            rootGrid.Children.Add(introFrame, 0, 0);

            var optionsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            optionsGrid.SetDynamicResource(View.MarginProperty, "Thickness0202");
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var challengeLabel = new Label { Text = "Challenge callers" };
            var challengeOption = CreateChallengeOption(
                "Thickness2andHalf001",
                new Binding("CheckChallengeCaller", BindingMode.TwoWay),
                challengeLabel,
                "True");
            optionsGrid.Children.Add(challengeOption, 0, 0);

            var noChallengeLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Do not challenge callers"
            };
            var noChallengeOption = CreateChallengeOption(
                "Thickness2andHalf000",
                new Binding("CheckChallengeCaller", BindingMode.TwoWay, GetResource<IValueConverter>("InverseBoolConverter")),
                noChallengeLabel,
                "False");
            optionsGrid.Children.Add(noChallengeOption, 0, 1);

            rootGrid.Children.Add(optionsGrid, 0, 1);

            var messageCaption = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "The message inviting your caller to press 1",
                Style = GetResource<Style>("CallForwardingLabel")
            };
            rootGrid.Children.Add(messageCaption, 0, 2);

            rootGrid.Children.Add(CreateExistingVoiceSection(), 0, 3);
            rootGrid.Children.Add(CreateMissingVoiceSection(), 0, 3);

            Content = rootGrid;
        }

        /// <summary>
        /// Builds one option row: the radio button in an auto column, the label in a star column,
        /// and an overlaid box. The box turns a tap anywhere on the row into the bound command,
        /// with commandParameter as its parameter.
        /// </summary>
        private static Grid CreateChallengeOption(string marginKey, BindingBase checkedBinding, Label label, string commandParameter)
        {
            var optionGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            optionGrid.SetDynamicResource(View.MarginProperty, marginKey);
            optionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            optionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var radioButton = new Plugin.InputKit.Shared.Controls.RadioButton
            {
                Style = GetResource<Style>("ConfigurationInputRadioButton")
            };
            radioButton.SetBinding(Plugin.InputKit.Shared.Controls.RadioButton.IsCheckedProperty, checkedBinding);
            optionGrid.Children.Add(radioButton, 0, 0);

            label.Style = GetResource<Style>("ConfigurationCheckBoxButtonText");
            optionGrid.Children.Add(label, 1, 0);

            var tapArea = new BoxView();
            tapArea.GestureRecognizers.Add(CreateTap("CmdChallengeCallerORNot", commandParameter));
            // Columns 0 to 2 and rows 0 to 1 make the box span both columns of the single row.
            // Because it is added last, it lies on top of the other children.
            optionGrid.Children.Add(tapArea, 0, 2, 0, 1);

            return optionGrid;
        }

        /// <summary>
        /// Has three rows: the player, the message frame and the action icons. The two action grids
        /// share row 2 and bind IsVisible to CallerDeleteDisabled and its inverse. Upload, keyboard
        /// and delete show when deletion is allowed; otherwise only upload and keyboard show.
        /// </summary>
        private static Grid CreateExistingVoiceSection()
        {
            var voiceGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            voiceGrid.SetBinding(VisualElement.IsVisibleProperty, "CallerVoiceExist");
            voiceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            voiceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            voiceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            voiceGrid.Children.Add(CreatePlayer(), 0, 0);

            var messageFrame = CreateMessageFrame();
            voiceGrid.Children.Add(messageFrame, 0, 1);

            var deletableActions = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            deletableActions.SetBinding(VisualElement.IsVisibleProperty, "CallerDeleteDisabled", converter: GetResource<IValueConverter>("InverseBoolConverter"));
            // The star columns on both sides share the leftover width equally, which centres the
            // auto-width icons.
            deletableActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            deletableActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            deletableActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            deletableActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            deletableActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            deletableActions.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_upload_voicemail.svg", "CallerCmdUploadTapped", null), 1, 0);
            deletableActions.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_keyboard.svg", "CallerCmdKeyboardTapped", "Thickness6060"), 2, 0);
            deletableActions.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_delete_rounded.svg", "CallerCmdDeleteTapped", null), 3, 0);
            voiceGrid.Children.Add(deletableActions, 0, 2);

            var fixedActions = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            fixedActions.SetBinding(VisualElement.IsVisibleProperty, "CallerDeleteDisabled");
            fixedActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            fixedActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            fixedActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            fixedActions.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            fixedActions.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_upload_voicemail.svg", "CallerCmdUploadTapped", "Thickness0030"), 1, 0);
            fixedActions.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_keyboard.svg", "CallerCmdKeyboardTapped", "Thickness3000"), 2, 0);
            voiceGrid.Children.Add(fixedActions, 0, 2);

            return voiceGrid;
        }

        /// <summary>
        /// Shown when CallerVoiceExist is false. The message frame spans all four columns of row 0,
        /// and the upload and keyboard icons sit centred between star columns in row 1.
        /// </summary>
        private static Grid CreateMissingVoiceSection()
        {
            var emptyGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            emptyGrid.SetBinding(VisualElement.IsVisibleProperty, "CallerVoiceExist", converter: GetResource<IValueConverter>("InverseBoolConverter"));
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            emptyGrid.Children.Add(CreateMessageFrame(), 0, 4, 0, 1);
            emptyGrid.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_upload_voicemail.svg", "CallerCmdUploadTapped", "Thickness0030"), 1, 1);
            emptyGrid.Children.Add(CreateActionButton("resource://CalbeVio.Resource.ic_keyboard.svg", "CallerCmdKeyboardTapped", "Thickness3000"), 2, 1);

            return emptyGrid;
        }

        /// <summary>
        /// Lays out one player row: a play or pause icon, the elapsed position, a seek slider, a
        /// speaker icon and the total duration. Only the slider has a star column, so it takes the
        /// remaining width.
        /// </summary>
        private static Grid CreatePlayer()
        {
            var playerGrid = new Grid();
            playerGrid.SetDynamicResource(View.MarginProperty, "Thickness2220");
            playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            playerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var playIcon = new SvgCachedImage { Style = GetResource<Style>("PlayerIcon") };
            var playTap = CreateTap("CallerPlayPauseResumeCommand", null);
            playTap.NumberOfTapsRequired = 1;
            playIcon.GestureRecognizers.Add(playTap);
            // These triggers swap the icon source by CallerIsPaused: "False" shows the pause icon,
            // and "True" shows the play icon.
            playIcon.Triggers.Add(CreatePausedTrigger("False", "resource://CalbeVio.Resource.ic_voice_pause.svg"));
            playIcon.Triggers.Add(CreatePausedTrigger("True", "resource://CalbeVio.Resource.ic_voice_play.svg"));
            playerGrid.Children.Add(playIcon, 0, 0);

            var positionLabel = new Label { Style = GetResource<Style>("PlayerDuration") };
            positionLabel.SetBinding(Label.TextProperty, "CallerPositionDisplay");
            playerGrid.Children.Add(positionLabel, 1, 0);

            var positionSlider = new Slider();
            // Maximum comes from CallerDuration. The slider keeps Value within Minimum to Maximum,
            // so the TwoWay position binding stays within the duration.
            positionSlider.SetBinding(Slider.MaximumProperty, "CallerDuration");
            positionSlider.SetBinding(Slider.DragStartedCommandProperty, "CallerDragStartedCommand");
            positionSlider.SetBinding(Slider.DragCompletedCommandProperty, "CallerDragCompletedCommand");
            positionSlider.SetBinding(Slider.ValueProperty, "CallerCurrentPosition", BindingMode.TwoWay);
            positionSlider.Style = GetResource<Style>("PlayerSlider");
            playerGrid.Children.Add(positionSlider, 2, 0);

            var speakerIcon = new SvgCachedImage();
            speakerIcon.SetValue(CachedImage.SourceProperty, ImageFrom("resource://CalbeVio.Resource.ic_speaker.svg"));
            speakerIcon.Style = GetResource<Style>("PlayerIcon");
            playerGrid.Children.Add(speakerIcon, 3, 0);

            var durationLabel = new Label();
            durationLabel.SetBinding(Label.TextProperty, "CallerDurationDisplay");
            durationLabel.Style = GetResource<Style>("PlayerDuration");
            playerGrid.Children.Add(durationLabel, 4, 0);

            return playerGrid;
        }

        /// <summary>
        /// Creates a new frame on every call, since a view can have only one parent and both voice
        /// sections call this method.
        /// </summary>
        private static Frame CreateMessageFrame()
        {
            var messageFrame = new Frame { Style = GetResource<Style>("TextFrame") };
            messageFrame.SetDynamicResource(View.MarginProperty, "Thickness0202");

            var messageLabel = new JustifiedLabel();
            messageLabel.SetBinding(Label.TextProperty, "CallerVoiceMailText");
            messageLabel.Style = GetResource<Style>("TextFrameContent");
            messageFrame.Content = messageLabel;

            return messageFrame;
        }

        private static SvgCachedImage CreateActionButton(string source, string commandPath, string marginKey)
        {
            var button = new SvgCachedImage();
            // With a null marginKey, no margin resource is attached.
            if (marginKey != null)
            {
                button.SetDynamicResource(View.MarginProperty, marginKey);
            }
            button.SetValue(CachedImage.SourceProperty, ImageFrom(source));
            button.Style = GetResource<Style>("ActionButton");
            button.GestureRecognizers.Add(CreateTap(commandPath, null));
            return button;
        }

        /// <summary>
        /// Builds a trigger that sets the image source when CallerIsPaused matches value.
        /// </summary>
        private static DataTrigger CreatePausedTrigger(string value, string source)
        {
            var trigger = new DataTrigger(typeof(SvgCachedImage))
            {
                Binding = new Binding("CallerIsPaused"),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = CachedImage.SourceProperty, Value = ImageFrom(source) });
            return trigger;
        }

        private static TapGestureRecognizer CreateTap(string commandPath, object commandParameter)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // A null parameter is not assigned, so the tap's CommandParameter keeps its default.
            if (commandParameter != null)
            {
                tap.CommandParameter = commandParameter;
            }
            return tap;
        }

        private static object ImageFrom(string uri)
        {
            return new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(uri);
        }

        /// <summary>
        /// Reads only the application resources, not any on this view. The indexer throws on a
        /// missing key, and the cast throws when the value is not a T.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        #endregion
    }
}
