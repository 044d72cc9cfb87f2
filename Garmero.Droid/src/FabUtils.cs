/*
 * Builds and configures floating action menus from the Clans.Fab library. CreatePaymentCharge
 * wires the four predefined buttons of a layout to their screens, while the AddButton overloads
 * create mini buttons at runtime that close the menu before running their action. Other extensions
 * rotate the menu icon on each toggle, set the main button's accessibility text, and append a
 * spacer as tall as the main button to a LinearLayout after the button's first layout pass.
 */
namespace Garmero.Droid
{
    using Android.App;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Android.Widget;
    using Garmero.Core;
    using Garmero.Core.Services;
    using Garmero.Droid.Utils.Views;
    using Garmero.Droid.Views.PaymentCampaign.Request;
    using Clans.Fab;

    using System;

    public static class FabUtils
    {
        /// <summary>
        /// Fixed view id given to the spacer that the menu overload of SetSpaceBottom appends, so a
        /// later call can recognise it as the layout's last child and skip adding another.
        /// </summary>
        private const int SpaceBottomFabId = 5648;

        /// <summary>
        /// Expects the view to contain fabMenu, fabWizard, fabPayNow, fabCampaign and fabPix.
        /// openedFrom is a screen title: it is passed on to the wizard and compared against the
        /// dashboard title.
        /// </summary>
        public static FloatingActionMenu CreatePaymentCharge(Activity activity, View view, string openedFrom)
        {
            var fabMenu = view.FindViewById<FloatingActionMenu>(Resource.Id.fabMenu);
            fabMenu.SetContentDescription(Resource.String.fabMenu);
            fabMenu.SetClosedOnTouchOutside(true);

            var fabWizard = view.FindViewById<FloatingActionButton>(Resource.Id.fabWizard);
            fabWizard.LabelText = AndroidString.Get(Resource.String.text_label_wizard_order);
            fabWizard.ContentDescription = AndroidString.Get(Resource.String.text_label_wizard_order);
            fabWizard.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.garmero_pagamentos, ColorString.BLACK_54));
            fabWizard.Click += (s, e) =>
            {
                // Each button disables itself before starting its screen and is re-enabled through
                // EnableAfter(750), so a quick second tap during that window is ignored.
                fabWizard.Enabled = false;

                WizardUtils.StartWizardActivity(activity, openedFrom);

                fabMenu.Close(true);
                fabWizard.EnableAfter(750);
            };

