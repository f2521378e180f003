/*
 * Contract for an item with a settable selected flag and a select command.
 */
using System.Windows.Input;

namespace CalbeVio.CustomControls
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }

        ICommand SelectCommand { get; set; }
    }
}
