// Stand-in for the Xamarin.Android.Tooltips binding (Com.Tomergoldst.Tooltips): a tooltip anchored to a view, shown on
// the device while it is up; the manager keeps one tooltip per anchor and tells its listener when one is dismissed.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using DeviceHub;

namespace Com.Tomergoldst.Tooltips
{
    public class ToolTip : Java.Lang.Object
    {
        public const int PositionAbove = 0;
        public const int PositionBelow = 1;
        public const int PositionLeftTo = 3;
        public const int PositionRightTo = 4;
        public const int AlignCenter = 0;
        public const int AlignLeft = 1;
        public const int AlignRight = 2;

        ToolTip(Builder b)
        {
            Context = b.Context; AnchorView = b.AnchorView; RootView = b.RootView; Message = b.Message;
            Position = b.Position; Align = b.Align; BackgroundColor = b.BackgroundColor; TextColor = b.TextColor;
        }

        public Context Context { get; }
        public View AnchorView { get; }
        public ViewGroup RootView { get; }
        public string Message { get; }
        public int Position { get; }
        public int Align { get; }
        public int BackgroundColor { get; }
        public int TextColor { get; }

        public class Builder : Java.Lang.Object
        {
            internal readonly Context Context;
            internal readonly View AnchorView;
            internal readonly ViewGroup RootView;
            internal readonly string Message;
            internal readonly int Position;
            internal int Align;
            internal int BackgroundColor;
            internal int TextColor = unchecked((int)0xFFFFFFFF);

            public Builder(Context context, View anchorView, ViewGroup root, string message, int position)
            {
                Context = context; AnchorView = anchorView; RootView = root; Message = message; Position = position;
            }

            public Builder SetAlign(int align) { Align = align; return this; }
            public Builder SetBackgroundColor(int color) { BackgroundColor = color; return this; }
            public Builder SetTextColor(int color) { TextColor = color; return this; }
            public ToolTip Build() => new ToolTip(this);
        }
    }

    public class ToolTipsManager : Java.Lang.Object
    {
        readonly ITipListener listener;
        readonly Dictionary<View, ToolTip> shown = new Dictionary<View, ToolTip>();

        public ToolTipsManager() { }
        public ToolTipsManager(ITipListener listener) { this.listener = listener; }

        /// <summary>Shows the tooltip on the device, unless one is already up for its anchor.</summary>
        public View Show(ToolTip toolTip)
        {
            if (toolTip?.AnchorView == null || shown.ContainsKey(toolTip.AnchorView)) return null;
            shown[toolTip.AnchorView] = toolTip;
            Phone.Notice("tooltip", toolTip.Message.TrimEnd());
            // The anchor view itself is returned, and no tip view is added to the root, unlike the
            // library, whose Show returns the tooltip's own view.
            return toolTip.AnchorView;
        }

        public bool IsVisible(View anchor) => anchor != null && shown.ContainsKey(anchor);

        public bool FindAndDismiss(View anchorView)
        {
            if (anchorView == null || !shown.Remove(anchorView)) return false;
            listener?.OnTipDismissed(anchorView, anchorView.Id, true);
            return true;
        }

        public void DismissAll()
        {
            foreach (var anchor in new List<View>(shown.Keys)) FindAndDismiss(anchor);
        }

        public interface ITipListener : Android.Runtime.IJavaObject
        {
            void OnTipDismissed(View view, int anchorViewId, bool byUser);
        }
    }
}
