/*
 * Binds one report card. The creation date is written as dd/MM/yyyy, and the player level plus
 * attacking and defensive performance are each placed into a localized format string taken from
 * the given context. The caller's click handler is attached to the card container on every bind,
 * so a reused card responds for the report it currently shows.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using System;
using System.Globalization;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class PlayerReportViewHolder : BaseViewHolder
    {
        readonly ConstraintLayout playerReportItemHolder;
        readonly TextView reportDate;
        readonly TextView playerLevel;
        readonly TextView offensivePerformance;
        readonly TextView defensivePerformance;
        public PlayerReportViewHolder(View view) : base(view)
        {
            playerReportItemHolder = view.FindViewById<ConstraintLayout>(Resource.Id.playerReportItemHolder);
            reportDate = view.FindViewById<TextView>(Resource.Id.reportDate);
            playerLevel = view.FindViewById<TextView>(Resource.Id.playerLevel);
            offensivePerformance = view.FindViewById<TextView>(Resource.Id.offensivePerformance);
            defensivePerformance = view.FindViewById<TextView>(Resource.Id.defensivePerformance);
        }

        /// <summary>
        /// The context is used only to read the three format strings. Each value fills the {0} slot
        /// of its string.
        /// </summary>
        public void SetHolder(Context context, PhysicalPlayerReport playerReport, EventHandler cardClick)
        {
            // The invariant culture keeps slashes as separators and a fixed day/month/year order,
            // whatever the device locale.
            reportDate.Text = playerReport.CreationDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            playerLevel.Text = string.Format(context.GetString(Resource.String.player_report_level), playerReport.PlayerLevelType);
            offensivePerformance.Text = string.Format(context.GetString(Resource.String.player_report_offensive_performance), playerReport.AttackingPerformance);
            defensivePerformance.Text = string.Format(context.GetString(Resource.String.player_report_defensive_performance), playerReport.DefensivePerformance);
            SetClick(playerReportItemHolder, cardClick);
        }
    }
}
