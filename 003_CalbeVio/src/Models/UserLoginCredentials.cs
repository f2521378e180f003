namespace CalbeVio.Models
{
    /// <summary>
    /// The body LoginRestClient posts: the user's e-mail and password.
    /// </summary>
    public class UserLoginCredentials
    {
        public string email { get; set; }

        public string password { get; set; }
    }
}
