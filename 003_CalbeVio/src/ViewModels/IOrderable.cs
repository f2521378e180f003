/*
 * A list whose items can move between indices, with an OrderChanged event.
 */
using System;

namespace CalbeVio.ViewModels
{
    public interface IOrderable
    {
        event EventHandler OrderChanged;
        void ChangeOrdinal(int oldIndex, int newIndex);
    }
}
