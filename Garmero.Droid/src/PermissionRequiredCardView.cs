/*
 * A card that takes the place of its sibling views while a permission is missing. It hides itself
 * on construction. It then either requests the permission at once (autoShow, true by default) or
 * dismisses itself on the next UI pass. SetPermission supplies the action and the permissions that
 * RequestPermission hands to PermissionActivity. A grant hides the card, shows the siblings and
 * fires OnGranted. A refusal shows the card and hides the siblings, and tapping the card asks
 * again.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.CardView.Widget;
using Java.Lang;

namespace Garmero.Droid
{
    public class PermissionRequiredCardView : FrameLayout
    {
        private readonly CardView mLayoutPermission;

        private readonly TextView mRequestPermissionText;

        private ActionPermission mActionPermission;

        private AppPermission[] mAppPermissions;

        /// <summary>
        /// Invoked after the grant callback has dismissed the card and shown the siblings again.
        /// </summary>
        public Action OnGranted;

        public PermissionRequiredCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.permission_required_card, this);

            mLayoutPermission = FindViewById<CardView>(Resource.Id.lyPermissionRequired);
            mLayoutPermission.Click += (sender, e) => RequestPermission();
            mRequestPermissionText = FindViewById<TextView>(Resource.Id.txtRequestPermissionText);

            Utils.Views.ViewVisibilityUtils.SetVisible(this, false);

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.PermissionRequiredCardView);
            // Both branches go through Post, so they run after the constructor returns, once the
            // owner has had a chance to call SetPermission.
            if (typedArray.GetBoolean(Resource.Styleable.PermissionRequiredCardView_autoShow, true))
                ValidatePermission();
            else
                Post(() => Dismiss());
        }

        public void ValidatePermission()
        {
            Post(() =>
            {
                // Passing ignoreThisView hides every child of the parent, the card included, so
                // nothing is visible while the request is pending.
                SetChildrensVisibility(false, true);
                RequestPermission();
            });
        }

        public void SetPermission(ActionPermission actionPermission, params AppPermission[] appPermissions)
        {
            mActionPermission = actionPermission;
            mAppPermissions = appPermissions;

            mRequestPermissionText.Text = PermissionActivity.GetPermissionMessage(actionPermission, appPermissions, false);
        }

        //PRIVATE METHODS
        private void RequestPermission()
        {
            PermissionActivity.Create(mActionPermission, mAppPermissions, (granted) =>
            {
                Dismiss();
                OnGranted?.Invoke();
            }, () => Show());
        }

        private void Show()
        {
            SetChildrensVisibility(false);
            Utils.Views.ViewVisibilityUtils.SetVisible(this, true);
        }

        private void Dismiss()
        {
            SetChildrensVisibility(true);
            Utils.Views.ViewVisibilityUtils.SetVisible(this, false);
        }

        private void SetChildrensVisibility(bool visible, bool ignoreThisView = false)
        {
            // Walks the parent's children and skips the card unless ignoreThisView is set, so Show
            // and Dismiss set the siblings to the opposite visibility of the card.
            foreach (var v in ViewUtils.GetChildren(ViewUtils.GetParentView(this)))
                if (ignoreThisView || v != this)
                    Utils.Views.ViewVisibilityUtils.SetVisible(v, visible);
        }
    }
}
