/*
 * Shows a floating onboarding panel with a numbered timeline of four registration steps: account
 * activation, commercial information, bank account and documents. RetrieveData turns a register
 * status model into item models, and each item model normalises its raw status. OnOpen then
 * rebuilds the item views from that list, so RetrieveData has to run first. Items that need
 * attention, or that await activation, can expand with a height animation to reveal an action
 * button. Only one item stays expanded at a time: expanding a new one collapses the previous one.
 * The action button closes the popup and moves the hosting NavigationActivity to the screen for
 * that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Content;
using AndroidX.Interpolator.View.Animation;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils;
using Java.Security;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Garmero.Droid
{
	public class OnboardingTimelineView : BaseDashboardNotification
	{
		/// <summary>
		/// Raw statuses from the server; the lock rules also read the commercial and bank statuses
		/// from it, not just each item's own status.
		/// </summary>
		RegisterStatusModel mRegisterStatusModel;
		ValueAnimator mExpandAnimator;
		ValueAnimator mCollapseAnimator;
		Timer mTimer;
		/// <summary>
		/// Item models built by RetrieveData, in display order; OnOpen reads them, so it must not
		/// run before RetrieveData.
		/// </summary>
		List<OnboardingTimelineViewItemModel> mBuildedNotificationsList;
		/// <summary>
		/// The currently expanded item view, or null. It blocks auto-expansion and is what
		/// CollapseSelectedView shrinks.
		/// </summary>
		View mSelectedNotificationView;
		LinearLayout mNotificationsLayoutContent;
		bool mShouldRequestAccountActivation;

		protected override int LayoutResource => Resource.Layout.commercial_site_active_account_floating_panel;

		public OnboardingTimelineView(
			Activity activity,
			PopupWindow popup
		) : base(activity, popup)
		{
			mNotificationsLayoutContent = FindViewById<LinearLayout>(Resource.Id.commercial_notification_steps_layout);
		}

		public void RetrieveData(RegisterStatusModel registerStatusModel, bool shouldRequestAccountActivation)
		{
			mRegisterStatusModel = registerStatusModel;
			mShouldRequestAccountActivation = shouldRequestAccountActivation;
			mBuildedNotificationsList = BuildNotificationList();
		}

		List<OnboardingTimelineViewItemModel> BuildNotificationList()
		{
			var notificationsList = new List<OnboardingTimelineViewItemModel>();
			// The activation item is pending only when activation is requested. Otherwise
			// AWAITING_APPROVAL is passed, and ParseStatus turns that into CONFIRMED, so the item
			// shows as done.
			var activeAccountStatus = mShouldRequestAccountActivation
				? StatusEnum.AWAITING_ACTIVATION
				: StatusEnum.AWAITING_APPROVAL;

			notificationsList.Add(new OnboardingTimelineViewItemModel(Resource.String.title_active_account, RegisterStepsEnum.NONE, activeAccountStatus, "Ative e libere todos os recursos"));
			notificationsList.Add(new OnboardingTimelineViewItemModel(Resource.String.title_commercial_information, RegisterStepsEnum.COMMERCIAL_INFO, mRegisterStatusModel.CommercialInfoStatusEnum, "Informações que aparecerão nas faturas"));
			notificationsList.Add(new OnboardingTimelineViewItemModel(Resource.String.title_account_bank_data, RegisterStepsEnum.BANK_ACCOUNT, mRegisterStatusModel.BankAccountInfoStatusEnum, "Conta para depositarmos seu dinheiro"));
			notificationsList.Add(new OnboardingTimelineViewItemModel(Resource.String.title_account_document, RegisterStepsEnum.DOCUMENTS, mRegisterStatusModel.DocumentStatusEnum, "Documentos para análise cadastral"));

			return notificationsList;
		}

		void BuildNotificationListLayout()
		{
			// Rebuilt from scratch on every open, so earlier views and the selection are
			// discarded.
			mNotificationsLayoutContent.RemoveAllViews();
			mSelectedNotificationView = null;

			foreach (var timelineViewItemModel in mBuildedNotificationsList)
			{
				var itemView = LayoutInflater.From(mActivity).Inflate(Resource.Layout.commercial_site_active_account_floating_panel_item, null, false);

				var notificationContent = itemView.FindViewById<LinearLayout>(Resource.Id.commercial_notification_content_layout);
				var statusOrDescription = itemView.FindViewById<TextView>(Resource.Id.commercial_notification_status_label_textview);
				var title = itemView.FindViewById<TextView>(Resource.Id.commercial_notification_title_label_textview);
				var statusIcon = itemView.FindViewById<ImageView>(Resource.Id.commercial_notification_status_icon_imageview);
				var checkIcon = itemView.FindViewById<ImageView>(Resource.Id.commercial_notification_status_check_iconview);
				var index = itemView.FindViewById<TextView>(Resource.Id.commercial_notification_tag_index);
				var line = itemView.FindViewById<View>(Resource.Id.commercial_notification_line);
				var additionalButton = itemView.FindViewById<Button>(Resource.Id.commercial_notification_resolve_button);

				itemView.Click += (sender, e) =>
				{
					if (!timelineViewItemModel.CanOpen && timelineViewItemModel.RegisterStep != RegisterStepsEnum.NONE)
					{
						OpenSelectedNotification(timelineViewItemModel);
					}

					// The tap only animates when CanBeExpanded allows it; otherwise it just
					// returns.
					if (!CanBeExpanded(itemView, timelineViewItemModel))
					{
						return;
					}

					// Collapsing runs before expanding so that the old selection is still known.
					// ExpandView then replaces mSelectedNotificationView.
					CollapseSelectedView(itemView);
					ExpandView(itemView);

					// -1 is ViewGroup.LayoutParams.MatchParent, so the connector line keeps
					// filling the item's height as the item grows.
					line.LayoutParameters.Height = -1;
				};

				additionalButton.Click += (sender, e) =>
				{
					OpenSelectedNotification(timelineViewItemModel);
				};

				line.LayoutParameters.Height = -1;

				// Verify if item must be expanded
				if (timelineViewItemModel.Status == StatusEnum.NEED_ATTENTION)
				{
					// Auto-expansion is delayed 500 ms and only happens if the popup is still open
					// and nothing is selected yet. The first item scheduled this way wins, because
					// it sets mSelectedNotificationView.
					ActionUtils.RunAfter(() =>
					{
						if (mSelectedNotificationView == null && IsOpened)
						{
							mSelectedNotificationView = itemView;
							ExpandView(itemView);
						}
					}, 500);

					additionalButton.Text = mActivity.GetString(Resource.String.title_other_demand);
					statusOrDescription.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
				}
				else if (timelineViewItemModel.Status == StatusEnum.AWAITING_ACTIVATION)
				{
					// A step awaiting activation only auto-expands when no step needs attention,
					// which gives attention items priority.
					if (!HasNeedAttentionNotification())
					{
						ActionUtils.RunAfter(() =>
						{
							if (mSelectedNotificationView == null && IsOpened)
							{
								mSelectedNotificationView = itemView;
								ExpandView(itemView);
							}
						}, 500);
					}

					if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.NONE)
					{
						additionalButton.Text = mActivity.GetString(Resource.String.button_active_account);
					}
					else
					{
						additionalButton.Text = mActivity.GetString(Resource.String.title_resolve_pendency);
					}
				}

				title.SetText(timelineViewItemModel.Title);
				// The returned color tints the status icon. The same call also sets the status or
				// description text and may clear CanOpen.
				var statusColor = BuildIconColorAndDescription(timelineViewItemModel, statusOrDescription);
				statusIcon.SetColorFilter(statusColor, PorterDuff.Mode.SrcIn);

				mNotificationsLayoutContent.AddView(itemView);
				// The index is read after AddView, so it is the 1-based position: the third item
				// gets 3.
				var itemIndex = mNotificationsLayoutContent.IndexOfChild(itemView) + 1;

				// Confirmed steps show a check mark instead of their number.
				if (timelineViewItemModel.Status == StatusEnum.CONFIRMED)
				{
					checkIcon.Visibility = ViewStates.Visible;
					index.Visibility = ViewStates.Gone;
				}
				else
				{
					checkIcon.Visibility = ViewStates.Gone;
					index.Visibility = ViewStates.Visible;
					index.Text = itemIndex.ToString();
				}

				// The last item hides its connector line, since nothing follows it. The
				// container's minimum height is set from the item count, with 46 dp added when a
				// view is already selected.
				if (itemIndex == mBuildedNotificationsList.Count)
				{
					if (mSelectedNotificationView == null)
					{
						mNotificationsLayoutContent.SetMinimumHeight(mBuildedNotificationsList.Count * itemView.Height);
					}
					else
					{
						mNotificationsLayoutContent.SetMinimumHeight(mBuildedNotificationsList.Count * itemView.Height + PixelConvert.DpToPx(46));
					}

					line.Visibility = ViewStates.Gone;
				}
				else
				{
					line.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Decides whether a tapped item may expand. It refuses when the item is already expanded,
		/// when its status is not NEED_ATTENTION or AWAITING_ACTIVATION, or while either animator
		/// is running. It also refuses steps locked behind an earlier step that still awaits
		/// activation.
		/// </summary>
		bool CanBeExpanded(View view, OnboardingTimelineViewItemModel timelineViewItemModel)
		{
			if (mSelectedNotificationView == view)
			{
				return false;
			}

			if (timelineViewItemModel.Status != StatusEnum.NEED_ATTENTION && timelineViewItemModel.Status != StatusEnum.AWAITING_ACTIVATION)
			{
				return false;
			}

			if ((mExpandAnimator != null && mExpandAnimator.IsRunning) || (mCollapseAnimator != null && mCollapseAnimator.IsRunning))
			{
				return false;
			}

			// Bank account stays locked while commercial info awaits activation; this mirrors the
			// grey-out rule in BuildIconColorAndDescription.
			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.BANK_ACCOUNT && mRegisterStatusModel.CommercialInfoStatusEnum == StatusEnum.AWAITING_ACTIVATION)
			{
				return false;
			}

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.DOCUMENTS && mRegisterStatusModel.BankAccountInfoStatusEnum == StatusEnum.AWAITING_ACTIVATION && timelineViewItemModel.Status == StatusEnum.AWAITING_ACTIVATION)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the label to the step description for pending-activation items, or to the
		/// translated status otherwise, and returns the icon color. Locked steps get a 54% black
		/// tint and have CanOpen cleared.
		/// </summary>
		Color BuildIconColorAndDescription(OnboardingTimelineViewItemModel timelineViewItemModel, TextView statusOrDescription)
		{
			var status = timelineViewItemModel.Status;
			var description = timelineViewItemModel.Description;

			if (timelineViewItemModel.Status == StatusEnum.AWAITING_ACTIVATION)
			{
				statusOrDescription.Text = description;
			}
			else
			{
				statusOrDescription.Text = Locales.Translate(status);
			}

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.DOCUMENTS && mRegisterStatusModel.BankAccountInfoStatusEnum == StatusEnum.AWAITING_ACTIVATION && timelineViewItemModel.Status == StatusEnum.AWAITING_ACTIVATION)
			{
				timelineViewItemModel.CanOpen = false;
				return ColorUtils.GetColor(ColorString.BLACK_54);
			}

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.BANK_ACCOUNT && mRegisterStatusModel.CommercialInfoStatusEnum == StatusEnum.AWAITING_ACTIVATION)
			{
				timelineViewItemModel.CanOpen = false;
				return ColorUtils.GetColor(ColorString.BLACK_54);
			}

			// Other statuses read their color from data by key. For example, NEED_ATTENTION looks
			// up notifications.NEED_ATTENTION.
			return ColorUtils.GetColorFromData($"notifications.{status.ToString()}");
		}

		void OpenSelectedNotification(OnboardingTimelineViewItemModel timelineViewItemModel)
		{
			// The hard cast means this panel only works when hosted by a NavigationActivity; any
			// other activity throws InvalidCastException.
			var homeActivity = (NavigationActivity)mActivity;

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.ACTIVATION)
			{
				var intent = new Intent(mActivity, typeof(ActivationActivity));
				homeActivity.StartActivityFromHomeForResult(intent, 0);
			}

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.COMMERCIAL_INFO)
			{
				// Commercial info and bank account share the INFORMATIONS tab and differ only by
				// the second argument, 0 or 1. Each click is tracked with that step's current
				// status.
				homeActivity.ChangeFragment(SideBarTabId.INFORMATIONS, 0);
				OnboardingTracker.CommercialInfoClick(mRegisterStatusModel.CommercialInfoStatusEnum);
			}

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.BANK_ACCOUNT)
			{
				homeActivity.ChangeFragment(SideBarTabId.INFORMATIONS, 1);
				OnboardingTracker.BankAccountClick(mRegisterStatusModel.BankAccountInfoStatusEnum);
			}

			if (timelineViewItemModel.RegisterStep == RegisterStepsEnum.DOCUMENTS)
			{
				homeActivity.ChangeFragment(SideBarTabId.DOCUMENT, -1);
				OnboardingTracker.DocumentsClick(mRegisterStatusModel.DocumentStatusEnum);
			}

			// The popup is dismissed after any step, including a step that matched none of the
			// branches above.
			mPopup.Dismiss();
		}

		public override void OnOpen()
		{
			base.OnOpen();
			BuildNotificationListLayout();
		}

		bool HasNeedAttentionNotification()
		{
			return mBuildedNotificationsList.Where(notification => notification.Status == StatusEnum.NEED_ATTENTION).Any();
		}

		/// <summary>
		/// Marks the view as selected and shows its button before measuring it. The heights are
		/// read inside Post, on a later UI pass, after the visibility change.
		/// </summary>
		void ExpandView(View view)
		{
			mSelectedNotificationView = view;
			var additionalButton = view.FindViewById<Button>(Resource.Id.commercial_notification_resolve_button);
			additionalButton.Visibility = ViewStates.Visible;
			var notificationContent = view.FindViewById<LinearLayout>(Resource.Id.commercial_notification_content_layout);

			additionalButton.Post(() =>
			{
				var layoutParams = ((LinearLayout.LayoutParams)additionalButton.LayoutParameters);
				// Target height is the content plus the button and its bottom margin; for example,
				// content 120, button 48 and margin 16 give 184 px.
				Expand(notificationContent, notificationContent.Height + additionalButton.Height + layoutParams.BottomMargin);
			});
		}

		void Expand(View view, int rowSize)
		{
			// A running expansion is cancelled first, so two animators never write the same height
			// at once.
			if (mExpandAnimator != null)
			{
				mExpandAnimator.Cancel();
				mExpandAnimator = null;
			}

			mExpandAnimator = SlideAnimator(view, view.Height, rowSize);
			mExpandAnimator.Start();
		}

		void CollapseSelectedView(View view)
		{
			if (mSelectedNotificationView != null && mSelectedNotificationView != view)
			{
				var openedButton = mSelectedNotificationView.FindViewById<Button>(Resource.Id.commercial_notification_resolve_button);
				var openedNotificationContent = mSelectedNotificationView.FindViewById<LinearLayout>(Resource.Id.commercial_notification_content_layout);
				var layoutParams = ((LinearLayout.LayoutParams)openedButton.LayoutParameters);

				openedNotificationContent.Post(() =>
				{
					// Shrinks the content by the button height plus its bottom margin, the inverse
					// of the amount added in ExpandView.
					Collapse(openedNotificationContent, openedNotificationContent.Height - openedButton.Height - layoutParams.BottomMargin);

					if (mTimer != null)
					{
						mTimer.Stop();
						mTimer = null;
					}

					// Fires once after 200 ms, the same length as the slide animation, so the
					// button is hidden only after the collapse finishes. A newer collapse replaces
					// any pending timer.
					mTimer = new Timer(200) { AutoReset = false };

					mTimer.Elapsed += (sender, e) =>
					{
						// System.Timers raises Elapsed on a pool thread, so the visibility change
						// is posted back to the view's UI thread.
						openedButton.Handler?.Post(() =>
						{
							openedButton.Visibility = ViewStates.Invisible;
						});
					};

					mTimer.Start();
				});
			}
		}

		/// <summary>
		/// Builds a 200 ms eased animator that writes the view's layout height on every frame.
		/// Reassigning LayoutParameters makes the view lay out again with the new height.
		/// </summary>
		ValueAnimator SlideAnimator(View view, int start, int end)
		{
			var animator = ValueAnimator.OfInt(start, end);
			animator.SetDuration(200);
			animator.SetInterpolator(new FastOutSlowInInterpolator());
			animator.Update += (sender, e) =>
			{
				var newHeight = (int)e.Animation.AnimatedValue;
				var layoutParams = view.LayoutParameters;
				layoutParams.Height = newHeight;
				view.LayoutParameters = layoutParams;
			};

			return animator;
		}

		void Collapse(View view, int newHeight)
		{
			if (mCollapseAnimator != null)
			{
				mCollapseAnimator.Cancel();
				mCollapseAnimator = null;
			}

			// Starts from the layout height last written by an animator, not from the measured
			// height.
			var height = view.LayoutParameters.Height;
			mCollapseAnimator = SlideAnimator(view, height, newHeight);
			mCollapseAnimator.Start();
		}
	}

	/// <summary>
	/// Display model for one timeline step. Status holds the normalised value, and CanOpen is later
	/// cleared for locked steps.
	/// </summary>
	public class OnboardingTimelineViewItemModel
	{
		public int Title;
		public StatusEnum Status;
		public string Description;
		public RegisterStepsEnum RegisterStep;
		public bool CanOpen = true;

		public OnboardingTimelineViewItemModel(int title, RegisterStepsEnum registerStep, StatusEnum status, string description)
		{
			Title = title;
			Status = ParseStatus(status);
			Description = description;
			CanOpen = CanBeOpen();
			RegisterStep = registerStep;
		}

		bool CanBeOpen()
		{
			if (Status == StatusEnum.CONFIRMED)
			{
				return false;
			}

			if (Status == StatusEnum.INACTIVE)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Normalises server statuses for the timeline: AWAITING_APPROVAL becomes CONFIRMED,
		/// REJECTED is folded into NEED_ATTENTION, and APPROVED becomes AWAITING_ACTIVATION. Other
		/// values pass through unchanged.
		/// </summary>
		StatusEnum ParseStatus(StatusEnum statusEnum)
		{
			if (statusEnum == StatusEnum.AWAITING_APPROVAL || statusEnum == StatusEnum.AWAITING_APPROVAL)
			{
				return StatusEnum.CONFIRMED;
			}

			if (statusEnum == StatusEnum.NEED_ATTENTION || statusEnum == StatusEnum.REJECTED)
			{
				return StatusEnum.NEED_ATTENTION;
			}

			if (statusEnum == StatusEnum.APPROVED)
			{
				return StatusEnum.AWAITING_ACTIVATION;
			}

			return statusEnum;
		}
	}
}
