/*
 * Keeps calls and texts in a local SQLite file through one async connection, along with deletions
 * made offline that are still waiting to be sent. The constructor only works out the file path.
 * Init opens the connection and creates the tables, and it must run before any other member,
 * because every query goes through the Database field, which stays null until Init and again after
 * Close. The query methods return the library's tasks without catching errors. ResetUnreadItems is
 * the one entry point that turns a failure into a false result.
 */
using Newtonsoft.Json;
using NLog;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.Helper
{
    /// <summary>
    /// The local database (sqlite-net): the recent calls and texts shown offline, and the deletions made offline
    /// that still have to reach the server.
    /// </summary>
    public class AppDatabase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public const string DBFileName = "CalbeVio.db3";

        /// <summary>
        /// Static, yet set by each instance's constructor, so the last AppDatabase built decides
        /// the path.
        /// </summary>
        public static string sDBFile = null;

        private SQLiteAsyncConnection Database = null;

        public AppDatabase()
        {
            try
            {
                // Uses the platform file helper's path. If there is no helper, or it returns null,
                // the file goes in the LocalApplicationData folder.
                sDBFile = App.Instance.oFileHelper?.GetLocalFilePath(DBFileName)
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DBFileName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Init()
        {
            try
            {
                Logger.Debug(sDBFile);

                Database = new SQLiteAsyncConnection(sDBFile);
                // Creates whichever of the five tables are missing and leaves existing ones and
                // their rows in place, so Init can run on every start.
                await Database.CreateTablesAsync(CreateFlags.None, typeof(activityRecord), typeof(smsMessage), typeof(smsMessageThread), typeof(OfflineThreadItem), typeof(MessageOfflineThreadItem));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Close()
        {
            try
            {
                await Database.CloseAsync();
                // Cleared only after a successful close. If CloseAsync throws, the field keeps the
                // old connection. A later Init opens a new one either way.
                Database = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #region Calls (activityRecord)

        public Task<List<activityRecord>> GetItemsAsync()
        {
            return Database.Table<activityRecord>().ToListAsync();
        }

        public Task<int> SaveItemAsync(activityRecord item, bool exists)
        {
            // The caller says whether the row exists. Update matches on the primary key, while
            // insert adds a row and fails if that key is already stored. Both return the number of
            // rows changed.
            return exists ? Database.UpdateAsync(item) : Database.InsertAsync(item);
        }

        public Task<int> DeleteItemMasterIdAsync(int masterId)
        {
            // Deletes by primary key and returns 0 when no row has that key.
            return Database.DeleteAsync<activityRecord>(masterId);
        }

        public Task<int> DeleteAllItemsAsync()
        {
            return Database.DeleteAllAsync<activityRecord>();
        }

        /// <summary>
        /// The calls stored here, as a RecentActivity.
        /// </summary>
        public RecentActivity oCallsConfig
        {
            get
            {
                // Blocks the calling thread until the query finishes. Errors come out as the
                // original exception, not wrapped in an AggregateException.
                var lstactivityRecord = GetItemsAsync().GetAwaiter().GetResult();
                // No filter is applied, so both counts equal the row count. For example, 7 stored
                // calls give 7 and 7.
                return new RecentActivity { activityRecords = lstactivityRecord.ToArray(), totalRecordCnt = lstactivityRecord.Count, filteredRecordCnt = lstactivityRecord.Count };
            }
        }

        /// <summary>
        /// oCallsConfig in its stored (JSON) form.
        /// </summary>
        public string CallLogConfigStore
        {
            get { return JsonConvert.SerializeObject(oCallsConfig); }
        }

        #endregion

        #region Calls deleted offline (OfflineThreadItem)

        public Task<List<OfflineThreadItem>> GetOfflineItemsAsync()
        {
            return Database.Table<OfflineThreadItem>().ToListAsync();
        }

        public Task<int> SaveOfflinetemAsync(OfflineThreadItem item)
        {
            // Insert-or-replace keeps a single row per key, so saving the same deletion twice
            // leaves only the latest copy.
            return Database.InsertOrReplaceAsync(item);
        }

        public Task<int> DeleteOfflineItemAsync(int masterId)
        {
            return Database.DeleteAsync<OfflineThreadItem>(masterId);
        }

        #endregion

        #region Texts (smsMessage) and threads deleted offline (MessageOfflineThreadItem)

        public Task<List<smsMessage>> GetChatItemsAsync()
        {
            return Database.Table<smsMessage>().ToListAsync();
        }

        public Task<int> SaveChatItemAsync(smsMessage item, bool exists)
        {
            return exists ? Database.UpdateAsync(item) : Database.InsertAsync(item);
        }

        public Task<int> DeleteChatItemMasterIdAsync(int messageId)
        {
            return Database.DeleteAsync<smsMessage>(messageId);
        }

        public Task<List<MessageOfflineThreadItem>> GetMessageOfflineItemsAsync()
        {
            return Database.Table<MessageOfflineThreadItem>().ToListAsync();
        }

        public Task<int> SaveMessageOfflineItemAsync(MessageOfflineThreadItem item)
        {
            return Database.InsertOrReplaceAsync(item);
        }

        public Task<int> DeleteMessageOfflineItemAsync(int threadId)
        {
            return Database.DeleteAsync<MessageOfflineThreadItem>(threadId);
        }

        #endregion

        /// <summary>
        /// Forgets the calls, texts and threads kept for the signed-in user; the offline deletions stay until sent.
        /// </summary>
        public async Task DeleteUnreadItems()
        {
            // The three tables are cleared one after another with no catch. If one fails, the ones
            // after it keep their rows and the exception goes to the caller.
            await Database.DeleteAllAsync<activityRecord>();
            await Database.DeleteAllAsync<smsMessage>();
            await Database.DeleteAllAsync<smsMessageThread>();
        }

        /// <summary>
        /// Empties every table, offline deletions included.
        /// </summary>
        public async Task ClearAll()
        {
            await DeleteUnreadItems();
            // The offline deletion tables are cleared only after the calls, texts and threads are
            // gone.
            await Database.DeleteAllAsync<OfflineThreadItem>();
            await Database.DeleteAllAsync<MessageOfflineThreadItem>();
        }

        /// <summary>
        /// Resets the client's local data (every table); true when done.
        /// </summary>
        public async Task<bool> ResetUnreadItems(string caller)
        {
            bool ret = false;

            try
            {
                // The caller name is only logged and does not change what is cleared.
                Logger.Debug("Caller: " + caller);

                await ClearAll();
                // Set only once every table is emptied. Any failure is logged and the result stays
                // false.
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return ret;
        }
    }
}
