using Android.Content;
using Android.Util;
using AndroidX.Core.Content;
using FFImageLoading;
using FFImageLoading.Views;
using FFImageLoading.Work;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Image view whose image is set by properties (so it can be a binding target): a remote URL
    /// loaded with FFImageLoading, or a local drawable named as a string, with an optional tint.
    /// </summary>
    public class BindableImageView : ImageViewAsync
    {
        #region Variables
        private string imageUrl;
        private string image;
        private int imageTint;
        private ITransformation transformation;
        #endregion

        #region Constructors
        public BindableImageView(Context context) : base(context)
        {
        }

        public BindableImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Applied to the images loaded from ImageUrl; setting it loads a URL already shown again with it.
        /// </summary>
        public ITransformation Transformation
        {
            get => transformation;
            set
            {
                transformation = value;
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    ImageUrl = imageUrl;
                }
            }
        }

        /// <summary>
        /// The remote image shown; setting it starts the load, and a blank URL clears the image.
        /// </summary>
        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                imageUrl = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    SetImageDrawable(null);
                    return;
                }

                var load = ImageService.Instance.LoadUrl(value);
                if (Transformation != null)
                {
                    load = load.Transform(Transformation);
                }

                load.Into(this);
            }
        }

        /// <summary>
        /// The name of a local drawable (or mipmap) shown, e.g. "ic_face".
        /// </summary>
        public string Image
        {
            get => image;
            set
            {
                image = value;
                var id = string.IsNullOrWhiteSpace(value) ? 0 : Resources.GetIdentifier(value, "drawable", Context.PackageName);
                if (id == 0 && !string.IsNullOrWhiteSpace(value))
                {
                    id = Resources.GetIdentifier(value, "mipmap", Context.PackageName);
                }

                SetImageResource(id);
            }
        }

        /// <summary>
        /// The colour resource id that tints the image; 0 removes the tint.
        /// </summary>
        public int ImageTint
        {
            get => imageTint;
            set
            {
                imageTint = value;
                ImageTintList = value == 0 ? null : ContextCompat.GetColorStateList(Context, value);
            }
        }
        #endregion
    }
}
