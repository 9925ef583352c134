using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using BELDEREN.Common.Core.Data.Domain;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Radar chart of labelled values: one axis per item, each shown as a "label: value" line.
    /// </summary>
    public class ChartView : LinearLayout
    {
        #region Variables
        private List<RadarChartItem> chartItemsList;
        #endregion

        #region Constructors
        public ChartView(Context context) : this(context, null)
        {
        }

        public ChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        protected ChartView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The chart's axes; the chart is drawn again from the list on every set.
        /// </summary>
        public List<RadarChartItem> ChartItemsList
        {
            get => chartItemsList;
            set
            {
                chartItemsList = value;
                Draw();
            }
        }
        #endregion

        #region Private methods
        private void Draw()
        {
            RemoveAllViews();
            if (chartItemsList == null)
            {
                return;
            }

            foreach (var item in chartItemsList)
            {
                AddView(new TextView(Context) { Text = item.Label + ": " + item.Value.ToString("0.##", CultureInfo.InvariantCulture) });
            }
        }
        #endregion
    }
}
