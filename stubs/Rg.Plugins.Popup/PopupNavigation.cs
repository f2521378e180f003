// Stand-in for Rg.Plugins.Popup.Services.IPopupNavigation / PopupNavigation (Rg.Plugins.Popup): the stack of popups
// shown over the app's pages. A pushed popup gets the Application as its Parent and appears; a removed one disappears
// and loses its Parent (the app's popups act on both in OnParentSet). The device shows the top one.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        /// <summary>The older static form of Instance.PopAsync.</summary>
        public static Task PopAsync(bool animate = true)
        {
            return Instance.PopAsync(animate);
        }
    }

    internal class PopupStackNavigation : IPopupNavigation
    {
        private readonly object gate = new object();
        private readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (gate) return stack.ToArray(); }
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (gate)
            {
                if (stack.Contains(page))
                    throw new InvalidOperationException("The popup is already shown.");
                stack.Add(page);
            }
            await OnMainThread(() =>
            {
                page.Parent = Application.Current;
                page.SendAppearing();
            });
        }

        public async Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (gate)
            {
                if (stack.Count == 0)
                    throw new InvalidOperationException("No popup is shown.");
                page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
            }
            await OnMainThread(() => Hide(page));
        }

        public async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (gate)
            {
                if (stack.Count == 0)
                    throw new InvalidOperationException("No popup is shown.");
                pages = stack.ToArray();
                stack.Clear();
            }
            await OnMainThread(() =>
            {
                for (int i = pages.Length - 1; i >= 0; i--)
                    Hide(pages[i]);
            });
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (gate)
            {
                if (!stack.Remove(page))
                    throw new InvalidOperationException("The popup is not shown.");
            }
            await OnMainThread(() => Hide(page));
        }

        private static void Hide(PopupPage page)
        {
            page.SendDisappearing();
            page.Parent = null;
        }

        // Popups are shown and hidden on the UI thread, as the device's dispatcher (Forms.Init) defines it; without
        // Forms.Init there is only the calling thread.
        private static Task OnMainThread(Action action)
        {
            bool invokeRequired;
            try
            {
                invokeRequired = Device.IsInvokeRequired;
            }
            catch (InvalidOperationException)
            {
                invokeRequired = false;
            }
            if (invokeRequired)
                return Device.InvokeOnMainThreadAsync(action);
            action();
            return Task.CompletedTask;
        }
    }
}
