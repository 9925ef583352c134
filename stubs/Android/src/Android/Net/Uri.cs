// Stand-in for Android.Net.Uri of Mono.Android.
using System;

namespace Android.Net
{
    /// <summary>An immutable URI reference, kept as its text and parsed on demand.</summary>
    public abstract class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text) { this.text = text; }

        private sealed class StringUri : Uri
        {
            public StringUri(string text) : base(text) { }
        }

        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri Empty { get; } = new StringUri(string.Empty);

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s.Replace('+', ' '));

        public virtual string Scheme
        {
            get
            {
                var colon = text.IndexOf(':');
                var slash = text.IndexOf('/');
                return colon > 0 && (slash < 0 || colon < slash) ? text.Substring(0, colon) : null;
            }
        }

        private string AfterScheme => Scheme == null ? text : text.Substring(Scheme.Length + 1);

        public virtual string Authority
        {
            get
            {
                var rest = AfterScheme;
                if (!rest.StartsWith("//")) return null;
                rest = rest.Substring(2);
                var end = rest.IndexOfAny(new[] { '/', '?', '#' });
                return end < 0 ? rest : rest.Substring(0, end);
            }
        }

        public virtual string Host
        {
            get
            {
                var authority = Authority;
                if (authority == null) return null;
                var at = authority.LastIndexOf('@');
                if (at >= 0) authority = authority.Substring(at + 1);
                var colon = authority.LastIndexOf(':');
                return colon >= 0 && !authority.EndsWith("]") ? authority.Substring(0, colon) : authority;
            }
        }

        public virtual string Path
        {
            get
            {
                var rest = AfterScheme;
                if (rest.StartsWith("//"))
                {
                    rest = rest.Substring(2);
                    var slash = rest.IndexOfAny(new[] { '/', '?', '#' });
                    rest = slash < 0 ? string.Empty : rest.Substring(slash);
                }
                var end = rest.IndexOfAny(new[] { '?', '#' });
                return Decode(end < 0 ? rest : rest.Substring(0, end));
            }
        }

        public virtual string EncodedQuery
        {
            get
            {
                var q = text.IndexOf('?');
                if (q < 0) return null;
                var hash = text.IndexOf('#', q);
                return hash < 0 ? text.Substring(q + 1) : text.Substring(q + 1, hash - q - 1);
            }
        }

        public virtual string Query => Decode(EncodedQuery);

        public virtual string Fragment
        {
            get
            {
                var hash = text.IndexOf('#');
                return hash < 0 ? null : Decode(text.Substring(hash + 1));
            }
        }

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri u && u.text == text;

        public override int GetHashCode() => text.GetHashCode();
    }
}
