/*
 * Shows one meal of a nutritional plan. The icon, name and description are always set. The hour
 * and an optional plan image are shown only when the item has them and are hidden otherwise.
 */
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class NutritionalPlanViewHolder : BaseViewHolder
    {
        private readonly BindableImageView nutritionalIconMeal;
        private readonly BindableImageView nutritionalPlanImage;
        private readonly TextView nutritionalNameMeal;
        private readonly TextView nutritionalHourMeal;
        private readonly TextView nutritionalDescriptionMeal;

        public NutritionalPlanViewHolder(View itemView) : base(itemView)
        {
            this.nutritionalIconMeal = itemView.FindViewById<BindableImageView>(Resource.Id.nutritional_plan_icon_imageview);
            this.nutritionalNameMeal = itemView.FindViewById<TextView>(Resource.Id.nutritional_name_textview);
            this.nutritionalHourMeal = itemView.FindViewById<TextView>(Resource.Id.nutritional_hour_textview);
            this.nutritionalDescriptionMeal = itemView.FindViewById<TextView>(Resource.Id.nutritional_description_textview);
            this.nutritionalPlanImage = itemView.FindViewById<BindableImageView>(Resource.Id.nutritional_plan_image);
        }

        public void SetHolder(NutritionalItem item)
        {
            this.nutritionalIconMeal.Image = item.IconName;
            // TimeSpan.Zero is treated like a missing hour and hidden. The format gives hours and
            // minutes with the colon escaped; for example, 7 h 5 min shows "07:05".
            if (item.Hour.HasValue && item.Hour != System.TimeSpan.Zero)
            {
                this.nutritionalHourMeal.Text = item.Hour?.ToString("hh\\:mm");
                this.nutritionalHourMeal.Visibility = ViewStates.Visible;
            }
            else
            {
                // The hour is cleared as well as hidden, so a recycled row shows no old hour.
                this.nutritionalHourMeal.Text = null;
                this.nutritionalHourMeal.Visibility = ViewStates.Gone;
            }
            this.nutritionalNameMeal.Text = item.Meal;
            this.nutritionalDescriptionMeal.Text = item.Description;
            // Only a non-blank image name makes the image view visible. Otherwise the view is
            // hidden without changing its Image.
            if (!string.IsNullOrWhiteSpace(item.ImagePlan))
            {
                this.nutritionalPlanImage.Image = item.ImagePlan;
                this.nutritionalPlanImage.Visibility = ViewStates.Visible;
            }
            else
            {
                this.nutritionalPlanImage.Visibility = ViewStates.Gone;
            }
        }

    }
}
