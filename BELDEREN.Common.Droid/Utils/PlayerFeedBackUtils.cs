namespace BELDEREN.Common.Droid.Utils
{
    /// <summary>
    /// Icons of the players' well-being answers, rated from 1 (bad) to 5 (good).
    /// </summary>
    public static class PlayerFeedBackUtils
    {
        #region Methods
        /// <summary>
        /// The smile icon of an answer: 1 or less awful, 2 bad, 3 normal, 4 good, 5 or more great.
        /// </summary>
        public static int GetFeedBackResource(int value)
        {
            if (value <= 1)
            {
                return Resource.Mipmap.smile_awful_icon;
            }

            switch (value)
            {
                case 2:
                    return Resource.Mipmap.smile_bad_icon;
                case 3:
                    return Resource.Mipmap.smile_normal_icon;
                case 4:
                    return Resource.Mipmap.smile_good_icon;
                default:
                    return Resource.Mipmap.smile_great_icon;
            }
        }
        #endregion
    }
}
