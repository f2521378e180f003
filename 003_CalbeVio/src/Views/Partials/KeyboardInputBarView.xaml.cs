using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KeyboardInputBarView : ContentView
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set to true by the focus handler and never reset in this class, so any reset is up to
        /// the code that reads it.
        /// </summary>
        public bool firstTimeFocused;

        public KeyboardInputBarView()
        {
            try
            {
                InitializeComponent();
                // The handler can only be attached after InitializeComponent creates the editor;
                // if either step throws, the error is logged and the view still exists without the
                // handler.
                this.textMessageEditor.Focused += TxtMessage_Focused;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Marks that the box was just focused: the chat page scrolls to its last message once it appears.
        /// </summary>
        private void TxtMessage_Focused(object sender, FocusEventArgs e)
        {
            firstTimeFocused = true;
        }

        public string clearText()
        {
            // The assignment expression returns the value just assigned, so this always returns an
            // empty string.
            return this.textMessageEditor.Text = string.Empty;
        }

        public void unfocusEntry()
        {
            this.textMessageEditor?.Unfocus();
        }

        public void focusEntry()
        {
            this.textMessageEditor?.Focus();
        }

        public bool IsEditorFocused()
        {
            return this.textMessageEditor.IsFocused;
        }

        private void Button_Pressed(object sender, EventArgs e)
        {
            // Shrinks the send button to 80% while it is held down.
            this.btnSend.Scale = 0.8;
        }

        private async void Button_Released(object sender, EventArgs e)
        {
            // The 100 ms wait keeps the shrunken size visible even after a very quick tap.
            await Task.Delay(100);
            this.btnSend.Scale = 1;
        }
    }
}
