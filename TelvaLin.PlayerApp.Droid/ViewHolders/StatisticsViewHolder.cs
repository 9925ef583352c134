/*
 * Three holders that only look up their child views and expose them as properties. They contain no
 * binding logic, so whoever creates them fills the nested lists, the chart and the labels. The
 * properties have private setters and are assigned once, in the constructors.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    /// <summary>
    /// Game statistics holder with three nested lists, for ball, action and foul stats.
    /// </summary>
    public class StatisticsGameViewHolder : BaseViewHolder
    {
        public RecyclerView BallStatsList { get; private set; }
        public RecyclerView ActionStatsList { get; private set; }
        public RecyclerView FoulsStatsList { get; private set; }

        public StatisticsGameViewHolder(View view) : base(view)
        {
            BallStatsList = this.ItemView.FindViewById<RecyclerView>(Resource.Id.ball_stats_list);
            ActionStatsList = this.ItemView.FindViewById<RecyclerView>(Resource.Id.action_stats_list);
            FoulsStatsList = this.ItemView.FindViewById<RecyclerView>(Resource.Id.fouls_stats_list);
        }
    }

    /// <summary>
    /// Practice statistics holder that pairs one nested list of global stats with a ChartView.
    /// </summary>
    public class StatisticsPracticeViewHolder : BaseViewHolder
    {
        public RecyclerView GlobalStatsList { get; private set; }
        public ChartView Chart { get; private set; }

        public StatisticsPracticeViewHolder(View view) : base(view)
        {
            GlobalStatsList = this.ItemView.FindViewById<RecyclerView>(Resource.Id.global_stats_list);
            Chart = this.ItemView.FindViewById<ChartView>(Resource.Id.stats_chart);
        }
    }

    /// <summary>
    /// Card for a single statistic, with the title, value and unit in separate labels.
    /// </summary>
    public class StatsCardViewHolder : BaseViewHolder
    {
        public Android.Widget.TextView TitleLabel { get; private set; }
        public Android.Widget.TextView ValueLabel { get; private set; }
        public Android.Widget.TextView UnitLabel { get; private set; }

        public StatsCardViewHolder(View view) : base(view)
        {
            this.TitleLabel = this.ItemView.FindViewById<Android.Widget.TextView>(Resource.Id.title_label);
            this.ValueLabel = this.ItemView.FindViewById<Android.Widget.TextView>(Resource.Id.stats_value_label);
            this.UnitLabel = this.ItemView.FindViewById<Android.Widget.TextView>(Resource.Id.stats_unit_label);
        }
    }
}
