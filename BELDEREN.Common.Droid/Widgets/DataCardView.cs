using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Card with a title (app:title), a value and an optional image (layout_data_card).
    /// </summary>
    public class DataCardView : LinearLayout
    {
        #region Variables
        private TextView titleLabel;
        private TextView valueLabel;
        private BindableImageView imageView;
        #endregion

        #region Constructors
        public DataCardView(Context context) : this(context, null)
        {
        }

        public DataCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        protected DataCardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text shown under the title.
        /// </summary>
        public string Value
        {
            get => valueLabel.Text;
            set => valueLabel.Text = value;
        }

        /// <summary>
        /// A remote image shown beside the value; blank hides the image.
        /// </summary>
        public string ImageUrl
        {
            get => imageView.ImageUrl;
            set
            {
                imageView.ImageUrl = value;
                UpdateImageVisibility();
            }
        }

        /// <summary>
        /// The name of a local drawable shown beside the value, e.g. "ic_face".
        /// </summary>
        public string Image
        {
            get => imageView.Image;
            set
            {
                imageView.Image = value;
                UpdateImageVisibility();
            }
        }

        /// <summary>
        /// The colour resource id that tints the image.
        /// </summary>
        public int ImageTint
        {
            get => imageView.ImageTint;
            set => imageView.ImageTint = value;
        }
        #endregion

        #region Private methods
        private void Initialize(IAttributeSet attrs)
        {
            Orientation = Orientation.Vertical;
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_data_card, this, true);
            titleLabel = FindViewById<TextView>(Resource.Id.data_card_title);
            valueLabel = FindViewById<TextView>(Resource.Id.data_card_value);
            imageView = FindViewById<BindableImageView>(Resource.Id.data_card_image);
            titleLabel.Text = WidgetAttributes.Title(Context, attrs);
        }

        private void UpdateImageVisibility()
        {
            var hasImage = !string.IsNullOrWhiteSpace(imageView.ImageUrl) || !string.IsNullOrWhiteSpace(imageView.Image);
            imageView.Visibility = hasImage ? ViewStates.Visible : ViewStates.Gone;
        }
        #endregion
    }
}
