/*
 * Backs a text editor that caps input at 300 characters, shows a running count, and animates a
 * save button. Each text change passes through EditorTextChanged, which trims overlong text and
 * refreshes the counter label. On Android, focusing the editor scrolls the hosting page so the
 * save button stays visible.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CalbeVio.Views.Partials
{

    public partial class EditorInputView : ContentView
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Constructor
        /// </summary>
        public EditorInputView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Check each time a charcter is added or delted form the editor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditorTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // If Text is null, the length check throws, and the catch below logs the
                // exception.
                if (editorText.Text.Length > 300)
                {
                    App.Instance.MainPage.DisplayAlert("Message is trimmed to max characters", "Max characters is " + 300, "OK");
                    // Assigning Text raises TextChanged again; on that second pass the length is
                    // exactly 300, so only the counter is updated. For example, pasting 320
                    // characters leaves the first 300 and shows "300 of 300".
                    editorText.Text = editorText.Text.Substring(0, 300);
                }
                else if(editorText.Text.Length == 300 + 1)
                {
                    editorText.Text = e.OldTextValue;
                }
                lblCounter.Text = editorText.Text.Length + " of " + 300;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Focused only for Android
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editorText_Focused(object sender, FocusEventArgs e)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android){
                // After a 250 ms delay, scrolls the page's "contentScrollView" without animation
                // so that saveButton sits at its end.
                Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Task.Delay(250);                        
                        App.Instance.oTextMessagingPage.FindByName<ScrollView>("contentScrollView").ScrollToAsync(saveButton, ScrollToPosition.End, false);
                    }
                );
                
            }
        }

        /// <summary>
        /// On pressed save button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Pressed(object sender, System.EventArgs e)
        {
            // Shrinks the button to 90% while held; Save_Released restores full size 100 ms after
            // release.
            saveButton.Scale = 0.9;
        }

        private async void Save_Released(object sender, System.EventArgs e)
        {
            await Task.Delay(100);
            saveButton.Scale = 1;
        }

    }
}
