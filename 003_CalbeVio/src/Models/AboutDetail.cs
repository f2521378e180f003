namespace CalbeVio.Models
{
    /// <summary>
    /// A row of the About page: the name of an assembly detail and its value.
    /// </summary>
    public class AboutDetail
    {
        public string Title { get; set; }

        public string Value { get; set; }
    }
}
