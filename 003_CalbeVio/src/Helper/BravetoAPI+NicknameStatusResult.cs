/*
 * Answer to a nickname change: whether it succeeded, plus the server's message.
 */
namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class NicknameStatusResult
        {
            public bool success { get; set; }
            public string message { get; set; }
        }
    }
}
