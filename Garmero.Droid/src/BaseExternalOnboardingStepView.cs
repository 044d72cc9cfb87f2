/*
 * Base class for one onboarding step screen. It wraps an inflated layout in a full-screen
 * FrameLayout and exposes hooks that subclasses override: OnInitialize, FillFields,
 * IsAbleToProceed, Proceed and OnBackPressed. SelectStep fades the view in, takes a cloned working
 * copy of the shared onboarding data, refills the fields and reports whether the next button
 * should show. Edits stay in Data until SaveData hands that object back to
 * SharedExternalOnboarding. SetNextButtonVisibleEvent is invoked without a null check, so the host
 * must assign it before SelectStep or OnDataChanged runs.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Garmero.Droid.Views.LayoutParams;
using Android.Graphics.Drawables;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using System.Threading.Tasks;
using Garmero.Core;
using System.Collections.Generic;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class BaseExternalOnboardingStepView
    {
        /// <summary>
        /// Layout resource id, inflated once in Initialize.
        /// </summary>
        private readonly Int32 mLayoutResource;
        /// <summary>
        /// Holds the most recent dialog from ShowInteractionBlockDialog, or null if none has been
        /// shown yet.
        /// </summary>
        private Dialog mInteractionBlockDialog;

        public Action<Boolean> SetNextButtonVisibleEvent { get; set; }
        public Action<Boolean> SetNextButtonLoadingEvent { get; set; }
        public Action OnProceedRequested { get; set; }
        public Action OnBackRequested { get; set; }

        protected View ContentView;
        public FrameLayout View;
        /// <summary>
        /// Working copy of the shared data. It is replaced by a fresh clone on every SelectStep.
        /// </summary>
        public ExternalOnboardingDataModel Data;
        protected readonly ExternalOnboardingHostActivity Activity;

        public BaseExternalOnboardingStepView( ExternalOnboardingHostActivity activity, Int32 layoutResource )
        {
            Activity = activity;
            mLayoutResource = layoutResource;

            // Runs from the base constructor, so a subclass's OnInitialize override executes
            // before the subclass constructor body has assigned its own fields.
            Initialize();
        }

        private void Initialize()
        {
            View = new FrameLayout( Activity );
            View.LayoutParameters = new FrameLayout.LayoutParams( ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent );

            // The layout is inflated with no parent, so its root layout params are lost; the next
            // line sets them explicitly.
            ContentView = LayoutInflater.FromContext( Activity ).Inflate( mLayoutResource, viewGroup: null );
            ContentView.LayoutParameters = new FrameLayout.LayoutParams( ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent );
            // An empty click handler makes the content clickable, so touches on blank areas are
            // consumed by this view.
            ContentView.Click += delegate { };

            View.AddView( ContentView );

            this.OnInitialize( View );
        }

        public void SetContentViewMarginBottomInPx( Int32 px )
        {
            // Pixels are converted to dp and truncated to an integer, because the helper takes dp.
            ViewMarginUtils.SetMarginBottomInDp( ContentView, ( Int32 ) PixelConvert.PxToDp(px));
        }

        public void SelectStep()
        {
            View.Enabled = true;
            ViewAnimator.Create( View ).AnimateAlpha( from: 0.0f, to: 1.0f );
            // Cloning keeps edits off the shared data until SaveData runs. Moving back to this
            // step discards unsaved edits.
            Data = ReflectionUtils.Clone(SharedExternalOnboarding.Data);
            FillFields();
            SetNextButtonVisibleEvent.Invoke( IsAbleToProceed() );
        }

        public void SaveData()
        {
            // Stores this object reference rather than a copy, so later edits to Data also reach
            // the shared data until the next SelectStep clones again.
            SharedExternalOnboarding.Data = Data;
        }

        public T FindViewById<T>( Int32 resId )
        {
            // Searches the wrapper View, which includes ContentView and anything a subclass adds.
            return ObjectUtils.Cast<T>( View.FindViewById( resId ) );
        }

        public void OnDataChanged()
        {
            SetNextButtonVisibleEvent.Invoke( IsAbleToProceed() );
        }

        public void SetNextButtonLoading( Boolean loading )
        {
            SetNextButtonLoadingEvent?.Invoke( loading );
        }

        public async Task<Boolean> SaveCommercialInfo()
        {
            // The loading indicator stays on for the whole request and is turned off before the
            // response is inspected.
            SetNextButtonLoading( true );

            ApiGenericRequest commercialinfo = await ApiExternalOnboardingActions.SaveCommercialInfo( Data.BuildCommercialInfo() );

            SetNextButtonLoading( false );

            // On a parsed response, the flag that decides whether business-activity steps appear
            // is updated. Otherwise the failure is shown in a snackbar.
            if ( commercialinfo.GetResponse<CommercialInfoDTO>( out CommercialInfoDTO commercialInfoDTO ) )
            {
                Data.ShouldRequestBusinessActivity = commercialInfoDTO.IsBusinessActivityRequired;
            }
            else
                GarmeroSnackbar.Show( Activity, commercialinfo );

            return commercialinfo.ResponseRequest;
        }

        public void ShowInteractionBlockDialog()
        {
            // Each call creates a new dialog and overwrites the field, so only the latest one can
            // be dismissed.
            mInteractionBlockDialog = new Dialog( Activity, Resource.Style.Loading );
            mInteractionBlockDialog.Window.SetLayout( ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent );
            mInteractionBlockDialog.Window.SetBackgroundDrawable( new ColorDrawable( Android.Graphics.Color.Transparent ) );
            // With both cancel options off, the user cannot close it. Only
            // DismissInteractionBlockDialog can.
            mInteractionBlockDialog.SetCanceledOnTouchOutside( false );
            mInteractionBlockDialog.SetCancelable( false );
            mInteractionBlockDialog.Show();
        }

        public void DismissInteractionBlockDialog()
        {
            if ( mInteractionBlockDialog != null )
                DialogUtils.TryDismiss( mInteractionBlockDialog );
        }

        protected async Task<Boolean> GetPendingCustomerDocuments()
        {
            // A list already on Data skips the request. An empty list counts as already loaded.
            if ( Data.PendingDocuments.IsNotNull() )
                return await Task.FromResult( true );

            List<DocumentModel> pendingDocuments = await ApiExternalOnboardingActions.GetPendingCustomerDocuments();

            // Only a null result counts as failure. An empty list is stored and returns true.
            if ( pendingDocuments.IsNull() )
            {
                GarmeroSnackbar.Build( Activity )
                    .WithText( Resource.String.general_common_failure_to_connect )
                    .Show();

                return await Task.FromResult( false );
            }

            Data.PendingDocuments = pendingDocuments;
            return await Task.FromResult( true );
        }

        protected async Task<Boolean> RequestCameraPermission()
        {
            SafeTaskCompletionSource<Boolean> taskCompletionSource = new SafeTaskCompletionSource<Boolean>();

            // The granted callback returns true whether or not the permission was already held.
            // The denied callback returns false.
            PermissionActivity.Create( ActionPermission.UPLOAD_YOUR_DOCUMENT, AppPermission.CAMERA,
                (alreadyHavePermission) => taskCompletionSource.SetResult( true ),
                ( ) => taskCompletionSource.SetResult( false ) );

            return await taskCompletionSource.Task;
        }

        public virtual async Task<Boolean> Proceed()
        {
            return await Task.FromResult( true );
        }

        public virtual Boolean OnBackPressed()
        {
            return true;
        }

        protected virtual void OnInitialize( View view ) { }

        public virtual void NotAbleToProceedWarning() {}
        public virtual Boolean IsAbleToProceed() { return true; }
        public virtual void FillFields() { }

        public virtual void OnMoveToBackground() { }
    }
}
