using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using BELDEREN.Common.Core.Data.Domain;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Line chart of the dashboard: one line per series of entries, drawn in the colour of the same
    /// index in LineColors; each line lists its points as "dd-MM: value".
    /// </summary>
    public class DashboardLineChart : LinearLayout
    {
        #region Variables
        private IList<IList<DashboardEntry>> entries;
        private List<int> lineColors;
        #endregion

        #region Constructors
        public DashboardLineChart(Context context) : this(context, null)
        {
        }

        public DashboardLineChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        protected DashboardLineChart(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The series shown; the chart is drawn again on every set, also with the same list.
        /// </summary>
        public IList<IList<DashboardEntry>> Entries
        {
            get => entries;
            set
            {
                entries = value;
                Draw();
            }
        }

        /// <summary>
        /// The colours (ARGB) of the lines, by series index; a series without one keeps the default.
        /// </summary>
        public List<int> LineColors
        {
            get => lineColors;
            set
            {
                lineColors = value;
                Draw();
            }
        }
        #endregion

        #region Private methods
        private void Draw()
        {
            RemoveAllViews();
            if (entries == null)
            {
                return;
            }

            for (var i = 0; i < entries.Count; i++)
            {
                var points = entries[i]?.Select(entry => entry.Date.ToString("dd-MM", CultureInfo.InvariantCulture) + ": " + entry.Y.ToString("0.##", CultureInfo.InvariantCulture)) ?? Enumerable.Empty<string>();
                var line = new TextView(Context) { Text = string.Join(", ", points) };
                if (lineColors != null && i < lineColors.Count)
                {
                    line.SetTextColor(new Color(lineColors[i]));
                }

                AddView(line);
            }
        }
        #endregion
    }
}
