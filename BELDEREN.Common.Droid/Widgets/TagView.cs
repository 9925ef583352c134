using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// A tappable tag: a name on a background drawable (layout_tag_view).
    /// </summary>
    public class TagView : LinearLayout
    {
        #region Variables
        private int tagBackground;
        private TextView nameLabel;
        #endregion

        #region Constructors
        public TagView(Context context) : this(context, null)
        {
        }

        public TagView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_tag_view, this, true);
            nameLabel = FindViewById<TextView>(Resource.Id.tag_view_name);
        }

        protected TagView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text of the tag.
        /// </summary>
        public string Name
        {
            get => nameLabel.Text;
            set => nameLabel.Text = value;
        }

        /// <summary>
        /// The drawable resource id of the tag's background (e.g. a selected or unselected shape).
        /// </summary>
        public int TagBackground
        {
            get => tagBackground;
            set
            {
                tagBackground = value;
                SetBackgroundResource(value);
            }
        }
        #endregion
    }
}
