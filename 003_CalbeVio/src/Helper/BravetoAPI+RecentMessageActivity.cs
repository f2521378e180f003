/*
 * One page of SMS message threads with total and filtered record counts and a draw number, as the
 * server sends it.
 */
namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class RecentMessageActivity
        {
            public int draw { get; set; }
            public int totalRecordCnt { get; set; }
            public int filteredRecordCnt { get; set; }
            public smsMessageThread[] smsMessageThreads { get; set; }
        }
    }
}
