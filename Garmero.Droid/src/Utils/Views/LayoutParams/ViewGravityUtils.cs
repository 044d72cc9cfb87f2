/*
 * Sets gravity on a view. A TextView gets its text gravity. Other views get layout gravity through
 * FrameLayout or LinearLayout parameters, and any other parent layout raises an error.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid.Utils.Views.LayoutParams
{
    public static class ViewGravityUtils
    {

        public static void SetGravity(this View view, GravityFlags gravityFlags)
        {
            TextView? tv = view as TextView;
            
            // TextView comes first, so a TextView inside a FrameLayout has its text aligned rather
            // than its position in the parent.
            if (tv is TextView)
            {
                tv.Gravity = gravityFlags; 
                return;
            }
        
            FrameLayout.LayoutParams? frameLayoutParams = view.LayoutParameters as FrameLayout.LayoutParams;

            if (frameLayoutParams is FrameLayout.LayoutParams)
            {
                frameLayoutParams.Gravity = gravityFlags; 
                return;
            }

            LinearLayout.LayoutParams? linearLayoutParams = view.LayoutParameters as LinearLayout.LayoutParams;

            if (linearLayoutParams is LinearLayout.LayoutParams)
            {
                linearLayoutParams.Gravity = gravityFlags; 
                return;
            }

            // Reached for layout parameters of any other type, or when the view has none.
            throw new InvalidOperationException("LayoutParams não suporta a definição de uma gravidade");
        }

    }
}
