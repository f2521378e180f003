namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        /// <summary>
        /// Answer to a greeting upload (UploadText): same fields as an MMS upload (id, fileName, name).
        /// </summary>
        public class VoiceMailResponse : MMSUploadResponse
        {
        }
    }
}
