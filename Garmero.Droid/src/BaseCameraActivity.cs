/*
 * Base activity for camera screens. On create it finds the camera texture view and a frame layout
 * that hosts overlay views, then makes the texture visible. Subclasses supply the capture file
 * path. The IGarmeroCamera callbacks do nothing unless a subclass overrides them. Overlay views
 * replace one another, because each one set here clears the host first.
 */
using Android.App;
using Android.Graphics;
using Android.Widget;
using System;
using Android.Hardware.Camera2;
using Android.Util;
using Android.Views;
using Android.OS;
using Android.Media;
using Android.Provider;
using Java.Util.Concurrent;
using Math = Java.Lang.Math;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Garmero.Camera.Theme", LaunchMode = LaunchMode.SingleTask)]
    public abstract class BaseCameraActivity : BaseCompatActivity, IGarmeroCamera
    {
        #region Protected Properties
        protected override int LayoutResource => Resource.Layout.BaseCameraActivity;

        protected GarmeroCameraTextureView textureView;

        protected FrameLayout customView;

        /// <summary>
        /// A delegate rather than a string, so the path is worked out each time it is invoked.
        /// </summary>
        protected abstract Func<string> FilePath { get; }
        #endregion

        #region Methods
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            textureView = FindViewById<GarmeroCameraTextureView>(Resource.Id.textureView);
            customView = FindViewById<FrameLayout>(Resource.Id.customView);

            textureView.SetVisible(true);
        }

        public View SetCustomView(int resId)
        {
            // With no parent, any layout_ attributes on the inflated root are not applied. AddView
            // then gives the view default layout params.
            View view = LayoutInflater.Inflate(resId, null);
            SetCustomView(view);
            return view;
        }

        public void SetCustomView(View view)
        {
            // Clearing first means the host holds only the newest view.
            ClearCustomViews();
            customView.AddView(view);
        }

        public void ClearCustomViews()
        {
            customView.RemoveAllViews();
        }

        /// <summary>
        /// Default no-op handlers for IGarmeroCamera. Subclasses override what they need.
        /// </summary>
        public virtual void OnCameraOpen(BaseGarmeroCamera garmeroCamera)
        {
        }

        public virtual void OnCameraClose()
        {
        }

        public virtual void OnFileConfirmed(JavaFile javaFile)
        {
        }
        #endregion
    }
}
