/*
 * A container that shows one of three things at a time: a loading indicator, the caller's content,
 * or a network-problem panel. The constructor inflates its own layout. AddView catches that
 * layout's root panel to find the three views and wire the retry callback, and sends later
 * children into the content frame. StartLoading and FinishLoading switch visibility and
 * LoadCompleted. The GetRequestResponse methods read a request result and choose the state: a
 * failure before the load completes shows the problem panel, and a connectivity failure after it
 * only shows a toast.
 */
using System;
using System.Net;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid {
    public class GarmeroLoadingLayout : FrameLayout {
        private GarmeroLoadingImage loadingImage;
        public bool LoadCompleted;
        private FrameLayout contentView;
        public Action OnTryAgainAction { get; set; }
        private GarmeroNetworkProblem garmeroNetworkProblem;
        public bool HasNetworkProblem;

        public GarmeroLoadingLayout(Context context) : this(context, null) { }

        public GarmeroLoadingLayout(Context context, IAttributeSet attrs) : base(context, attrs) {
            Inflate(context, Resource.Layout.actitivity_garmero_loading_layout, this);
        }

        /// <summary>
        /// Inflate in the constructor passes the panel through here first; contentView is null
        /// until then, so the panel itself goes to the base class.
        /// </summary>
        public override void AddView(Android.Views.View child, ViewGroup.LayoutParams @params) {
            if (child.Id == Resource.Id.panel) {
                contentView = child.FindViewById<FrameLayout>(Resource.Id.loading_content);
                loadingImage = child.FindViewById<GarmeroLoadingImage>(Resource.Id.loading_image);
                garmeroNetworkProblem = child.FindViewById<GarmeroNetworkProblem>(Resource.Id.network_problem);

                // Retry does nothing while offline; otherwise the layout returns to the loading
                // state before the caller's retry action runs.
                garmeroNetworkProblem.OnTryAgainClick = () => {
                    if (!ConnectionUtils.IsNetworkAvailable()) {
                        return;
                    }

                    StartLoading();
                    OnTryAgainAction?.Invoke();
                };
            }

            // Once contentView is known, every other child is placed inside it, so children
            // declared for this layout become the loaded content.
            if (contentView != null && child != contentView && child.Id != Resource.Id.panel) {
                contentView.AddView(child, @params);
            } else {
                base.AddView(child, @params);
            }
        }

        public void FinishLoading() {
            loadingImage.StopAnim();
            loadingImage.SetVisible(false);
            // HasNetworkProblem, set by the response methods, decides whether the content or the
            // problem panel is shown.
            contentView.SetVisible(!HasNetworkProblem);
            garmeroNetworkProblem.SetVisible(HasNetworkProblem);
            LoadCompleted = true;
        }

        public void FinishIfLoadingNotCompleted() {
            if (LoadCompleted) {
                return;
            }

            FinishLoading();
        }

        public void StartIfLoadingCompleted() {
            if (!LoadCompleted) {
                return;
            }

            StartLoading();
        }

        public void StartLoading() {
            garmeroNetworkProblem.SetVisible(false);
            loadingImage.StartAnim();
            loadingImage.SetVisible();
            contentView.SetVisible(false);
            LoadCompleted = false;
        }

        public void NetworkProblem() {
            // Ignored once loading has completed, so a later failure keeps the existing content on
            // screen.
            if (LoadCompleted) {
                return;
            }

            loadingImage.StopAnim();
            loadingImage.SetVisible(false);
            contentView.SetVisible(false);
            garmeroNetworkProblem.SetVisible();
        }

        public bool GetRequestResponse(ApiGenericRequest apiGenericRequest) {
            HasNetworkProblem = false;

            if (!apiGenericRequest.ResponseRequest) {
                // Counts as a network problem only when offline or on HTTP 408; any failure before
                // completion still shows the problem panel through NetworkProblem.
                HasNetworkProblem = !ConnectionUtils.IsNetworkAvailable() || apiGenericRequest.ResponseStatusCode == HttpStatusCode.RequestTimeout;

                if (!LoadCompleted) {
                    NetworkProblem();
                } else if (HasNetworkProblem) {
                    CustomToast.Create(Resource.String.NetworkUnavailable);
                }
            } else {
                // A success ends the loading state only if it is still pending.
                FinishIfLoadingNotCompleted();
            }

            return apiGenericRequest.ResponseRequest;
        }

        public bool GetRequestResponse<T>(ApiGenericRequest apiGenericRequest, out T response) {
            // The typed response is read only after the request succeeded; otherwise it is set to
            // default and false is returned.
            if (GetRequestResponse(apiGenericRequest) && apiGenericRequest.GetResponse(out response)) {
                return true;
            }

            response = default;
            return false;
        }

        public bool GetRequestResponseWithoutFinishLoading<T>(ApiGenericRequest apiGenericRequest, out T response) {
            if (GetRequestResponseWithoutFinishLoading(apiGenericRequest) && apiGenericRequest.GetResponse(out response)) {
                return true;
            }

            response = default;
            return false;
        }

        /// <summary>
        /// Same handling as GetRequestResponse, except that success leaves the loading state as it
        /// is, so the caller must call FinishLoading itself.
        /// </summary>
        public bool GetRequestResponseWithoutFinishLoading(ApiGenericRequest apiGenericRequest) {
            HasNetworkProblem = false;

            if (!apiGenericRequest.ResponseRequest) {
                HasNetworkProblem = !ConnectionUtils.IsNetworkAvailable() || apiGenericRequest.ResponseStatusCode == HttpStatusCode.RequestTimeout;

                if (!LoadCompleted) {
                    NetworkProblem();
                } else if (HasNetworkProblem) {
                    CustomToast.Create(Resource.String.NetworkUnavailable);
                }
            }

            return apiGenericRequest.ResponseRequest;
        }


        public void SetContentInvisible() {
            // Affects only the content frame; the loading indicator and LoadCompleted are left
            // untouched.
            contentView.SetInvisible();
        }
    }
}
