/*
 * Two minimal SQLite row types: one keyed by masterId, one keyed by threadId that also stores an
 * updateId.
 */
using SQLite;

namespace CalbeVio.Helper
{
    public partial class BravetoAPI
    {

        public class OfflineThreadItem
        {
            [PrimaryKey]
            public int masterId { get; set; }
        }

        public class MessageOfflineThreadItem
        {
            public int updateId { get; set; } 
            [PrimaryKey]
            public int threadId { get; set; }

        }
    }
}
