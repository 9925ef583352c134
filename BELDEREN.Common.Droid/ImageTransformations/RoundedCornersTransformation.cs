using System.Globalization;
using FFImageLoading.Transformations;

namespace BELDEREN.Common.Droid.ImageTransformations
{
    /// <summary>
    /// FFImageLoading transformation that rounds the corners of the loaded image with the given
    /// radius; the image keeps its size.
    /// </summary>
    public class RoundedCornersTransformation : TransformationBase
    {
        #region Constructors
        public RoundedCornersTransformation(double radius)
        {
            Radius = radius;
        }
        #endregion

        #region Properties
        public double Radius { get; }

        public override string Key => "RoundedCornersTransformation,radius=" + Radius.ToString(CultureInfo.InvariantCulture);
        #endregion
    }
}
