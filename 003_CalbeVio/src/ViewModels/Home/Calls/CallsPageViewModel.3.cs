/*
 * Rebuilds the call-history list shown on the calls page from cached activity data, grouping
 * records by phone and attaching contact details. When offline it first refills activityRecords
 * from the offline activity cache; when online it asks the API for the record total and refetches
 * the cached activity list if the count differs. Records are then deduplicated, filtered and
 * decorated with RecentCallHelper objects built from saved contacts, and the result is copied into
 * VM.CACHED_RecentCallHistory for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Home.Calls
{
	public class CallsPageViewModel : ViewModels.Base.ViewModelBase
	{
		/// <summary>
		/// ShowLoader is passed to DisplayLoader, and records whose phone equals CallerName are set
		/// to status "100" both before and after the rebuild. Every path ends in
		/// OnPullRefreshCompleted except the early return when no cached activity list exists.
		/// </summary>
		public async Task RefreshCallList(bool ShowLoader, string CallerName, string tempCallType)
		{
			try
			{
				//To Avoid Api Calling
				if (VM.CACHED_ActivityListResponse == null)
				{
					return;
				}

				DisplayLoader(ShowLoader);

				if (!Settings.isConnected)
				{
					// Offline path: the awaited offline cache replaces activityRecords entirely,
					// and every rebuilt row starts with status "100".
					var offlineThreadItem = await vm.CACHED_ActivityListResponseOffline;
					activityRecords.Clear();

					foreach (var row in offlineThreadItem)
					{
						// Contacts are matched on the raw action string here; with no match, that
						// string fills name, phone, code and duration, with the default image and
						// application name.
						var contact = vm.CACHED_UserContacts.Find(x => x.phone.Equals(row.action.ToString()));
						if (contact == null)
						{
							activityRecords.Add(new activityRecord
							{
								activityCode = row.action.ToString(),
								activityId = (activityRecord.count + 1).ToString(),
								avatar = vm.defautImg,
								companyName = vm.ApplicationName,
								date = row.timestamp,
								duration = row.action.ToString(),
								masterId = row.id,
								name = row.action.ToString(),
								phone = row.action.ToString(),
								status = "100"
							});
						}
						else
						{
							activityRecords.Add(new activityRecord()
							{
								activityCode = row.action.ToString(),
								activityId = (activityRecord.count + 1).ToString(),
								avatar = (Settings.GetContactPhotoByPhone(row.action) == null) ? vm.defautImg : ImageSource.FromFile(Settings.GetContactPhotoByPhone(row.action)),
								companyName = (International_Helper.IsCountryCodeAvailable(contact.phone)) ? International_Helper.GetCustomISD(contact.phone).Country_Name : vm.ApplicationName,
								date = row.timestamp,
								duration = row.action.ToString(),
								masterId = row.id,
								name = (Functions.IsMyContactSaved(contact)) ? Settings.GetContactNameByPhone(row.action) : row.action.ToString(),
								phone = row.action.ToString(),
								status = "100"
							});
						}
					}
				}

				RecentActivity recentActivity;

				if (Settings.isConnected)
				{
					// The refetch runs only for a positive total that differs from the current
					// count; e.g. totalRecords "12" with 10 records refetches, while "0" or
					// unparsable text gives i = 0 and skips it. Only the cached response is
					// refreshed here, not activityRecords.
					recentActivity = await VM.GetRecentAcitivityV2(string.Empty);
					if (recentActivity.success)
					{
						int.TryParse(recentActivity.totalRecords, out int i);
						if (i > 0 && i != activityRecords.Count)
						{
							VM.CACHED_ActivityListResponse = await VM.GetActivityList();
						}
					}
				}
				else
				{
					// A synthetic successful result lets the offline path still assign
					// RecentActivities, using the default response of a new RecentActivity.
					recentActivity = new RecentActivity();
					recentActivity.success = true;
				}

				if (recentActivity.success)
				{
					RecentActivities = recentActivity.response;
				}

				// Nothing to group or decorate, so the list is cleared and the refresh is reported
				// finished.
				if (!activityRecords.Any())
				{
					activityRecords.Clear();
					OnPullRefreshCompleted();

					return;
				}

				// Records from the current caller count as handled before grouping, so they do not
				// keep their phone out of the list built below.
				foreach (var oActivityRecord in activityRecords.Where(oActivityRecord => oActivityRecord.phone.Equals(CallerName) && !oActivityRecord.status.Equals("100")))
				{
					oActivityRecord.status = "100";
				}

				// Keeps the first record per masterId, then sorts newest id first; e.g. masterIds
				// A, A, B leave two records.
				activityRecords = activityRecords.GroupBy(i => i.masterId).Select(i => i.First())
					.OrderByDescending(i => i.id).ToList();

				if (activityRecords.Any())
				{
					var activity = activityRecords.ToList().Find(i => !i.status.Equals("100"));
					if (activity != null)
					{
						activity.status = activity.status;
					}

					// Keeps records whose phone has no record with a status other than "100"; e.g.
					// phone X with "100","100" qualifies, phone Y with "100","200" does not.
					var list = (from oActivityRecord in activityRecords
								let iCount = activityRecords.Count(i => i.phone.Equals(oActivityRecord.phone) && !i.status.Equals("100"))
								where iCount.Equals(0) select oActivityRecord).ToList();

					var tempActivityRecord = activityRecords.ToList();

					activityRecords.Clear();

					// For each record matching the list by masterId or phone, yields the first
					// record in the sorted copy with the same phone, which is the one with the
					// highest id for that phone.
					foreach (var oActivityRecord in from activity2 in tempActivityRecord
													let oActivityRecord = tempActivityRecord.Find(i => i.phone.Equals(activity2.phone))
													where list.Any(i => i.masterId.Equals(activity2.masterId) || i.phone.Equals(activity2.phone))
													select oActivityRecord)
					{
						// Here the contact lookup uses the masked phone, unlike the raw match in
						// the offline branch.
						var contact = vm.CACHED_UserContacts.Find(i => i.phone.Equals(Functions.MaskPhoneW_IntCode(oActivityRecord.phone)));

						if (contact == null)
						{
							activityRecords.Add(oActivityRecord);
						}
						else
						{
							int iCount = tempActivityRecord.Count(i => i.phone.Equals(oActivityRecord.phone));
							if (iCount.Equals(0))
							{
								continue;
							}

							string tempMissedCall;

							// When the contact is the user's own number, records are grouped by
							// the masked record phone instead of the contact phone.
							var myphone = (contact.phone == Settings.UserData.phone) ? Functions.MaskPhoneW_IntCode(oActivityRecord.phone) : contact.phone;
							var tempList = tempActivityRecord.Where(i => i.phone.Equals(myphone)).ToList();
							var firstRecord = tempList.FirstOrDefault() ?? oActivityRecord;
							if (tempList.Any())
							{
								// Counts that phone's records with status "100"; e.g. three
								// records, two with "100", give "2". With none, a name or masked
								// number is used instead.
								tempMissedCall = tempList.Count(i => i.status.Equals("100")).ToString();
							}
							else
							{
								tempMissedCall = (Functions.IsMyContactSaved(contact)) ? Settings.GetContactNameByPhone(oActivityRecord.phone) : code_Helper.MaskphoneForDisplay(International_Helper.GetISD(contact.phone).phone);
							}

							var recentHelper = new RecentCallHelper
							(
								Settings.GetContactPhotoByPhone(contact.phone),
								(contact.phone == Settings.UserData.phone) ? code_Helper.MaskphoneForDisplay(Functions.MaskPhoneW_IntCode(oActivityRecord.phone)) : code_Helper.MaskphoneForDisplay(International_Helper.GetISD(contact.phone).phone),
								(contact.phone == Settings.UserData.phone) ? Functions.GetCallDateTime(oActivityRecord.date) : oActivityRecord.timestamp,
								tempMissedCall,
								Functions.IsMyContactSaved(contact),
								TimeHelper.GetFormattedDateTimeApi(firstRecord.date),
								firstRecord.actualDate,
								TimeHelper.GetFormattedDateTimeApi(firstRecord.date)
							);

							// The flag and helper are set on the same object that is added, so the
							// UI can read contact data from the record.
							oActivityRecord.IsHelperAvilable = true;
							oActivityRecord.RecentCallHelper = recentHelper;

							activityRecords.Add(oActivityRecord);
						}
					}

					// A separate list, so later clearing or reassigning of activityRecords leaves
					// the cache intact; the records themselves are shared.
					VM.CACHED_RecentCallHistory = new List<activityRecord>(activityRecords);
				}
				else
				{
					foreach (var item in activityRecords)
					{
						var contact = vm.CACHED_UserContacts.Find(i => i.phone.Equals(Functions.MaskPhoneW_IntCode(item.phone)));

						if (contact != null)
						{
							var tempList = activityRecords.Where(i => i.phone.Equals(contact.phone == Settings.UserData.phone
								? Functions.MaskPhoneW_IntCode(item.phone)
								: contact.phone)).ToList();

							string tempMissedCall;

							if (tempList.Count > 0)
							{
								tempMissedCall = tempList.Count(i => i.status.Equals(MissedCall)).ToString();
							}
							else
							{
								tempMissedCall = (Functions.IsMyContactSaved(contact)) ? Settings.GetContactNameByPhone(item.phone) : code_Helper.MaskphoneForDisplay(International_Helper.GetISD(contact.phone).phone);
							}

							var recentHelper = new RecentCallHelper
							(
								Settings.GetContactPhotoByPhone(contact.phone),
								(contact.phone == Settings.UserData.phone) ? code_Helper.MaskphoneForDisplay(Functions.MaskPhoneW_IntCode(item.phone)) : code_Helper.MaskphoneForDisplay(International_Helper.GetISD(contact.phone).phone),
								(contact.phone == Settings.UserData.phone) ? Functions.GetCallDateTime(item.date) : item.timestamp,
								tempMissedCall,
								Functions.IsMyContactSaved(contact),
								TimeHelper.GetFormattedDateTimeApi(tempList.First().date),
								tempList.First().actualDate,
								TimeHelper.GetFormattedDateTimeApi(tempList.First().date)
							);

							item.IsHelperAvilable = true;
							item.RecentCallHelper = recentHelper;
						}
					}

					VM.CACHED_RecentCallHistory = new List<activityRecord>(activityRecords);
				}

				// Runs after the rebuild because the records added above may differ from those
				// marked earlier; being shared, the change also shows in the cached history.
				foreach (var oActivityRecord in activityRecords.Where(oActivityRecord => oActivityRecord.phone.Equals(CallerName)))
				{
					oActivityRecord.status = "100";
				}

				OnPullRefreshCompleted();
			}
			catch (Exception exception)
			{
				// Errors are logged and the refresh still completes, so the pull-to-refresh
				// indicator is released.
				ex.Error($"{DeclaringType} - RefreshCallList", exception);
				OnPullRefreshCompleted();
			}
		}
	}
}
