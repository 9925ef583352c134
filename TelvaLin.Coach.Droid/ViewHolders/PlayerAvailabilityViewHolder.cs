/*
 * Fills one player cell in an availability grid from a TeamStatus: the name, a round photo or a
 * tinted placeholder face, and a green or red dot for IsAble. PlayerSectionViewHolder creates and
 * binds these cells for its nested list.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FFImageLoading.Transformations;
using TelvaLin.Coach.Data.Domain;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class PlayerAvailabilityViewHolder : BaseViewHolder
    {
        private readonly TextView nameTextView;
        private readonly BELDEREN.Common.Droid.Widgets.BindableImageView photoImageView;
        private readonly ImageView availabilityImageView;

        public PlayerAvailabilityViewHolder(View itemView) : base(itemView)
        {
            nameTextView = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
            availabilityImageView= itemView.FindViewById<ImageView>(Resource.Id.availabilityImageView);
            photoImageView = itemView.FindViewById<BELDEREN.Common.Droid.Widgets.BindableImageView>(Resource.Id.photoImageView);
            photoImageView.Transformation = new CircleTransformation();
        }

        public void Update(TeamStatus teamStatus)
        {
            nameTextView.Text = teamStatus.Name;
            // The photo is loaded only when Photo has a non-blank Token. The URL comes from the
            // IDataService in SimpleIoc. Without a token, ic_face is shown, tinted with BABABA.
            if (teamStatus.Photo != null && !string.IsNullOrWhiteSpace(teamStatus.Photo.Token))
            {
                string imageUrl = SimpleIoc.Default.GetInstance<IDataService>().GetFileFromToken(teamStatus.Photo.Token);
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    photoImageView.ImageUrl = imageUrl;
                }
            }
            else
            {
                photoImageView.Image = "ic_face";
                photoImageView.ImageTint = Resource.Color.BABABA;
            }

            // The dot is set on every bind, so a recycled cell always shows the current player's
            // availability: dot_green when IsAble, dot_red otherwise.
            availabilityImageView.SetBackgroundResource(teamStatus.IsAble ? Resource.Drawable.dot_green : Resource.Drawable.dot_red);
        }
    }
}