            var fabPayNow = view.FindViewById<FloatingActionButton>(Resource.Id.fabPayNow);
            fabPayNow.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.garmero_avulso, ColorString.BLACK_54));
            fabPayNow.Click += (s, e) =>
            {
                fabPayNow.Enabled = false;

                ChargeNowActivity.Start(activity, IsFromDashboard(openedFrom));

                fabMenu.Close(true);
                fabPayNow.EnableAfter(750);
            };

            var fabCampaign = view.FindViewById<FloatingActionButton>(Resource.Id.fabCampaign);
            fabCampaign.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.black_campaign_48dp, ColorString.BLACK_54));
            fabCampaign.Click += (s, e) =>
            {
                fabCampaign.Enabled = false;

                PaymentCampaignRequestHelper.OpenRequestWizard(activity, true);

                fabMenu.Close(true);
                fabCampaign.EnableAfter(750);
            };

            var pixFab = view.FindViewById<FloatingActionButton>(Resource.Id.fabPix);
            // The Pix button is visible only when PixService.CanDisplayPix allows it, but its
            // click handler is wired either way.
            pixFab.SetVisible(PixService.CanDisplayPix());
            pixFab.SetImageDrawable(DrawableUtils.GetDrawableCompat(Resource.Drawable.ic_asaascobranca_pix, ColorUtils.BLACK_54));
            pixFab.Click += (s, e) =>
            {
                pixFab.Enabled = false;

                FragmentViewActivity.Start(activity, SideBarTabId.PIX);

                fabMenu.Close(true);
                pixFab.EnableAfter(750);
            };

            return fabMenu;
        }

        /// <summary>
        /// Dashboard detection compares localized text, so it matches only when the caller passed
        /// exactly the text_label_dash string.
        /// </summary>
        private static bool IsFromDashboard(string originTitle)
        {
            return originTitle == AndroidString.Get(Resource.String.text_label_dash);
        }

        /// <summary>
        /// The drawable is looked up by the key "className.EnumValue", and the enum value name
        /// becomes the label, which the Drawable overload passes through Locales.Translate.
        /// </summary>
        public static FloatingActionButton AddButton(this FloatingActionMenu floatingActionMenu, Android.Content.Context context, Enum enumm, string className, Action action)
        {
            return floatingActionMenu.AddButton(context, DrawableUtils.GetDrawableFromDataWithColor(className + "." + enumm.ToString()), enumm.ToString(), action);
        }

        /// <summary>
        /// Creates a mini button that is garmero_blue in its normal, pressed and ripple states; the
        /// translated label doubles as its content description. With a null action, a click still
        /// closes the menu.
        /// </summary>
        public static FloatingActionButton AddButton(this FloatingActionMenu floatingActionMenu, Android.Content.Context context, Drawable drawable, string labelText, Action action = null)
        {
            var fabButton = new FloatingActionButton(context)
            {
                ButtonSize = FloatingActionButton.SizeMini,
                LabelText = Locales.Translate(labelText)
            };

            fabButton.SetColorPressedResId(Resource.Color.garmero_blue);
            fabButton.SetColorRippleResId(Resource.Color.garmero_blue);
            fabButton.SetColorNormalResId(Resource.Color.garmero_blue);
            fabButton.SetImageDrawable(drawable);
            fabButton.ContentDescription = fabButton.LabelText;

            fabButton.Click += (object sender, EventArgs e) =>
            {
                floatingActionMenu.Close(true);
                action?.Invoke();
            };

            floatingActionMenu.AddMenuButton(fabButton);

            return fabButton;
        }

        public static FloatingActionButton AddButton(this FloatingActionMenu floatingActionMenu, Android.Content.Context context, int drawableId, string labelText, Action action = null)
        {
            return floatingActionMenu.AddButton(context, DrawableUtils.GetDrawable(drawableId, ColorUtils.BLACK_54), labelText, action);
        }

        /// <summary>
        /// Setting Animated to false and installing an AnimatorSet with no animators leaves the
        /// rotation to the start event. That event rotates the icon back to 0 when it is turned, or
        /// to the given rotation when it is at 0, so each toggle flips between the two angles.
        /// </summary>
        public static void SetIconRotateAnimation(this FloatingActionMenu fabMenu, int rotation)
        {
            ImageView imageIcon = fabMenu.MenuIconView;

            fabMenu.Animated = false;
            var fabIconAnimationSet = new Android.Animation.AnimatorSet();

            fabIconAnimationSet.AnimationStart += (s, e) =>
            {
                if (imageIcon.Rotation != 0)
                    AnimationUtils.Rotate(imageIcon, 0);
                else
                    AnimationUtils.Rotate(imageIcon, rotation);
            };

            fabMenu.IconToggleAnimatorSet = fabIconAnimationSet;
        }

        /// <summary>
        /// Definir o espaçamento entre o layout e o componente fab
        /// </summary>
        public static void SetSpaceBottom(this FloatingActionMenu fabMenu, LinearLayout layout)
        {
            // The main button is the first non-mini child; without one, no spacer is added.
            var fab = fabMenu.GetFloatingActionButton();
            if (fab == null)
                return;

            // Caso já exista o espaçamento, não criar mais
            if (layout.GetLastChild()?.Id == SpaceBottomFabId)
                return;

            // The handler is declared before it is assigned so it can unsubscribe itself. It runs
            // on the first layout change, when fab.Height has been measured, adds the spacer with
            // that height and then detaches.
            EventHandler<View.LayoutChangeEventArgs> onLayoutChange = null;
            onLayoutChange = (s, e) =>
            {
                var space = new LinearLayout(layout.Context)
                {
                    Id = SpaceBottomFabId,
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, fab.Height)
                };
                layout.AddView(space);
                fab.LayoutChange -= onLayoutChange;
            };
            fab.LayoutChange += onLayoutChange;
        }

        /// <summary>
        /// Definir o espaçamento entre o layout e o componente fab
        /// </summary>
        public static void SetSpaceBottom(this Google.Android.Material.FloatingActionButton.FloatingActionButton fab, LinearLayout layout)
        {
            // Unlike the menu overload, this spacer gets no id and there is no duplicate check, so
            // each call adds another spacer.
            EventHandler<View.LayoutChangeEventArgs> onLayoutChange = null;
            onLayoutChange = (s, e) =>
            {
                var space = new LinearLayout(layout.Context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, fab.Height)
                };
                layout.AddView(space);
                fab.LayoutChange -= onLayoutChange;
            };
            fab.LayoutChange += onLayoutChange;
        }

        public static void SetContentDescription(this FloatingActionMenu fabMenu, int resId)
        {
            fabMenu.SetContentDescription(AndroidString.Get(resId));
        }

        /// <summary>
        /// Assumes the menu's first child is its main FloatingActionButton; any other child makes
        /// the cast yield null and the assignment throw NullReferenceException.
        /// </summary>
        public static void SetContentDescription(this FloatingActionMenu fabMenu, string contentDescription)
        {
            (fabMenu.GetChildAt(0) as FloatingActionButton).ContentDescription = contentDescription;
        }

        /// <summary>
        /// Skips mini buttons, such as those created by AddButton, so only the full-size main
        /// button is returned; null when there is none.
        /// </summary>
        public static FloatingActionButton GetFloatingActionButton(this FloatingActionMenu fabMenu)
        {
            for (int i = 0; i < fabMenu.ChildCount; i++)
            {
                if (fabMenu.GetChildAt(i) is FloatingActionButton floatingActionButton && floatingActionButton.ButtonSize != FloatingActionButton.SizeMini)
                    return fabMenu.GetChildAt(i) as FloatingActionButton;
            }

            return null;
        }

        public static void SetGarmeroDefaultConfig(this FloatingActionMenu fabMenu, LinearLayout linearLayout)
        {
            fabMenu.SetClosedOnTouchOutside(true);
            fabMenu.SetSpaceBottom(linearLayout);
        }
    }
}
