// Stand-in for the Android.Widget text and button views of Mono.Android (TextView, EditText, Button, CompoundButton...).
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }
}

namespace Android.Widget
{
    /// <summary>Shows text; keeps text, hint, colors and raises the text change events.</summary>
    public class TextView : View
    {
        private string text = string.Empty;
        private ICharSequence formatted;

        public TextView(Context context) : this(context, null) { }
        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs == null) return;
            text = ResourceStore.Text(XmlAttributeSet.Android(attrs, "text")) ?? string.Empty;
            Hint = ResourceStore.Text(XmlAttributeSet.Android(attrs, "hint"));
            var color = XmlAttributeSet.Android(attrs, "textColor");
            // A theme attribute (a value starting with ?) is skipped in this stub, so the default
            // color stays, unlike Android, which resolves it through the theme.
            if (color != null && !color.StartsWith("?")) CurrentTextColor = ResourceStore.ResolveColor(color) ?? CurrentTextColor;
            var enabled = XmlAttributeSet.Android(attrs, "enabled");
            // Only the number input types become flags in this stub; any other name, such as text,
            // adds nothing, unlike Android, which maps each name to its own class and flags.
            foreach (var type in (XmlAttributeSet.Android(attrs, "inputType") ?? string.Empty).Split('|'))
                InputType |= type switch { "number" => InputTypes.ClassNumber, "numberDecimal" => InputTypes.ClassNumber | InputTypes.NumberFlagDecimal, "numberSigned" => InputTypes.ClassNumber | InputTypes.NumberFlagSigned, _ => InputTypes.Null };
            var style = XmlAttributeSet.Android(attrs, "textStyle");
            if (style != null) Typeface = Typeface.Create(Typeface.Default, style.Contains("bold") ? (style.Contains("italic") ? TypefaceStyle.BoldItalic : TypefaceStyle.Bold) : style.Contains("italic") ? TypefaceStyle.Italic : TypefaceStyle.Normal);
        }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region Text

        public virtual string Text
        {
            get => text;
            set => SetTextInternal(value ?? string.Empty, null);
        }

        public virtual ICharSequence TextFormatted
        {
            get => formatted ?? new Java.Lang.String(text);
            set => SetTextInternal(value?.ToString() ?? string.Empty, value);
        }

        public void SetText(int resid) => Text = Resources.GetString(resid);

        public void SetText(ICharSequence text) => TextFormatted = text;

        public void SetText(string text) => Text = text;

        private void SetTextInternal(string value, ICharSequence spans)
        {
            var old = text;
            formatted = spans is ISpannable ? spans : null;
            // Setting the same text again raises no events in this stub, unlike Android's setText,
            // which notifies the text watchers on every call.
            if (old == value) return;
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            text = value;
            OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            var editable = new Editable(() => text, v => Text = v);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public int Length() => text.Length;

        public virtual string Hint { get; set; }

        public virtual string Error { get; set; }

        public event EventHandler<EditorActionEventArgs> EditorAction;

        internal bool RaiseEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            if (EditorAction == null) return false;
            var args = new EditorActionEventArgs(false, action, null);
            EditorAction(this, args);
            return args.Handled;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        #endregion

        #region Appearance

        public int CurrentTextColor { get; private set; } = unchecked((int)0xDE000000);

        public virtual void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public virtual void SetTextColor(ColorStateList colors) => CurrentTextColor = colors?.DefaultColor ?? CurrentTextColor;

        public int CurrentHintTextColor { get; private set; }

        public virtual void SetHintTextColor(Color color) => CurrentHintTextColor = color.ToArgb();

        public virtual void SetHintTextColor(ColorStateList colors) => CurrentHintTextColor = colors?.DefaultColor ?? 0;

        public virtual Typeface Typeface { get; set; } = Typeface.Default;

        public virtual void SetTypeface(Typeface tf) => Typeface = tf;

        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        public virtual GravityFlags Gravity { get; set; }

        public virtual PaintFlags PaintFlags { get; set; }

        public virtual InputTypes InputType { get; set; }

        /// <summary>
        /// Both overloads of SetTextAppearance ignore the style in this stub, unlike Android, which
        /// applies its text attributes to the view.
        /// </summary>
        public virtual void SetTextAppearance(int resId) { }

        public virtual void SetTextAppearance(Context context, int resId) { }

        /// <summary>
        /// Both overloads of SetCompoundDrawablesWithIntrinsicBounds keep no drawables in this
        /// stub, unlike Android, which draws them beside the text.
        /// </summary>
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }

        public virtual void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        #endregion
    }

    public class EditText : TextView
    {
        public EditText(Context context) : this(context, null) { }
        public EditText(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Clickable = true;
        }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Text typed on the keyboard, replacing the field's text. A number field keeps only what its key listener
        /// accepts, as Android's DigitsKeyListener does: digits, a leading minus when signed, one decimal separator
        /// when decimal.
        /// </summary>
        public void Type(string typed)
        {
            if (((int)InputType & 0xF) != (int)InputTypes.ClassNumber)
            {
                Text = typed;
                return;
            }
            var separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            var kept = new System.Text.StringBuilder();
            foreach (var c in typed)
            {
                if ((c >= '0' && c <= '9')
                    || (c == '-' && kept.Length == 0 && InputType.HasFlag(InputTypes.NumberFlagSigned))
                    || (c == separator && InputType.HasFlag(InputTypes.NumberFlagDecimal) && kept.ToString().IndexOf(separator) < 0))
                    kept.Append(c);
            }
            Text = kept.ToString();
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : this(context, null) { }
        public Button(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Clickable = true;
            Focusable = true;
        }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A button with a checked state; tapping toggles it.</summary>
    public abstract class CompoundButton : Button
    {
        private bool isChecked;

        protected CompoundButton(Context context) : this(context, null) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            isChecked = XmlAttributeSet.Android(attrs, "checked") == "true";
        }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual ColorStateList ThumbTintList { get; set; }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>A radio button only turns on when tapped.</summary>
        public override void Toggle()
        {
            if (!Checked) Checked = true;
        }
    }

    /// <summary>Keeps one of its radio buttons checked.</summary>
    public class RadioGroup : LinearLayout
    {
        private int checkedId = NoId;
        private bool updating;

        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (XmlAttributeSet.Android(attrs, "orientation") == null) Orientation = Orientation.Vertical;
            var id = XmlAttributeSet.Android(attrs, "checkedButton");
            if (id != null) checkedId = XmlAttributeSet.ResolveId(id);
        }
        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void Check(int id)
        {
            if (id == checkedId) return;
            updating = true;
            if (checkedId != NoId && FindViewById(checkedId) is RadioButton old) old.Checked = false;
            if (id != NoId && FindViewById(id) is RadioButton button) button.Checked = true;
            updating = false;
            checkedId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public void ClearCheck() => Check(NoId);

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            if (child is RadioButton radio)
            {
                if (radio.Id == NoId) radio.Id = GenerateViewId();
                if (radio.Checked) checkedId = radio.Id;
                else if (radio.Id == checkedId) radio.Checked = true;
                radio.CheckedChange += (s, e) =>
                {
                    if (updating || !e.IsChecked) return;
                    Check(radio.Id);
                };
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }
}
