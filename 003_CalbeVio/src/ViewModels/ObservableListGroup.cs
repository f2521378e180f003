/*
 * Pairs a key with a drag-and-drop list model: the base starts from an empty array, and the given
 * items are then loaded through UpdateRange.
 */
using System;
using System.Collections.Generic;
using CalbeVio.ViewModels.Base;

namespace CalbeVio.ViewModels
{
    public class ObservableListGroup<TKey, TItem> : DragDropListViewModel<TItem>
    {
        public ObservableListGroup(TKey key, IEnumerable<TItem> items, IEqualityComparer<TItem> equivalence = null, Func<TItem, TItem, bool> updateCallback = null)
            : base(new TItem[0], equivalence, updateCallback)
        {
            Key = key;
            UpdateRange(items);
        }

        public TKey Key { get; }
    }
}
