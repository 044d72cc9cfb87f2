/*
 * Manages a five-slot image grid for a payment campaign, in which the first slot holds the main
 * image. Each slot view reports taps, long taps and retry taps to the grid. A long tap starts a
 * selection, and while anything is selected, taps toggle selection instead of opening or retrying.
 * After loads, deletions and main-image changes, OrganizeView packs images toward the front and
 * marks the first empty slot as the next one to fill. Images move between slots by swapping slot
 * state, not by moving the views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;

namespace Garmero.Droid.Views.PaymentCampaign.Views
{
	public class PaymentCampaignImagesGridView : FrameLayout
	{
		/// <summary>
		/// All five slot views in display order. Index 0 is the main slot.
		/// </summary>
		private readonly List<PaymentCampaignImagesGridItemView> mImageViews;
		/// <summary>
		/// Selected views in the order they were picked. SetSelectedAsMain uses the first one.
		/// </summary>
		private readonly List<PaymentCampaignImagesGridItemView> mSelectedViews;

		private PaymentCampaignDTO mPaymentCampaign;
		private Action<string> mOnError;

		private Action<int> mOnSelection;
		private Action mOnUpdateNecessary;

		/// <summary>
		/// While false, every tap and retry handler returns at once.
		/// </summary>
		private bool mEnabled = true;

		public PaymentCampaignImagesGridView(Context context, IAttributeSet attrs) :
			base(context, attrs)
		{
			Inflate(context, Resource.Layout.Payment_Campaign_Request_Images_Grid_View, this);

			var gridLayout = FindViewById<LinearLayout>(Resource.Id.LayoutImagesGridContent);
			// The nested Post calls wait until the grid and then the first slot are laid out, so
			// the grid height can be set to the first slot's measured width.
			gridLayout.Post(() =>
			{
				var mainImageLayout = FindViewById<PaymentCampaignImagesGridItemView>(Resource.Id.ImageGridItemView1);
				mainImageLayout.Post(() =>
				{
					gridLayout.SetHeightInPx(mainImageLayout.Width);
				});
			});

			var imageView1 = FindViewById<PaymentCampaignImagesGridItemView>(Resource.Id.ImageGridItemView1);

			imageView1.SetAsMain();
			mImageViews = new List<PaymentCampaignImagesGridItemView>
			{
				imageView1,
				FindViewById<PaymentCampaignImagesGridItemView>(Resource.Id.LayoutImagesGridContentItemView2),
				FindViewById<PaymentCampaignImagesGridItemView>(Resource.Id.LayoutImagesGridContentItemView3),
				FindViewById<PaymentCampaignImagesGridItemView>(Resource.Id.LayoutImagesGridContentItemView4),
				FindViewById<PaymentCampaignImagesGridItemView>(Resource.Id.LayoutImagesGridContentItemView5)
			};

			mImageViews.ForEach(x =>
			{
				// Slots request reorganizing through this callback, so packing and next-slot
				// marking cover the whole grid.
				x.OnOrganizeView = async () => await OrganizeView();
				x.LongClick += OnImageLongClick;
				x.Click += OnImageCLick;
				x.OnRetryButtonClicked += OnRetryButtonClick;
				x.OnRetryButtonLongClicked += OnRetryButtonLongClick;
			});

			mSelectedViews = new List<PaymentCampaignImagesGridItemView>();
			ActionUtils.Run(async () => { await OrganizeView(); });
		}

		private void OnImageCLick(object sender, EventArgs e)
		{
			if (!mEnabled)
			{
				return;
			}

			var view = sender.Cast<PaymentCampaignImagesGridItemView>();
			// While a selection exists, a tap toggles selection. With nothing selected, it opens
			// the image, and a tap on an empty slot does nothing.
			if (mSelectedViews.Any())
			{
				OnViewSelected(view);
				return;
			}

			if (view.HasImage())
			{
				view.OpenImage();
			}
		}

		private void OnImageLongClick(object sender, LongClickEventArgs e)
		{
			if (!mEnabled)
			{
				return;
			}

			var view = sender.Cast<PaymentCampaignImagesGridItemView>();
			OnViewSelected(view);
		}

		private void OnViewSelected(PaymentCampaignImagesGridItemView selectedView)
		{
			if (!mEnabled)
			{
				return;
			}

			// An empty slot cannot be selected, but the callback still fires with the unchanged
			// count.
			if (mSelectedViews.Contains(selectedView))
			{
				mSelectedViews.Remove(selectedView);
				selectedView.Deselected();
			}
			else
			{
				if (selectedView.HasImage())
				{
					mSelectedViews.Add(selectedView);
					selectedView.SetSelected();
				}
			}

			// The callback is invoked without a null check, so SetOnSelection must be called
			// before any selection or ClearSelected.
			mOnSelection.Invoke(mSelectedViews.Count);
		}

		private void OnRetryButtonClick(PaymentCampaignImagesGridItemView imageView)
		{
			if (!mEnabled)
			{
				return;
			}

			if (mSelectedViews.Any())
			{
				OnViewSelected(imageView);
				return;
			}

			// A FAILED slot retries its upload. Any other status retries the download.
			if (imageView.Status == StatusEnum.FAILED)
			{
				imageView.UploadImage();
			}
			else
			{
				imageView.StartDownload();
			}
		}

		private void OnRetryButtonLongClick(PaymentCampaignImagesGridItemView imageView)
		{
			if (!mEnabled)
			{
				return;
			}

			OnViewSelected(imageView);
		}

		public bool IsMainImageSelected()
		{
			return mSelectedViews.Any(x => x.IsMain());
		}

		public void SetOnSelection(Action<int> selection)
		{
			mOnSelection = selection;
		}

		public void SetOnNecessaryUpdate(Action action)
		{
			mOnUpdateNecessary = action;
			mImageViews.ForEach(x => x.OnUpdateNecessary = action);
		}

		public void SetOnErrorCallback(Action<string> onError)
		{
			mOnError = onError;
			mImageViews.ForEach(x => x.OnError = mOnError);
		}

		public void SetCampaign(PaymentCampaignDTO paymentCampaign)
		{
			// Runs on the main thread. The slots are cleared first so that images from a previous
			// campaign do not remain, and each slot gets the new campaign id before files are
			// placed.
			GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
			{
				await Reset();
				mPaymentCampaign = paymentCampaign;
				mImageViews.ForEach(x => x.SetCampaignId(paymentCampaign.Id));
				await SetImages();
			});
		}

		private async Task Reset()
		{
			mImageViews.ForEach(x => x.Reset());
			await OrganizeView();
		}

		private async Task SetImages()
		{
			if (mPaymentCampaign.Files == null ||
			    !mPaymentCampaign.Files.Any())
			{
				return;
			}

			foreach (var paymentFile in mPaymentCampaign.Files)
			{
				// Files flagged Main go to slot 0. Each other file takes the first empty non-main
				// slot, so only four secondary files can be placed.
				if (paymentFile.Main)
				{
					await AddOnMain(paymentFile);
				}
				else
				{
					await AddSecondaryFile(paymentFile);
				}
			}

			await OrganizeView();
		}

		private async Task AddSecondaryFile(PaymentCampaignFileDTO file)
		{
			// This is null once all four non-main slots hold images, and the file is then skipped.
			var view = mImageViews.Where(x => !x.IsMain()).FirstOrDefault(x => !x.HasImage());

			if (view.IsNotNull())
			{
				await view.SetFile(file, mPaymentCampaign.Id);
			}
		}

		private async Task AddOnMain(PaymentCampaignFileDTO fileModel)
		{
			await GetMainView().SetFile(fileModel, mPaymentCampaign.Id);
		}

		public async void SetSelectedAsMain()
		{
			var progressDialog = GarmeroProgressDialog.Create(Context);
			var newMainView = mSelectedViews.FirstOrDefault();
			await SetAsMain(newMainView);
			progressDialog.Dismiss();
		}

		private async Task SetAsMain(PaymentCampaignImagesGridItemView newMainView)
		{
			// With a campaign loaded, the server is told about the new main file first. If that
			// fails, the error goes to mOnError and nothing is swapped or deselected. Without a
			// campaign, only the local swap happens.
			if (mPaymentCampaign.IsNotNull())
			{
				var response = await ApiCampaignActions.UpdateMainFile(
					mPaymentCampaign,
					newMainView.CampaignFileModel.Id);

				if (!response.ResponseRequest)
				{
					mOnError?.Invoke(response.ErrorMessage);
					return;
				}

				ClearSelected();
			}
			else
			{
				ClearSelected();
			}

			// Swapping with slot 0 moves the chosen image into the main slot and the old main
			// image into the chosen slot.
			await SwitchImage(newMainView, GetMainView());
			mOnUpdateNecessary?.Invoke();
		}

		private async Task OrganizeView()
		{
			// Each empty slot takes the state of the first later slot that holds an image.
			// Example: images in slots 0, 2 and 4 become 0, 1 and 2. Slot 1 swaps with 2
			// (searching GetRange(2, 3), slots 2 to 4), then slot 2 swaps with 4, and slot 3 finds
			// no image.
			if (mImageViews.Any(x => x.HasImage()))
			{
				foreach (var view in mImageViews)
				{
					if (view.HasImage())
					{
						continue;
					}

					if (mImageViews.Last() == view)
					{
						break;
					}

					var viewToSwitch =
						mImageViews.GetRange(mImageViews.IndexOf(view) + 1, mImageViews.Count - 1 - mImageViews.IndexOf(view))
							.FirstOrDefault(x => x.HasImage());

					if (viewToSwitch.IsNotNull())
					{
						await SwitchImage(view, viewToSwitch);
					}
				}
			}

			SetNextImage();
		}

		private void SetNextImage()
		{
			// Slots before the first empty one are left as they are. The first empty slot becomes
			// the enabled next slot, and every later slot is disabled; after packing, those later
			// slots are all empty.
			var allowNext = false;
			foreach (var view in mImageViews)
			{
				if (!view.HasImage() && !allowNext)
				{
					view.SetAsNext();
					view.IsEnabled = true;
					allowNext = true;
				}
				else if (allowNext)
				{
					view.SetDisable();
				}
			}
		}

		private PaymentCampaignImagesGridItemView GetMainView()
		{
			return mImageViews.First();
		}

		private async Task SwitchImage(PaymentCampaignImagesGridItemView view1, PaymentCampaignImagesGridItemView view2)
		{
			// Swaps status, path and both file models between the two slots, then each slot
			// redraws its image and its status display.
			var tempStatus = view1.Status;
			var tempCurrentPath = view1.CurrentPath;
			var tempCampaignFileModel = view1.CampaignFileModel;
			var tempGarmeroFileModel = view1.GarmeroFileModel;

			view1.Status = view2.Status;
			view1.CurrentPath = view2.CurrentPath;
			view1.CampaignFileModel = view2.CampaignFileModel;
			view1.GarmeroFileModel = view2.GarmeroFileModel;
			await view1.SetImage();
			view1.UpdateByStatus();

			view2.Status = tempStatus;
			view2.CurrentPath = tempCurrentPath;
			view2.CampaignFileModel = tempCampaignFileModel;
			view2.GarmeroFileModel = tempGarmeroFileModel;
			await view2.SetImage();
			view2.UpdateByStatus();
		}

		public async void DeletedSelected()
		{
			var progressDialog = GarmeroProgressDialog.Create(Context);
			// Checked before removal, because removal and ClearSelected change the selection.
			var mainDeleted = mSelectedViews.Any(x => x.IsMain());

			foreach (var imageView in mSelectedViews)
			{
				await imageView.RemoveImage();
			}

			ClearSelected();
			// Packing moves the next remaining image into slot 0. If the main image was deleted,
			// that image is then sent to the server as the new main file.
			await OrganizeView();

			if (mainDeleted)
			{
				var firstView = mImageViews.FirstOrDefault();
				if (firstView.IsNotNull() && firstView.HasImage())
				{
					await SetAsMain(firstView);
				}
			}

			mOnUpdateNecessary?.Invoke();
			progressDialog.TryDismiss();
		}

		public void ClearSelected()
		{
			mSelectedViews.ForEach(x => x.Deselected());
			mSelectedViews.Clear();
			mOnSelection.Invoke(0);
		}

		public List<string> GetTemporaryListIds()
		{
			var ids = new List<string>();
			mImageViews.ForEach(x =>
			{
				// Slots whose temporary id is null are skipped, so the list may hold fewer than
				// five ids.
				if (x.GetTemporaryFileId().IsNotNull())
				{
					ids.Add(x.GetTemporaryFileId());
				}
			});

			return ids;
		}

		public List<string> GetImagesPaths()
		{
			var paths = new List<string>();
			mImageViews.ForEach(x =>
			{
				if (x.DownloadPath.IsNotNull())
				{
					paths.Add(x.DownloadPath);
				}
			});

			return paths;
		}

		internal bool HasImageSelected()
		{
			return mSelectedViews.Any();
		}

		internal void ChangedEnable(bool enabled)
		{
			// Disabling turns off every slot. Re-enabling runs OrganizeView again, so the next
			// empty slot is enabled once more.
			GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
			{
				mEnabled = enabled;
				if (enabled)
				{
					await OrganizeView();
				}
				else
				{
					mImageViews.ForEach(x => x.IsEnabled = false);
				}
			});
		}
	}
}
