/*
 * Holds one page of recent activity: a draw counter, total, filtered and voicemail counts, and the
 * activity records.
 */
namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class RecentActivity
        {
            public int draw { get; set; }
            public int totalRecordCnt { get; set; }
            public int filteredRecordCnt { get; set; }
            public int totalVoicemailCnt { get; set; }
            public activityRecord[] activityRecords { get; set; }
        }
    }
}
