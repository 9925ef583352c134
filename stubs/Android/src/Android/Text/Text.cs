// Stand-in for Android.Text and Android.Text.Style of Mono.Android: spans, editable text and the text change event args.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 0x11,
        InclusiveInclusive = 0x12,
        ExclusiveExclusive = 0x21,
        ExclusiveInclusive = 0x22,
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        TextVariationVisiblePassword = 0x90,
        TextFlagMultiLine = 0x20000,
        TextFlagCapSentences = 0x4000,
        NumberFlagDecimal = 0x2000,
        NumberFlagSigned = 0x1000,
    }

    public interface ISpanned : ICharSequence
    {
        Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    public interface IEditable : ICharSequence
    {
        void Clear();
    }

    /// <summary>Text with markup objects attached to ranges.</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string text;
        internal readonly List<(Java.Lang.Object What, int Start, int End)> Spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string source) { text = source ?? string.Empty; }

        public SpannableString(ICharSequence source) { text = source?.ToString() ?? string.Empty; }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end) throw new IndexOutOfRangeException();
            // The flags are not used, and setting an object that already has a span adds a second
            // entry instead of moving the span as Android does; GetSpanStart and GetSpanEnd then
            // report the first entry.
            Spans.Add((what, start, end));
        }

        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => ReferenceEquals(s.What, what));

        /// <summary>
        /// The type argument is ignored, so every overlapping span comes back whatever its class,
        /// where Android returns only spans of the given kind.
        /// </summary>
        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) =>
            Spans.Where(s => s.Start < end && s.End > start).Select(s => s.What).ToArray();

        public int GetSpanStart(Java.Lang.Object tag) => Spans.Where(s => ReferenceEquals(s.What, tag)).Select(s => s.Start).DefaultIfEmpty(-1).First();

        public int GetSpanEnd(Java.Lang.Object tag) => Spans.Where(s => ReferenceEquals(s.What, tag)).Select(s => s.End).DefaultIfEmpty(-1).First();

        public char CharAt(int index) => text[index];

        public int Length() => text.Length;

        public override string ToString() => text;

        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => text.GetEnumerator();
    }

    internal sealed class Editable : Java.Lang.Object, IEditable
    {
        private readonly Func<string> get;
        private readonly Action<string> set;

        internal Editable(Func<string> get, Action<string> set)
        {
            this.get = get;
            this.set = set;
        }

        public void Clear() => set(string.Empty);
        public char CharAt(int index) => get()[index];
        public int Length() => get().Length;
        public override string ToString() => get();
        public IEnumerator<char> GetEnumerator() => get().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => get().GetEnumerator();
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }

        public IEditable Editable { get; }
    }
}

namespace Android.Text.Style
{
    public class UnderlineSpan : Java.Lang.Object
    {
        public UnderlineSpan() { }
    }

    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(int color) { ForegroundColor = color; }
        public int ForegroundColor { get; }
    }

    public class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
        public Android.Graphics.TypefaceStyle Style { get; }
    }
}

namespace Java.Lang
{
    public sealed class Class : Java.Lang.Object
    {
    }
}
