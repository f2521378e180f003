/*
 * Holds a configuration record as a numeric id with title and body text.
 */
namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class ConfigurationInfo
        {
            public int id { get; set; }
            public string title { get; set; }
            public string body { get; set; }
        }
    }
}
