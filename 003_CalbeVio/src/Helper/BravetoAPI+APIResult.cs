/*
 * Holds the single true or false result that some API answers carry.
 */
namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class APIResult
        {
            public bool result { get; set; }
        }
    }
}
