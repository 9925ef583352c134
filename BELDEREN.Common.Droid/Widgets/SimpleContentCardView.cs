/*
 * Inflates the card's layout into the card itself, keeps its two text views, and fills the title
 * once from app:title through WidgetAttributes. Value reads and writes the value text view
 * directly.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Card with a title (app:title) and a text that may span several lines
    /// (layout_simple_content_card).
    /// </summary>
    public class SimpleContentCardView : LinearLayout
    {
        #region Variables
        private TextView titleLabel;
        private TextView valueLabel;
        #endregion

        #region Constructors
        public SimpleContentCardView(Context context) : this(context, null)
        {
        }

        public SimpleContentCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The orientation is set before inflating so that the title and the value stack
            // vertically.
            Orientation = Orientation.Vertical;
            // With attachToRoot true, the layout's views become children of this card, so
            // FindViewById on the card finds them.
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_simple_content_card, this, true);
            titleLabel = FindViewById<TextView>(Resource.Id.content_card_title);
            valueLabel = FindViewById<TextView>(Resource.Id.content_card_value);
            // When the card is built from code, attrs is null and Title returns null.
            titleLabel.Text = WidgetAttributes.Title(Context, attrs);
        }

        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java object; it inflates nothing
        /// and leaves both labels unset.
        /// </summary>
        protected SimpleContentCardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The card's text, e.g. "- a\n- b".
        /// </summary>
        public string Value
        {
            get => valueLabel.Text;
            set => valueLabel.Text = value;
        }
        #endregion
    }
}
