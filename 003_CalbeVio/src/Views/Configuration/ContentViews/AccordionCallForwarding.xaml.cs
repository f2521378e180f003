/*
 * Runs a collapsible section with a header, a title, an icon and a content area that shows or
 * hides. Tapping the title flips IsOpen. The IsOpen change callback then restyles the header and
 * opens or closes the content. It also asks the call forwarding page to recheck its tooltip,
 * reports openings to the configure page view model, and swaps the icon between light and dark
 * variants chosen by Title. Open and Close are not awaited by their callers and log their own
 * errors.
 */
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccordionCallForwarding : ContentView
	{
		/// <summary>
		/// Shared by every instance; errors from construction, animation and tap handling are
		/// logged here instead of propagating.
		/// </summary>
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		#region Bindable Property
		/// <summary>
		/// Content shown in the collapsible area; it has no change callback, so replacing it does
		/// not touch the open state or header styling.
		/// </summary>
		public static readonly BindableProperty AccordionContentViewProperty = BindableProperty.Create("AccordionContentView",
       typeof(View), declaringType: typeof(AccordionCallForwarding), propertyChanged: null, defaultBindingMode: BindingMode.OneWay, defaultValue: null);

		public View AccordionContentView
		{
			get => (View)GetValue(AccordionContentViewProperty);
			// The CLR setters skip equal values, but bindings write through SetValue directly, so
			// reactions to a change belong in the change callbacks rather than in these setters.
			set
			{
				if (AccordionContentView == value) return;
				SetValue(AccordionContentViewProperty, value);
				OnPropertyChanged(nameof(AccordionContentView));
			}
		}

		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(AccordionCallForwarding), defaultValue: null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay, validateValue: null);
		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set
			{
				if (Title == value) return;

				SetValue(TitleProperty, value);
				OnPropertyChanged(nameof(Title));
			}
		}

		public static readonly BindableProperty TitleIconProperty = BindableProperty.Create(nameof(TitleIcon), typeof(string), typeof(AccordionCallForwarding), defaultValue: null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay, validateValue: null);
		public string TitleIcon
		{
			get => (string)GetValue(TitleIconProperty);
			set
			{
				if (TitleIcon == value) return;

				SetValue(TitleIconProperty, value);
				OnPropertyChanged(nameof(TitleIcon));
			}
		}

		/// <summary>
		/// Two-way so a toggle made inside the control flows back to a bound source; IsOpenChanged
		/// fires on each real change, whether it comes from a binding, the setter or TitleTapped.
		/// </summary>
		public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(AccordionCallForwarding), defaultValue: false, propertyChanged: IsOpenChanged, defaultBindingMode: BindingMode.TwoWay, validateValue: null);
		public bool IsOpen
		{
			get => (bool)GetValue(IsOpenProperty);
			set
			{
				if (IsOpen == value) return;

				SetValue(IsOpenProperty, value);
				OnPropertyChanged(nameof(IsOpen));
			}
		}

		public static readonly BindableProperty IsDisabledProperty = BindableProperty.Create(nameof(IsDisabled), typeof(bool), typeof(AccordionCallForwarding), defaultValue: false, propertyChanged: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null);
		public bool IsDisabled
		{
			get => (bool)GetValue(IsDisabledProperty);
			set
			{
				if (IsDisabled == value) return;

				SetValue(IsDisabledProperty, value);
				OnPropertyChanged(nameof(IsDisabled));
			}
		}

		/// <summary>
		/// The white default matches what Close applies on platforms other than Android.
		/// </summary>
		public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create("HeaderBackgroundColor",
		typeof(Color), typeof(AccordionCallForwarding), defaultValue: Color.FromHex("#FFFFFF"), propertyChanged: null, defaultBindingMode: BindingMode.OneWay, validateValue: null);

		public Color HeaderBackgroundColor
		{
			get => (Color)GetValue(HeaderBackgroundColorProperty);
			set
			{
				if (HeaderBackgroundColor == value)
					return;

				SetValue(HeaderBackgroundColorProperty, value);
				OnPropertyChanged(nameof(HeaderBackgroundColor));
			}
		}

		public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create("HeaderTextColor",
		typeof(Color), typeof(AccordionCallForwarding), defaultValue: Color.FromHex("#004C84"), propertyChanged: null, defaultBindingMode: BindingMode.OneWay, validateValue: null);

		public Color HeaderTextColor
		{
			get => (Color)GetValue(HeaderTextColorProperty);
			set
			{
				if (HeaderTextColor == value)
					return;

				SetValue(HeaderTextColorProperty, value);
				OnPropertyChanged(nameof(HeaderTextColor));
			}
		}

		private static void IsOpenChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable != null && newValue != null)
			{
				var oAccFwd = (AccordionCallForwarding)bindable;
				bool bNewValue = (bool)newValue;

				// When the callback runs, IsOpen already holds newValue, so this branch follows
				// the new state: false closes the content and true opens it.
				if (oAccFwd.IsOpen == false)
				{
					VisualStateManager.GoToState(oAccFwd, "Open");
					oAccFwd.Close();
				}
				else
				{
					VisualStateManager.GoToState(oAccFwd, "Closed");
					oAccFwd.Open();
				}

				// Runs on both opening and closing, before the configure page is notified.
				App.Instance.oCallForwardingPage.ToolTipCheck();

				// Only openings are reported, using the section title as the key; opening "Whisper
				// Message", for example, passes that exact string.
				if (bNewValue == true)
				{
					App.Instance.oConfigurePage.oConfigurePageViewModel.ForwardingAccordionStateChange(oAccFwd.Title);
				}

				// Open selects the light icon and closed the dark one; closing "Challenge Callers"
				// sets ic_challengecallers_dark.svg, and titles not listed leave TitleIcon
				// unchanged.
				switch (oAccFwd.Title)
				{
					case "Forwarding number":
						oAccFwd.TitleIcon = oAccFwd.IsOpen ? "resource://CalbeVio.Resource.CallForwarding.ic_addnumbers_light.svg" : "resource://CalbeVio.Resource.CallForwarding.ic_addnumbers_dark.svg";
						break;
					case "Your caller ID will show":
						oAccFwd.TitleIcon = oAccFwd.IsOpen ? "resource://CalbeVio.Resource.CallForwarding.ic_callerid_light.svg" : "resource://CalbeVio.Resource.CallForwarding.ic_callerid_dark.svg";
						break;
					case "Ensure call is answered by a person":
						oAccFwd.TitleIcon = oAccFwd.IsOpen ? "resource://CalbeVio.Resource.CallForwarding.ic_ensurecall_light.svg" : "resource://CalbeVio.Resource.CallForwarding.ic_ensurecall_dark.svg";
						break;
					case "Whisper Message":
						oAccFwd.TitleIcon = oAccFwd.IsOpen ? "resource://CalbeVio.Resource.CallForwarding.ic_whispermessage_light.svg" : "resource://CalbeVio.Resource.CallForwarding.ic_whispermessage_dark.svg";
						break;
					case "Challenge Callers":
						oAccFwd.TitleIcon = oAccFwd.IsOpen ? "resource://CalbeVio.Resource.CallForwarding.ic_challengecallers_light.svg" : "resource://CalbeVio.Resource.CallForwarding.ic_challengecallers_dark.svg";
						break;

				}
			}
		}

		#endregion

		#region Properties
		/// <summary>
		/// Static, so the value set in any constructor is the duration used by every instance's
		/// TranslateTo.
		/// </summary>
		public static uint AnimationDuration { get; set; }
		#endregion

		#region Constructor
		public AccordionCallForwarding()
		{
			try
			{
				InitializeComponent();

				// Called directly because IsOpen starts at false, so assigning false below returns
				// early without raising IsOpenChanged; this is what applies the closed header
				// colors. It is not awaited, so construction continues while the animation runs.
				Close();

				AnimationDuration = 250;

				IsOpen = false;
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Async void: the caller resumes at the first await and cannot observe failures, so
		/// exceptions are caught and logged inside.
		/// </summary>
		private async void Close()
		{
			try
			{
				HeaderTextColor = Color.FromHex("#004C84");

				if (Device.RuntimePlatform == "Android")
					HeaderBackgroundColor = Color.Transparent;
				else
					HeaderBackgroundColor = Color.FromHex("#FFFFFF");

				// Hidden before the fade begins, so the content disappears at once rather than
				// fading out.
				_accContent.IsVisible = false;
				await Task.WhenAll(_accContent.TranslateTo(0, 0, AnimationDuration),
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
				// Header colors mirror Close per platform: Android gets a filled #004C84 header,
				// and other platforms get a transparent one; both get white text.
				if (Device.RuntimePlatform == "Android")
					HeaderBackgroundColor = Color.FromHex("#004C84");
				else
					HeaderBackgroundColor = Color.Transparent;

				HeaderTextColor = Color.FromHex("#FFFFFF");

				// Made visible before animating so that the translate and fade run on a shown
				// view.
				_accContent.IsVisible = true;

				await Task.WhenAll(_accContent.TranslateTo(0, 0, AnimationDuration),
								   _accContent.FadeTo(30, 50, Easing.SinIn));
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		/// <summary>
		/// Goes through the setter into SetValue, which raises IsOpenChanged and pushes the new
		/// value to any two-way binding.
		/// </summary>
		private void TitleTapped(object sender, EventArgs e)
		{
			IsOpen = !IsOpen;
		}

		/// <summary>
		/// A tap on the content only rechecks the tooltip and never changes the open state; any
		/// failure is logged.
		/// </summary>
		private void AccordionContent_Tapped(object sender, EventArgs e)
		{
			try
			{
				App.Instance.oCallForwardingPage.ToolTipCheck();
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		#endregion
	}
}
