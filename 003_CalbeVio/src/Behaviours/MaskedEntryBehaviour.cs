/*
 * Inserts fixed mask characters into an Entry's text as the user types. Setting Mask rebuilds a
 * map from each position that is not 'X' to its literal character. The TextChanged handler walks
 * that map, inserts any literal missing at its position, and writes the result back, which raises
 * TextChanged again until the text stops changing. Text longer than the mask is trimmed or
 * cleared, with an alert.
 */
using NLog;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CalbeVio.Behaviours
{
    public class MaskedEntryBehaviour : Behavior<Entry>
    {
        /// <summary>
        /// Kept in step with _positions by the Mask setter; a null or empty mask leaves _positions
        /// null, which turns the handler into a no-op.
        /// </summary>
        private string _mask = "";

        static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private IDictionary<int, char> _positions;
        public string Mask
        {
            get => _mask;
            set
            {
                if (string.Equals(_mask, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mask = value;
                OnPropertyChanged();

                SetPositions();
            }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void SetPositions()
        {
            try
            {
                if (string.IsNullOrEmpty(Mask))
                {
                    _positions = null;
                }
                else
                {
                    var positions = new Dictionary<int, char>();
                    for (var i = 0; i < Mask.Length; i++)
                    {
                        if (Mask[i] != 'X')
                        {
                            positions.Add(i, Mask[i]);
                        }
                    }

                    _positions = positions;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            try
            {
                var entry = sender as Entry;
                var text = entry.Text;
                // The null check on _positions comes before _mask.Length is read, so a null Mask
                // never reaches that line.
                if (string.IsNullOrWhiteSpace(text) || _positions == null)
                {
                    return;
                }
                if (text.Length > _mask.Length)
                {
                    // At exactly 15 characters only the last character is dropped, and any other
                    // over-long length empties the entry; both cases show the same alert.
                    if (text.Length == 15)
                    {
                        entry.Text = text.Remove(text.Length - 1);
                        App.Instance.MainPage.DisplayAlert("", "Invalid Number", "OK");
                    }
                    else
                    {
                        entry.Text = string.Empty;
                        App.Instance.MainPage.DisplayAlert("", "Invalid Number", "OK");
                    }
                    return;
                }
                // Example with Mask "XXX-XXXX": typing "1234" puts '4' at index 3, so '-' is
                // inserted to give "123-4". On the repeat call, index 3 already holds '-', so the
                // text is unchanged and no further assignment happens.
                foreach (var position in _positions)
                {
                    if (text.Length >= position.Key + 1)
                    {
                        var value = position.Value.ToString();
                        var input = text.Substring(position.Key, 1);
                        if (input != value)
                        {
                            text = text.Insert(position.Key, value);
                        }
                    }
                }
                if (entry.Text != text)
                {
                    entry.Text = text;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }
    }
}
