/*
 * Part of the App class that handles two startup and teardown jobs. ResourceStyles fills the
 * application resource dictionary with sizes computed by PercentageWithScreen and
 * PercentageWithScreenHeight, then builds Thickness values from those stored sizes.
 * PostInitializeAsync runs after startup or login: it refreshes virtual numbers, may wait for a
 * secondary task, registers VoIP from the region and settings flags, starts listeners and timers,
 * launches directory and contact setup in the background, and finally marks the app initialized.
 * UnPreInitialize reverses part of that: it stops listening, clears the initialized flag, closes
 * the database and drops the service references.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using CalbeVio.Helper;
using Xamarin.Forms;

namespace CalbeVio
{
	public partial class App : Application
	{
		#region Resources
		/// <summary>
		/// Writes screen-relative sizes into Application.Current.Resources under fixed keys. The
		/// Thickness entries further down cast earlier entries back to double, so the plain size
		/// entries must be written first. Every assignment sits in one try block, so an exception
		/// at any line logs it and skips all the assignments after that line.
		/// </summary>
		public void ResourceStyles()
		{
			// A failed cast or computation stops the remaining assignments here. Resources written
			// before the failure stay in the dictionary.
			try
			{
				// Font sizes come from the same PercentageWithScreen call as the layout widths.
				// For example, ErrorFontSize and SmallFontSize both get the result for 3, so they
				// are always equal.
				Application.Current.Resources["WarningFontSize"] = PercentageWithScreen(2.5);
				Application.Current.Resources["SmallFontSize"] = PercentageWithScreen(3);
				Application.Current.Resources["ErrorFontSize"] = PercentageWithScreen(3);
				Application.Current.Resources["SecondaryMediumFontSize"] = PercentageWithScreen(3.5);
				Application.Current.Resources["FontSizeMedium"] = PercentageWithScreen(3.8);
				Application.Current.Resources["MediumFontSize"] = PercentageWithScreen(4);
				Application.Current.Resources["SecondaryLargeFontSize"] = PercentageWithScreen(4.5);
				Application.Current.Resources["LargeFontSize"] = PercentageWithScreen(5);
				Application.Current.Resources["DialpadFontSize"] = PercentageWithScreen(6);
				Application.Current.Resources["IntroDescriptionFontSize"] = PercentageWithScreen(6);
				Application.Current.Resources["HeadingLargeFontSize"] = PercentageWithScreen(7);
				// The argument depends on the platform: 14 on iOS and 12 on every other platform.
				Application.Current.Resources["ModelNavigationBarHeight"] = PercentageWithScreen(Device.RuntimePlatform == Device.iOS ? 14 : 12);

				// The key suffix is the percentage passed in, with "and" marking the decimal part.
				// For example, Width4and6 is PercentageWithScreen(4.6).
				Application.Current.Resources["PercentageWithScreenWidth1"] = PercentageWithScreen(1);
				Application.Current.Resources["PercentageWithScreenWidth1andHalf"] = PercentageWithScreen(1.5);
				Application.Current.Resources["PercentageWithScreenWidth2"] = PercentageWithScreen(2);
				Application.Current.Resources["PercentageWithScreenWidth2andHalf"] = PercentageWithScreen(2.5);
				Application.Current.Resources["PercentageWithScreenWidth3"] = PercentageWithScreen(3);
				Application.Current.Resources["PercentageWithScreenWidth3andHalf"] = PercentageWithScreen(3.5);
				Application.Current.Resources["PercentageWithScreenWidth4"] = PercentageWithScreen(4);
				Application.Current.Resources["PercentageWithScreenWidth4and6"] = PercentageWithScreen(4.6);
				Application.Current.Resources["PercentageWithScreenWidth5"] = PercentageWithScreen(5);
				Application.Current.Resources["PercentageWithScreenWidth6"] = PercentageWithScreen(6);
				Application.Current.Resources["PercentageWithScreenWidth6and2"] = PercentageWithScreen(6.2);
				Application.Current.Resources["PercentageWithScreenWidth7"] = PercentageWithScreen(7);
				Application.Current.Resources["PercentageWithScreenWidth7andHalf"] = PercentageWithScreen(7.5);
				Application.Current.Resources["PercentageWithScreenWidth8"] = PercentageWithScreen(8);
				Application.Current.Resources["PercentageWithScreenWidth8andHalf"] = PercentageWithScreen(8.5);
				Application.Current.Resources["PercentageWithScreenWidth9"] = PercentageWithScreen(9);
				Application.Current.Resources["PercentageWithScreenWidth10"] = PercentageWithScreen(10);
				Application.Current.Resources["PercentageWithScreenWidth11"] = PercentageWithScreen(11);
				Application.Current.Resources["PercentageWithScreenWidth12"] = PercentageWithScreen(12);
				Application.Current.Resources["PercentageWithScreenWidth12andHalf"] = PercentageWithScreen(12.5);
				Application.Current.Resources["PercentageWithScreenWidth13"] = PercentageWithScreen(13);
				Application.Current.Resources["PercentageWithScreenWidth13andHalf"] = PercentageWithScreen(13.5);
				Application.Current.Resources["PercentageWithScreenWidth15"] = PercentageWithScreen(15);
				Application.Current.Resources["PercentageWithScreenWidth18"] = PercentageWithScreen(18);
				Application.Current.Resources["PercentageWithScreenWidth19"] = PercentageWithScreen(19);
				Application.Current.Resources["PercentageWithScreenWidth20"] = PercentageWithScreen(20);
				Application.Current.Resources["PercentageWithScreenWidth22"] = PercentageWithScreen(22);
				Application.Current.Resources["PercentageWithScreenWidth25"] = PercentageWithScreen(25);
				Application.Current.Resources["PercentageWithScreenWidth28"] = PercentageWithScreen(28);
				Application.Current.Resources["PercentageWithScreenWidth30"] = PercentageWithScreen(30);
				Application.Current.Resources["PercentageWithScreenWidth35"] = PercentageWithScreen(35);
				Application.Current.Resources["PercentageWithScreenWidth38"] = PercentageWithScreen(38);
				Application.Current.Resources["PercentageWithScreenWidth40"] = PercentageWithScreen(40);
				Application.Current.Resources["PercentageWithScreenWidth42"] = PercentageWithScreen(42);
				Application.Current.Resources["PercentageWithScreenWidth45"] = PercentageWithScreen(45);
				Application.Current.Resources["PercentageWithScreenWidth48"] = PercentageWithScreen(48);
				Application.Current.Resources["PercentageWithScreenWidth55"] = PercentageWithScreen(55);
				Application.Current.Resources["PercentageWithScreenWidth60"] = PercentageWithScreen(60);
				Application.Current.Resources["PercentageWithScreenWidth70"] = PercentageWithScreen(70);
				Application.Current.Resources["PercentageWithScreenWidth72"] = PercentageWithScreen(72);
				Application.Current.Resources["PercentageWithScreenWidth77"] = PercentageWithScreen(77);
				Application.Current.Resources["PercentageWithScreenWidth78"] = PercentageWithScreen(78);
				Application.Current.Resources["PercentageWithScreenWidth87"] = PercentageWithScreen(87);
				Application.Current.Resources["PercentageWithScreenWidth88"] = PercentageWithScreen(88);
				Application.Current.Resources["PercentageWithScreenWidth90"] = PercentageWithScreen(90);
				// Arguments above 100, here up to 164, are passed through unchanged. Whatever
				// PercentageWithScreen returns for them is stored as is.
				Application.Current.Resources["PercentageWithScreenWidth105"] = PercentageWithScreen(105);
				Application.Current.Resources["PercentageWithScreenWidth110"] = PercentageWithScreen(110);
				Application.Current.Resources["PercentageWithScreenWidth122and67"] = PercentageWithScreen(122.67);
				Application.Current.Resources["PercentageWithScreenWidth130"] = PercentageWithScreen(130);
				Application.Current.Resources["PercentageWithScreenWidth140"] = PercentageWithScreen(140);
				Application.Current.Resources["PercentageWithScreenWidth164"] = PercentageWithScreen(164);

				// This group uses PercentageWithScreenHeight instead of PercentageWithScreen. The
				// smallest key, HeightHalf, passes 0.5.
				Application.Current.Resources["PercentageWithScreenHeightHalf"] = PercentageWithScreenHeight(0.5);
				Application.Current.Resources["PercentageWithScreenHeight1"] = PercentageWithScreenHeight(1);
				Application.Current.Resources["PercentageWithScreenHeight2"] = PercentageWithScreenHeight(2);
				Application.Current.Resources["PercentageWithScreenHeight3"] = PercentageWithScreenHeight(3);
				Application.Current.Resources["PercentageWithScreenHeight5"] = PercentageWithScreenHeight(5);
				Application.Current.Resources["PercentageWithScreenHeight6"] = PercentageWithScreenHeight(6);
				Application.Current.Resources["PercentageWithScreenHeight7"] = PercentageWithScreenHeight(7);
				Application.Current.Resources["PercentageWithScreenHeight10"] = PercentageWithScreenHeight(10);
				Application.Current.Resources["PercentageWithScreenHeight12"] = PercentageWithScreenHeight(12);
				Application.Current.Resources["PercentageWithScreenHeight15"] = PercentageWithScreenHeight(15);
				Application.Current.Resources["PercentageWithScreenHeight20"] = PercentageWithScreenHeight(20);
				Application.Current.Resources["PercentageWithScreenHeight25"] = PercentageWithScreenHeight(25);

				// Xamarin.Forms Thickness takes left, top, right and bottom, in that order. Here
				// the first three sides come from Width3 and the bottom from Height2. Each
				// (double) cast unboxes a value stored above, so renaming a key in one place
				// without the other throws and ends the method in the catch.
				Application.Current.Resources["Thickness33Width32"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenHeight2"]);
				// In Thickness3221 the digits follow left, top, right, bottom: left is Width3, top
				// and right are Width2, and bottom is Width1, all width-based.
				Application.Current.Resources["Thickness3221"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], (double)Application.Current.Resources["PercentageWithScreenWidth1"]);
				Application.Current.Resources["Thickness1010"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth1"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth1"], 0);
				Application.Current.Resources["Thickness0101"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenHeight1"], 0, (double)Application.Current.Resources["PercentageWithScreenHeight1"]);
				Application.Current.Resources["Thickness1000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth1"], 0, 0, 0);
				Application.Current.Resources["Thickness4000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth4"], 0, 0, 0);
				// The digits in a key give the side and amount, not the axis. Here the left side
				// of ThicknessHalf000 comes from the height-based HeightHalf entry.
				Application.Current.Resources["ThicknessHalf000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenHeightHalf"], 0, 0, 0);
				Application.Current.Resources["Thickness0001"] = new Thickness(0, 0, 0, (double)Application.Current.Resources["PercentageWithScreenHeight1"]);
				Application.Current.Resources["Thickness0002Width"] = new Thickness(0, 0, 0, (double)Application.Current.Resources["PercentageWithScreenWidth2"]);
				Application.Current.Resources["Thickness33Width30"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth3"], 0);
				Application.Current.Resources["Thickness0010"] = new Thickness(0, 0, (double)Application.Current.Resources["PercentageWithScreenWidth1"], 0);
				Application.Current.Resources["Thickness00Half0"] = new Thickness(0, 0, (double)Application.Current.Resources["PercentageWithScreenHeightHalf"], 0);
				Application.Current.Resources["Thickness0201"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenHeight2"], 0, (double)Application.Current.Resources["PercentageWithScreenHeight1"]);
				Application.Current.Resources["Thickness0202"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenHeight2"], 0, (double)Application.Current.Resources["PercentageWithScreenHeight2"]);
				Application.Current.Resources["Thickness0020"] = new Thickness(0, 0, (double)Application.Current.Resources["PercentageWithScreenWidth2"], 0);
				Application.Current.Resources["Thickness2000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2"], 0, 0, 0);
				Application.Current.Resources["Thickness2andHalf000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2andHalf"], 0, 0, 0);
				Application.Current.Resources["Thickness2andHalf001"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2andHalf"], 0, 0, (double)Application.Current.Resources["PercentageWithScreenHeight1"]);
				Application.Current.Resources["Thickness0200"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenHeight2"], 0, 0);
				// Thickness0100 takes its top from the width-based Width1 entry. Thickness0101
				// above uses Height1 for its vertical sides.
				Application.Current.Resources["Thickness0100"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenWidth1"], 0, 0);
				Application.Current.Resources["Thickness3000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], 0, 0, 0);
				Application.Current.Resources["Thickness0030"] = new Thickness(0, 0, (double)Application.Current.Resources["PercentageWithScreenWidth3"], 0);
				Application.Current.Resources["Thickness0002"] = new Thickness(0, 0, 0, (double)Application.Current.Resources["PercentageWithScreenHeight2"]);
				Application.Current.Resources["Thickness0050"] = new Thickness(0, 0, (double)Application.Current.Resources["PercentageWithScreenWidth5"], 0);
				Application.Current.Resources["Thickness5000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth5"], 0, 0, 0);
				Application.Current.Resources["Thickness2020"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth2"], 0);
				Application.Current.Resources["Thickness2023"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth2"], (double)Application.Current.Resources["PercentageWithScreenHeight3"]);
				Application.Current.Resources["Thickness003andHalf0"] = new Thickness(0, 0, (double)Application.Current.Resources["PercentageWithScreenWidth3andHalf"], 0);
				Application.Current.Resources["Thickness3andHalf000"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3andHalf"], 0, 0, 0);
				Application.Current.Resources["Thickness5050"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth5"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth5"], 0);
				Application.Current.Resources["Thickness5250"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth5"], (double)Application.Current.Resources["PercentageWithScreenHeight2"], (double)Application.Current.Resources["PercentageWithScreenWidth5"], 0);
				Application.Current.Resources["Thickness6060"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth6"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth6"], 0);
				Application.Current.Resources["Thickness2220"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2"], (double)Application.Current.Resources["PercentageWithScreenHeight2"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], 0);
				Application.Current.Resources["Thickness4220"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth4"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], 0);
				Application.Current.Resources["Thickness33Width30"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenWidth3"], 0);
				Application.Current.Resources["Thickness1220"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth1"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], (double)Application.Current.Resources["PercentageWithScreenWidth2"], 0);
				Application.Current.Resources["Thickness3030"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth3"], 0);
				Application.Current.Resources["Thickness3200"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], (double)Application.Current.Resources["PercentageWithScreenHeight2"], 0, 0);
				Application.Current.Resources["Thickness0300"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenHeight3"], 0, 0);
				// Thickness02200 sets only the top, using Width22. The key reads as 0, 22, 0, 0.
				Application.Current.Resources["Thickness02200"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenWidth22"], 0, 0);
				Application.Current.Resources["Thickness0303"] = new Thickness(0, (double)Application.Current.Resources["PercentageWithScreenHeight3"], 0, (double)Application.Current.Resources["PercentageWithScreenHeight3"]);
				Application.Current.Resources["Thickness0003"] = new Thickness(0, 0, 0, (double)Application.Current.Resources["PercentageWithScreenHeight3"]);
				Application.Current.Resources["Thickness5010"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth5"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth1"], 0);
				Application.Current.Resources["Thickness3050"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"], 0, (double)Application.Current.Resources["PercentageWithScreenWidth5"], 0);
				// The single-argument Thickness constructor applies the value to all four sides.
				// So Thickness2 is Width2 on left, top, right and bottom.
				Application.Current.Resources["Thickness2"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth2"]);
				Application.Current.Resources["Thickness3"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth3"]);
				Application.Current.Resources["Thickness5"] = new Thickness((double)Application.Current.Resources["PercentageWithScreenWidth5"]);

				// From here on, sizes are computed directly instead of being read back from the
				// dictionary, so these lines do not depend on the entries above.
				Application.Current.Resources["TopPaddingButtonGrid"] = new Thickness(0, PercentageWithScreen(6), 0, 0);
				Application.Current.Resources["DropdownMargin"] = new Thickness(0, 0, PercentageWithScreen(3), 0);
				// On Android the title gets a left margin of PercentageWithScreen(7.5). On every
				// other platform it gets an empty Thickness, which is zero on all sides.
				Application.Current.Resources["MarginLeftForTitle"] = Device.RuntimePlatform == Device.Android ? new Thickness(PercentageWithScreen(7.5), 0, 0, 0) : new Thickness();
				Application.Current.Resources["MarginLeftForIcon"] = new Thickness(PercentageWithScreen(3.5), 0, 0, 0);
				Application.Current.Resources["MarginDownLoadIcon"] = new Thickness(0, 0, PercentageWithScreen(2), PercentageWithScreen(2));

				Application.Current.Resources["PaddingBlockPopup"] = new Thickness(0, PercentageWithScreen(6), 0, PercentageWithScreen(6));
				Application.Current.Resources["PaddingTopPopupChild"] = new Thickness(0, PercentageWithScreen(6), 0, PercentageWithScreen(3));
				// Horizontal sides use PercentageWithScreen(7) and vertical sides use
				// PercentageWithScreenHeight: 27 on top and 20 at the bottom.
				Application.Current.Resources["MarginBlockPopup"] = new Thickness(PercentageWithScreen(7), PercentageWithScreenHeight(27), PercentageWithScreen(7), PercentageWithScreenHeight(20));

				Application.Current.Resources["DynamicPadding"] = new Thickness(PercentageWithScreen(2), PercentageWithScreenHeight(2), PercentageWithScreen(2), PercentageWithScreenHeight(2));

				Application.Current.Resources["ConfigurationInfoPadding"] = new Thickness(0, PercentageWithScreenHeight(1.5), 0, PercentageWithScreenHeight(1.5));
				Application.Current.Resources["ConfigurationInfoMargin"] = new Thickness(0, PercentageWithScreenHeight(2), 0, PercentageWithScreenHeight(5));

				Application.Current.Resources["CallNotificationListPadding"] = new Thickness(PercentageWithScreen(2.5), 0, PercentageWithScreen(2.5), 0);

				// Left and right use PercentageWithScreen(15), top uses
				// PercentageWithScreenHeight(18) and bottom uses PercentageWithScreenHeight(73).
				// The two vertical arguments add up to 91.
				Application.Current.Resources["ClipBoardMargin"] = new Thickness(PercentageWithScreen(15), PercentageWithScreenHeight(18), PercentageWithScreen(15), PercentageWithScreenHeight(73));
				Application.Current.Resources["LableTopMargin"] = new Thickness(0, PercentageWithScreenHeight(1), 0, 0);
			}
			catch (Exception ex)
			{
				// Only logs the exception, so the caller cannot tell that some resources were
				// never written.
				Logger.Error(ex);
			}
		}
		#endregion

		/// <summary>
		/// Runs the post-start steps in a fixed order and returns true only when all of them finish
		/// without an exception. The method contains no await, so everything up to the return runs
		/// on the caller's thread, including any blocking wait. The background tasks started here
		/// are not awaited.
		/// </summary>
		public async Task<bool> PostInitializeAsync(bool isFromLogin)
		{
			// Becomes true only after the last step. Any exception leaves it false.
			bool ret = false;

			try
			{
				Logger.Debug("");

				// The false argument is passed to RefreshVirtualNumbers before the VoIP and
				// settings steps below.
				RefreshVirtualNumbers(false);

				// When Instance.oAppSettingsPage is null, the calling thread blocks until
				// SecondaryTask completes. A fault in that task reaches the catch below wrapped in
				// an AggregateException.
				if (Instance.oAppSettingsPage == null || Instance.oAppSettingsPage == null)
					Task.WaitAll(SecondaryTask);

				// After a login, the VoIP settings are recomputed from the regions. Otherwise the
				// flag already stored in voipDefault is used.
				if (isFromLogin)
				{
					// True when Instance.DeviceRegion differs from AppSettings.DialingFromRegion.
					// For example, if the device region and the dialing-from region are different,
					// changed is true. The next three lines then turn VoIP on in both view models
					// and in AppSettings, and VoIP is registered.
					bool changed = Instance.DeviceRegion != AppSettings.DialingFromRegion;

					ViewModels.Settings.AppSettingsPageViewModel.voipDefault = changed;
					ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled = changed;
					AppSettings.VoIPEnabled = changed;

					// Because AppSettings.VoIPEnabled was just set to changed, VoIP is registered
					// after login only when the two regions differ.
					if (AppSettings.VoIPEnabled)
					{
						Instance.AppVoIP.RegisterVoIP(changed, AppStates.VoIPPageType.Other);
					}
				}
				else if(ViewModels.Settings.AppSettingsPageViewModel.voipDefault)
				{
					// When not called after a login, VoIP is registered only if voipDefault is
					// already true. If it is false, no VoIP call is made here.
					Instance.AppVoIP.RegisterVoIP(ViewModels.Settings.AppSettingsPageViewModel.voipDefault, AppStates.VoIPPageType.Other);
				}

				// Listen and SetTimers receive true plus the caller name as a string.
				// UnPreInitialize calls Listen with false.
				Listen(true, "PostInitializeAsync");
				SetTimers(true, "PostInitializeAsync");

				// Forces the call directory setting off on Android and any other non-iOS platform,
				// and on an iOS simulator. Only a real iOS device keeps the stored value.
				if (Device.RuntimePlatform != Device.iOS || Plugin.DeviceInfo.CrossDevice.Device.IsSimulator)
				{
					AppSettings.CallDirectoryExtensionEnabled = false;
				}

				// SetupDirectory runs on a thread-pool task that is not awaited. Its exceptions
				// stay on that task and never reach this method's catch.
				if (AppSettings.CallDirectoryExtensionEnabled)
					Task.Run(async () => await SetupDirectory());

				// When useContacts is false, nothing below changes AppStates.Sleeping.
				if (ViewModels.Settings.AppSettingsPageViewModel.useContacts)
				{
					// Either SetupContacts starts in the background, without being awaited, or
					// AppStates.Sleeping is cleared at once. Both do not happen.
					if (ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts)
						Task.Run(async () => await SetupContacts());
					else
						AppStates.Sleeping = false;
				}

				// Set only after every earlier step has run. An exception before this line leaves
				// Initialized at its previous value.
				AppStates.Initialized = true;

				ret = true;
			}
			catch (Exception ex)
			{
				// The exception is logged and the method returns false. Steps that already ran,
				// such as VoIP registration or started listeners, are not undone.
				Logger.Error(ex);
			}

			return ret;
		}

		/// <summary>
		/// Tears down what startup set up, in a fixed order: stop listening, reset navigation,
		/// clear the initialized flag, close the database, then drop the service references.
		/// Returns true only when no step throws.
		/// </summary>
		public async Task<bool> UnPreInitialize()
		{
			bool ret = false;

			try
			{
				Logger.Debug("");

				// Passes false to Listen, matching the Listen(true, ...) call in
				// PostInitializeAsync.
				Listen(false, "UnPreInitialize");

				// The null-conditional call skips the reset when oHomeDashBoard is null.
				oHomeDashBoard?.ResetNavigationStack();

				// Cleared before the database is closed, so the flag is already false if closing
				// the database throws.
				AppStates.Initialized = false;

				// Close is awaited only when a database exists. If it throws, the catch runs and
				// AppDatabase and the service fields below keep their references.
				if (AppDatabase != null)
					await AppDatabase.Close();

				// Reached only after a successful close, or when there was no database to close.
				AppDatabase = null;

				// These references are set to null here. Anything that dereferences them, such as
				// the AppVoIP.RegisterVoIP calls in PostInitializeAsync, needs them assigned again
				// first.
				AppVoIP = null;
				AppTDM = null;
				AppTelephony = null;

				BravetoAPI = null;

				ret = true;
			}
			catch (Exception ex)
			{
				// The exception is logged and false is returned. Any fields not yet set to null
				// keep their values.
				Logger.Error(ex);
			}

			return ret;
		}
	}
}
