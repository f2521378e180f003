// Stand-in for Android.Text (SpannableString, SpanTypes, JustificationMode, TextChangedEventArgs), Android.Text.Style
// (ForegroundColorSpan) and Android.Text.Util (MatchOptions) (Mono.Android).
using System;
using System.Collections.Generic;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
    }

    public enum JustificationMode
    {
        None = 0,
        InterWord = 1,
    }

    public class SpannableString : Java.Lang.Object, ICharSequence
    {
        readonly string text;
        readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public SpannableString(string source) { text = source ?? ""; }

        public int Length() => text.Length;
        public char CharAt(int index) => text[index];

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
                throw new IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            // Setting the same span object again adds a second entry here, while Android's
            // SpannableString moves the existing span to the new range and flags.
            spans.Add((what, start, end, flags));
        }

        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text; Start = start; BeforeCount = before; AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color.ToArgb(); }
        public int ForegroundColor { get; }
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions
    {
        WebUrls = 1,
        EmailAddresses = 2,
        PhoneNumbers = 4,
        MapAddresses = 8,
        All = 15,
    }
}
