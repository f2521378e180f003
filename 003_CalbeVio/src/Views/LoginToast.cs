/*
 * Contract for showing a short message to the user during login.
 */
namespace CalbeVio.Views
{
    public interface LoginToast
    {
        void Show(string message);
    }
}
