/*
 * Adds no behaviour of its own; it only forwards the three constructors to TextInputLayout.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Google.Android.Material.TextField;

namespace BELDEREN.Common.Droid.Themes.FormFields
{
    /// <summary>
    /// The text input layout of the library's forms.
    /// </summary>
    public class TextInputLayoutFormField : TextInputLayout
    {
        #region Constructors
        public TextInputLayoutFormField(Context context) : base(context)
        {
        }

        /// <summary>
        /// Layout inflation uses this constructor, with attrs carrying the XML attributes.
        /// </summary>
        public TextInputLayoutFormField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java instance in a managed peer.
        /// </summary>
        protected TextInputLayoutFormField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion
    }
}
