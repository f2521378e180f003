// Stand-in for Sharpnado.CollectionView.RenderedViews.CollectionView (Sharpnado.CollectionView): a Forms ListView of
// ItemsSource made with ItemTemplate (DraggableViewCell rows), ItemHeight tall, whose items can be dragged to another
// place when EnableDragAndDrop is set; the drop runs DragAndDropEndedCommand.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Sharpnado.CollectionView.RenderedViews
{
    public enum CollectionViewLayout
    {
        Horizontal,
        Vertical
    }

    public enum ScrollSpeed
    {
        Normal,
        Slowest
    }

    public enum DragAndDropDirection
    {
        Free
    }

    public enum DragAndDropTrigger
    {
        Pan,
        LongTap
    }

    /// <summary>What DragAndDropEndedCommand gets: the item moved, and its index before and after.</summary>
    public class DragAndDropInfo
    {
        public DragAndDropInfo(int from, int to, object content)
        {
            From = from;
            To = to;
            Content = content;
        }

        public int From { get; }
        public int To { get; }
        public object Content { get; }
    }

    public class CollectionView : ListView
    {
        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(
            nameof(ItemHeight), typeof(double), typeof(CollectionView), -1d,
            propertyChanged: (bindable, oldValue, newValue) => ((CollectionView)bindable).RowHeight = (int)(double)newValue);

        public static readonly BindableProperty DragAndDropEndedCommandProperty = BindableProperty.Create(
            nameof(DragAndDropEndedCommand), typeof(ICommand), typeof(CollectionView), null);

        public CollectionView()
        {
            HasUnevenRows = false;
        }

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        public ICommand DragAndDropEndedCommand
        {
            get => (ICommand)GetValue(DragAndDropEndedCommandProperty);
            set => SetValue(DragAndDropEndedCommandProperty, value);
        }

        public CollectionViewLayout CollectionLayout { get; set; } = CollectionViewLayout.Vertical;
        public int ColumnCount { get; set; } = 1;
        public double ItemSpacing { get; set; }
        public bool AnimateScroll { get; set; }
        public ScrollSpeed ScrollSpeed { get; set; }
        public bool EnableDragAndDrop { get; set; }
        public DragAndDropDirection DragAndDropDirection { get; set; }
        public DragAndDropTrigger DragAndDropTrigger { get; set; }

        /// <summary>
        /// A drag and drop (the device sends it): moves the item at index <paramref name="from"/> of ItemsSource to
        /// index <paramref name="to"/> and runs DragAndDropEndedCommand. Returns whether the item moved.
        /// </summary>
        public bool DragAndDrop(int from, int to)
        {
            if (!EnableDragAndDrop || !(ItemsSource is IList items) || items.IsReadOnly || items.IsFixedSize)
                return false;
            if (from < 0 || from >= items.Count || to < 0 || to >= items.Count)
                return false;
            var item = items[from];
            if (from != to)
            {
                items.RemoveAt(from);
                items.Insert(to, item);
            }
            var info = new DragAndDropInfo(from, to, item);
            var command = DragAndDropEndedCommand;
            if (command != null && command.CanExecute(info))
                command.Execute(info);
            return true;
        }
    }

    /// <summary>A row of the CollectionView that can be dragged: a Forms ViewCell.</summary>
    public class DraggableViewCell : ViewCell
    {
    }
}
