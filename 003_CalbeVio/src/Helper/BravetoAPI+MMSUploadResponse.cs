/*
 * Holds the reply to an MMS upload: a numeric id, a file name and a name.
 */
namespace CalbeVio.Helper

{
    public partial class BravetoAPI
    {
        public class MMSUploadResponse
        {
            public int id { get; set; }
            public string fileName { get; set; }
            public string name { get; set; }
           
        }
       
    }
}
