/*
 * Limits an Entry's text length: attaching subscribes to TextChanged and detaching unsubscribes.
 * Whenever the new text is longer than MaxLength, the handler puts back the previous text.
 */
using Xamarin.Forms;

namespace CalbeVio.Behaviours
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Starts at 0, so until MaxLength is set, any non-empty text is reverted.
        /// </summary>
        private int _maxLength;

        public int MaxLength
        {
            get => _maxLength;
            set
            {
                if (_maxLength == value)
                {
                    return;
                }

                _maxLength = value;
                OnPropertyChanged();
            }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (entry.Text != null && entry.Text.Length > this.MaxLength)
            {
                // The handler unsubscribes around the reset so that assigning OldTextValue does
                // not run this check again on its own change.
                entry.TextChanged -= OnEntryTextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += OnEntryTextChanged;
            }
        }
    }
}
