/*
 * Builds a bill row view: it fills description, status, value, date and icon from one BillModel,
 * opens the bill detail on tap, and opens a filtered action menu from its three-dots button. The
 * owner learns of an open menu through onPopupOpen and can close it with HidePopup, and marks the
 * row's position with SetLastItem or SetMiddleItem.
 */
using Android.App;
using Android.Content;
using AndroidX.DrawerLayout.Widget;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System;

namespace Garmero.Droid
{
    public class BillItem : FrameLayout
	{
		private View divisorLine;
		private Popup<BillPopupObject> popup;

		/// <summary>
		/// The context must be an Activity whose layout holds a DrawerLayout with id root_layout,
		/// because it is cast and used as the popup's root.
		/// </summary>
		public BillItem(Context context, BillModel billModel, IOnItemClickListener<BillPopupObject> onItemClickListener, Action<BillItem> onPopupOpen) : base(context)
		{
			Inflate(context, Resource.Layout.bill_item, this);
			Background = DrawableUtils.GetDrawable(Resource.Drawable.button_rounded_white);

			var rootLayout = ((Activity)context).FindViewById<DrawerLayout>(Resource.Id.root_layout);
			var txtDescription = FindViewById<TextView>(Resource.Id.txt_description);
			var txtStatus = FindViewById<TextView>(Resource.Id.txt_status);
			var txtValue = FindViewById<TextView>(Resource.Id.txt_value);
			var txtDate = FindViewById<TextView>(Resource.Id.txt_date);
			var imgIcon = FindViewById<ImageView>(Resource.Id.img_bill_type);
			var threeDots = FindViewById<ThreeDots>(Resource.Id.three_dots);
			var drawableIcon = DrawableUtils.GetDrawableFromDataWithColor($"bill_{billModel.Status}");
			divisorLine = FindViewById<View>(Resource.Id.divisor_line);
			txtStatus.Text = BillHelper.TranslateStatus(billModel.StatusEnum);
			threeDots.SetVisible(true);

			imgIcon.SetImageDrawable(drawableIcon);
			txtDescription.Text = string.IsNullOrEmpty(billModel.Description) ? AndroidString.Get(Resource.String.bill_popup_description_null_label) : billModel.Description;
			txtDate.Text = Garmero.Core.DateFormat.GetDateStringFormatted(billModel.ScheduleDate, "dd/MMM").ToUpper();
			txtValue.Text = ValueFormat.FormatWithCurrencySymbol(billModel.Value, false);

			Click += (sender, e) =>
			{
				// Clickable is turned off before starting the detail screen so repeated taps do
				// not open it twice, then restored after 2000.
				Clickable = false;

				ActivityUtils.StartActivityForResult(typeof(BillDetailActivity), BundleUtils.CreateModel(billModel));
				ViewUtils.EnableClickableAfter(this, 2000);
			};

			// A new Popup and adapter are built on each tap; onPopupOpen is queued through
			// RunOnUiThread after Show.
			var onClickListener = new CustomOnClickListener((Action)delegate
			{
				var activity = (Activity)context;
				popup = new Popup<BillPopupObject>(activity, threeDots, rootLayout);
				popup.SetAdapter(BuildPopupAdapter(billModel));
				popup.SetOnItemClickListener(onItemClickListener);
				popup.Show();

				activity.RunOnUiThread(() =>
				{
					onPopupOpen(this);
				});
			});
			threeDots.SetOnClickListener(onClickListener);
		}

		public BillPopupAdapter BuildPopupAdapter(BillModel billModel)
		{
			var options = BillHelper.BuildOptions(billModel);
			var optionsToShow = new System.Collections.Generic.List<BillPopupObject>();

			// DELETE is dropped unless CanBeCancelled is true, and both receipt actions are
			// dropped when TransactionReceiptUrl is null; each kept option gets a back-reference
			// to this row.
			foreach (var option in options)
			{
				var billStatus = EnumUtils.GetEnum<StatusEnum>(billModel.Status);
				var option1 = EnumUtils.GetEnum<BillActionsEnum>(option.ItemName);

				if (option1 == BillActionsEnum.DELETE && !(bool)billModel.CanBeCancelled)
					continue;

				if ((option1 == BillActionsEnum.SHARE_RECEIPT || option1 == BillActionsEnum.VIEW_RECEIPT) && billModel.TransactionReceiptUrl == null)
					continue;

				option.BillItem = this;
				optionsToShow.Add(option);
			}

			return new BillPopupAdapter(optionsToShow);
		}

		public void SetLastItem()
		{
			divisorLine.SetInvisible(true);
		}

		public void SetMiddleItem()
		{
			divisorLine.SetVisible(true);
		}

		/// <summary>
		/// Returns true only when a shown menu was dismissed; before the first menu opens popup is
		/// null, and the caught exception yields false.
		/// </summary>
		public bool HidePopup()
		{
			try
			{
				if (popup.IsShown)
				{
					popup.Dismiss();
					return true;
				}

				return false;
			}
			catch
			{
				return false;
			}
		}
	}
}
