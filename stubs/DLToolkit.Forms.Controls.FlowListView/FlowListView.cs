// Stand-in for DLToolkit.Forms.Controls.FlowListView (DLToolkit.Forms.Controls.FlowListView): a Forms ListView that
// shows FlowItemsSource in rows of FlowColumnCount columns, each column made from FlowColumnTemplate with its item as
// BindingContext; tapping a column runs FlowItemTappedCommand with that item.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).OnFlowItemsSourceChanged(oldValue, newValue));

        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(
            nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
            validateValue: (bindable, value) => (int)value > 0,
            propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(
            nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).BuildRows());

        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(
            nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView), null);

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public ICommand FlowItemTappedCommand
        {
            get => (ICommand)GetValue(FlowItemTappedCommandProperty);
            set => SetValue(FlowItemTappedCommandProperty, value);
        }

        private void OnFlowItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnFlowItemsChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnFlowItemsChanged;
            BuildRows();
        }

        private void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildRows();
        }

        // The ListView's own rows: the items cut into lists of FlowColumnCount.
        private void BuildRows()
        {
            var rows = new List<IList<object>>();
            if (FlowItemsSource != null)
            {
                List<object> row = null;
                foreach (var item in FlowItemsSource)
                {
                    if (row == null || row.Count == FlowColumnCount)
                    {
                        row = new List<object>();
                        rows.Add(row);
                    }
                    row.Add(item);
                }
            }
            ItemsSource = rows;
        }

        /// <summary>
        /// In this stub a tapped column only runs FlowItemTappedCommand, and only when CanExecute
        /// allows it; the library's FlowListView also records the item as FlowLastTappedItem and
        /// raises its FlowItemTapped event.
        /// </summary>
        internal void OnColumnTapped(object item)
        {
            var command = FlowItemTappedCommand;
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }

        private class FlowRowCell : ViewCell
        {
            private readonly FlowListView owner;

            public FlowRowCell(FlowListView owner)
            {
                this.owner = owner;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
                for (int i = 0; i < owner.FlowColumnCount; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (BindingContext is IList<object> row && owner.FlowColumnTemplate != null)
                {
                    for (int i = 0; i < row.Count; i++)
                    {
                        var item = row[i];
                        var template = owner.FlowColumnTemplate;
                        if (template is DataTemplateSelector selector)
                            template = selector.SelectTemplate(item, owner);
                        if (!(template.CreateContent() is View column))
                            continue;
                        column.BindingContext = item;
                        column.GestureRecognizers.Add(new TapGestureRecognizer
                        {
                            Command = new Command(() => owner.OnColumnTapped(item))
                        });
                        grid.Children.Add(column, i, 0);
                    }
                }
                View = grid;
            }
        }
    }
}
