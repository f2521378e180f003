/*
 * Hides the on-screen keyboard.
 */
namespace CalbeVio.Interfaces
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
