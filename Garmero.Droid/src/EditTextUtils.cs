/*
 * Extension helpers for EditText fields: input masks that rewrite the text as the user types,
 * error and hint display through the enclosing TextInputLayout, and validation that focuses the
 * field and shows a toast or snackbar. The error and hint helpers reach the layout as the field's
 * grandparent. A field outside a TextInputLayout only gets its own Hint or underline changed, or
 * nothing at all. Each mask must be called from the same TextChanged handler it receives, because
 * it detaches and reattaches that handler around the rewrite.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views.Enums;
using Java.Lang;
using Google.Android.Material.TextField;
using System;
using System.Linq;
using Android.Text;
using Android.Views.InputMethods;
using Resource = Garmero.Droid.Resource;

namespace Garmero.Droid
{
	public static class EditTextUtils
	{
		public static void ApplyCpfCnpjMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction, TextChangedEventArgs eventArgs)
		{
			// The handler is detached before Text is assigned, because the assignment raises
			// TextChanged again and would re-enter the mask; it is reattached afterwards. Every
			// mask below follows this pattern.
			editText.TextChanged -= onTextChangedAction;

			editText.Text = CpfCnpjMaskViewModel.Apply(editText.Text, eventArgs.BeforeCount, eventArgs.AfterCount);
			// Replacing Text moves the caret, so it is put back at the end of the masked text.
			editText.SetSelection(editText.Text.Length);

			editText.TextChanged += onTextChangedAction;
		}

		public static void ApplyCnpjMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction, TextChangedEventArgs eventArgs)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = CpfCnpjMaskViewModel.MaskCnpj(editText.Text, eventArgs.BeforeCount, eventArgs.AfterCount);
			editText.SetSelection(editText.Text.Length);

			editText.TextChanged += onTextChangedAction;
		}

		public static void ApplyCpfMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction, TextChangedEventArgs eventArgs)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = CpfCnpjMaskViewModel.MaskCpf(editText.Text, eventArgs.BeforeCount, eventArgs.AfterCount);
			editText.SetSelection(editText.Text.Length);

			editText.TextChanged += onTextChangedAction;
		}

		public static void ApplyBirthDateMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction, TextChangedEventArgs eventArgs)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = DateMaskViewModel.Mask(editText.Text, eventArgs.BeforeCount, eventArgs.AfterCount);
			editText.SetSelection(editText.Text.Length);

			editText.TextChanged += onTextChangedAction;
		}

		public static void ApplyPostalCodeMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction, TextChangedEventArgs eventArgs)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = PostalCodeMaskViewModel.Mask(editText.Text, eventArgs.BeforeCount, eventArgs.AfterCount);
			editText.SetSelection(editText.Text.Length);

			editText.TextChanged += onTextChangedAction;
		}

		public static void ApplyMoneyMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = CurrencyMask.Apply(editText.Text);

			editText.TextChanged += onTextChangedAction;
			// Here the caret is moved after the handler is reattached. SetSelection does not
			// change the text, so it raises no TextChanged.
			editText.SetSelection(editText.Text.Length);
		}

		public static void ApplyPercentageMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = PercentageMask.Apply(editText.Text, decimalPlaces: 2);

			editText.TextChanged += onTextChangedAction;
			// The caret is placed one position before the end of the masked text, not at the end.
			editText.SetSelection(editText.Text.Length - 1);
		}

		public static void ApplyPhoneMask(this EditText editText, EventHandler<TextChangedEventArgs> onTextChangedAction, TextChangedEventArgs eventArgs)
		{
			editText.TextChanged -= onTextChangedAction;

			editText.Text = PhoneMaskViewModel.Mask(editText.Text, eventArgs.BeforeCount, eventArgs.AfterCount);

			editText.TextChanged += onTextChangedAction;
			editText.SetSelection(editText.Text.Length);
		}

		public static void SetUnderlineColor(this EditText editText, string colorName)
		{
			editText.SetUnderlineColor(ColorUtils.GetColor(colorName));
		}

		public static void SetUnderlineColor(this EditText editText, Color color)
		{
			var drw = editText.Background;

			// Mutate keeps the color filter on this field's background instead of on drawable
			// state shared with other views that use the same resource.
			drw.Mutate();

			// Below API 29 the PorterDuff overload is used, and from Q on the BlendModeColorFilter
			// form. In both cases SrcIn paints the drawable's shape in the given color.
			if(AndroidVersionUtils.IsLowerThan(BuildVersionCodes.Q))
				drw.SetColorFilter(color, PorterDuff.Mode.SrcIn);
			else
				drw.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcIn));
		}

		public static void SetErrorMessage(this AppCompatEditText editText, bool enableError)
		{
			editText.SetErrorMessage(enableError, null);
		}
		
		public static void SetErrorMessage(this AppCompatEditText editText, bool enableError, int errorMessage)
		{
			editText.SetErrorMessage(enableError, AndroidString.Get(errorMessage));
		}

		/// <summary>
		/// The cast to EditText selects the EditText overload, which handles the layout's error
		/// text and styles, instead of calling this overload again. This overload then sets the
		/// background tint: the warning color on error, and on clearing, no tint from SDK 21 on or
		/// the primary color below it.
		/// </summary>
		public static void SetErrorMessage(this AppCompatEditText editText, bool enableError, string errorMessage)
		{
			((EditText)editText).SetErrorMessage(enableError, errorMessage);

			if (enableError)
			{
				editText.SupportBackgroundTintList = ColorStateList.ValueOf(ColorUtils.GetColor(ColorString.WARNING));
				
				return;
			}

			var androidSdkVersion = int.Parse(Build.VERSION.Sdk);

			if (androidSdkVersion >= 21)
				editText.SupportBackgroundTintList = null;
			else
				editText.SupportBackgroundTintList = ColorStateList.ValueOf(ColorUtils.GetColor(ColorString.PRIMARY));
		}
		
		public static void SetErrorMessage(this EditText editText, bool enableError)
		{
			editText.SetErrorMessage(enableError, null);
		}

		public static void SetErrorMessage(this EditText editText, bool enableError, int errorMessage)
		{
			editText.SetErrorMessage(enableError, AndroidString.Get(errorMessage));
		}

		public static void SetErrorMessage(this EditText editText, bool enableError, string errorMessage)
		{
			// A TextInputLayout wraps its field in an inner frame, so the layout is the
			// grandparent. If the grandparent is not one, nothing changes.
			var textInputLayout = editText.Parent.Parent as TextInputLayout;

			if (textInputLayout != null)
			{
				if (enableError)
				{
					// With a null message, only the underline and styles switch to the error look;
					// the layout's error text is neither enabled nor set.
					if(errorMessage != null)
					{
						textInputLayout.ErrorEnabled = true;
						textInputLayout.Error = errorMessage;
					}
					editText.SetUnderlineColor(ColorString.WARNING);
					textInputLayout.SetHintTextAppearance(Resource.Style.ErrorLayoutTextField);
					textInputLayout.SetErrorTextAppearance(Resource.Style.ErrorLayoutTextField);
				}
				else
				{
					textInputLayout.Error = null;

					textInputLayout.SetHintTextAppearance(Resource.Style.ThemeOverlay_GarmeroEditTextLabel);
					textInputLayout.SetErrorTextAppearance(Resource.Style.ErrorLayoutTextField);

					editText.SetUnderlineColor(ColorString.PRIMARY);
					textInputLayout.ErrorEnabled = false;
				}
			}
		}
		
		/// <summary>
		/// Sets the message and the error styles on the layout but, unlike SetErrorMessage, leaves
		/// the underline color as it is.
		/// </summary>
		public static void SetError(this EditText editText, string message)
		{
			var textInputLayout = editText.Parent.Parent as TextInputLayout;

			if (textInputLayout != null)
			{
				textInputLayout.ErrorEnabled = true;
				textInputLayout.Error = message;
				textInputLayout.SetHintTextAppearance(Resource.Style.ErrorLayoutTextField);
				textInputLayout.SetErrorTextAppearance(Resource.Style.ErrorLayoutTextField);
			}
		}
		
		/// <summary>
		/// Clears the error text and also resets the error text appearance to the label style,
		/// whereas SetErrorMessage(false) keeps the error style.
		/// </summary>
		public static void RemoveError(this EditText editText)
		{
			var textInputLayout = editText.Parent.Parent as TextInputLayout;

			if (textInputLayout != null)
			{
				textInputLayout.Error = null;

				textInputLayout.SetHintTextAppearance(Resource.Style.ThemeOverlay_GarmeroEditTextLabel);
				textInputLayout.SetErrorTextAppearance(Resource.Style.ThemeOverlay_GarmeroEditTextLabel);

				textInputLayout.ErrorEnabled = false;
			}
		}
		
		public static string GetHint(this EditText editText)
		{
			// The hint is read from a TextInputLayout parent first, then from the grandparent when
			// the accessibility parent is a layout, and otherwise from the field itself.
			if (editText.Parent is TextInputLayout)
				return ((TextInputLayout)editText.Parent).Hint;
			else if (editText.ParentForAccessibility is TextInputLayout)
				return ((TextInputLayout)editText.Parent.Parent).Hint;
			else
				return editText.Hint;
		}

		[Deprecated]
		public static bool ValidateField(this EditText editText)
		{
			return editText.ValidateField(validation: null);
		}

		[Deprecated]
		public static bool ValidateField(this EditText editText, Func<bool> validation)
		{
			return editText.ValidateField(validation, obrigatory: true, message: null);
		}

		[Deprecated]
		public static bool ValidateField(this EditText editText, Func<bool> validation, bool obrigatory)
		{
			return editText.ValidateField(validation, obrigatory, message: null);
		}

		[Deprecated]
		public static bool ValidateField(this EditText editText, Func<bool> validation, bool obrigatory, int message)
		{
			return editText.ValidateField(validation, obrigatory, AndroidString.Get(message));
		}

		[Deprecated]
		public static bool ValidateField(this EditText editText, Func<bool> validation, bool obrigatory, string message)
		{
			// Returns true when valid. An empty obligatory field fails first, and the validation
			// delegate runs only on non-empty text, so an empty optional field passes.
			if (string.IsNullOrEmpty(editText.Text) && obrigatory)
			{
				editText.ForceFocus();
				
				if (string.IsNullOrEmpty(message))
					message = string.Format(AndroidString.Get(Resource.String.text_null_message), editText.GetHint() ?? string.Empty);

				CustomToast.Create(message, ToastLength.Long);
				
				return false;
			}

			if (!string.IsNullOrEmpty(editText.Text) && validation != null && !validation())
			{
				editText.ForceFocus();

				if (string.IsNullOrEmpty(message))
					message = string.Format(AndroidString.Get(Resource.String.text_verifique), editText.GetHint() ?? string.Empty);

				CustomToast.Create(message, ToastLength.Long);
				
				return false;
			}

			return true;
		}

		public static void SetMaxLength(this EditText editText, int max)
		{
			// Every existing length filter is removed and one new one is added, while other
			// filters stay. Example: [AllCaps, LengthFilter(10)] with max 5 becomes [AllCaps,
			// LengthFilter(5)].
			var filters = editText.GetFilters().ToList();
			if (filters.Any(filter => filter is InputFilterLengthFilter))
				filters.RemoveAll(filter => filter is InputFilterLengthFilter);
			
			filters.Add(new InputFilterLengthFilter(max));

			editText.SetFilters(filters.ToArray());
		}

		public static void AddObligatoryMessageToHint(this EditText editText)
		{
			// A TextInputEditText inside a GarmeroTextInputLayout lets the layout update its hint.
			// Any other field gets the suffix appended to its own Hint, once per call.
			if (editText is TextInputEditText)
			{
				if (editText.Parent?.Parent is GarmeroTextInputLayout garmeroTextInputLayout)
				{
					garmeroTextInputLayout.AddObligatoryMessageToHint();

					return;
				}
			}

			editText.Hint += " (obrigatório)";
		}

		public static void AddOptionalMessageToHint(this EditText editText)
		{
			if (editText is TextInputEditText)
			{
				if (editText.Parent?.Parent is GarmeroTextInputLayout garmeroTextInputLayout)
				{
					garmeroTextInputLayout.AddOptionalMessageToHint();

					return;
				}
			}

			editText.Hint += " (Opcional)";
		}

		public static void ForceFocus(this EditText editText)
		{
			ViewUtils.ForceFocusOnScrollView(editText);
			editText.SetSelection(editText.Text.Length);
		}

		/// <summary>
		/// The text as typed; fields without a mask give it unchanged.
		/// </summary>
		public static string RealText(this EditText editText)
		{
			return editText.Text;
		}

		public static void SetSelectionAtEnd(this EditText editText)
		{
			editText.SetSelection(editText.Text.Length);
		}
		
		public static bool IsInvalid(this EditText editText, Activity activity)
		{
			return editText.IsInvalid(activity, validationFunc: text => true, obrigatory: true, message: null);
		}

		public static bool IsInvalid(this EditText editText, Activity activity, Func<string, bool> validationFunc)
		{
			return editText.IsInvalid(activity, validationFunc, obrigatory: true, message: null);
		}

		public static bool IsInvalid(this EditText editText, Activity activity, Func<string, bool> validationFunc, bool obrigatory, int messageResId)
		{
			return editText.IsInvalid(activity, validationFunc, obrigatory, AndroidString.Get(messageResId));
		}

		/// <summary>
		/// Unlike ValidateField, this returns true when the field is invalid. For obligatory fields
		/// emptiness is checked first; otherwise validationFunc runs on the text, empty text
		/// included. So the shorter overloads, whose function always returns true, check only
		/// emptiness.
		/// </summary>
		public static bool IsInvalid(this EditText editText, Activity activity, Func<string, bool> validationFunc, bool obrigatory, string message)
		{
			// On failure the field is focused and a snackbar with an OK action shows the given
			// message. When there is none, it shows the obligatory or verify resource with the
			// hint, and the field is put in the error state without error text.
			bool OnInvalid(bool isObrigatory)
			{
				editText.ForceFocus();

				var snackbarBuilder = GarmeroSnackbar.Build(activity).WithActionText(Resource.String.ok);

				if (StringUtils.IsNullOrEmpty(message))
				{
					var resId = isObrigatory
						? Resource.String.text_null_message
						: Resource.String.text_verifique;

					snackbarBuilder.WithText(resId, new object[] { editText.GetHint() ?? string.Empty });
				}
				else
					snackbarBuilder.WithText(message);

				snackbarBuilder.Show(true);
				editText.SetErrorMessage(true);
				return true;
			}

			if (StringUtils.IsNullOrEmpty(editText.Text) & obrigatory)
				return OnInvalid(isObrigatory: true);

			if (!validationFunc(editText.Text))
				return OnInvalid(isObrigatory: false);
			
			return false;
		}
		public static void SetHint(EditText editText, int hintResId)
		{
			EditTextUtils.SetHint(editText, AndroidString.Get(hintResId));
		}

		public static void SetHint(EditText editText, string hint)
		{
			// Hint and ContentDescription are set on the grandparent TextInputLayout when there is
			// one; otherwise the hint goes on the field.
			var textInputLayout = (editText.Parent?.Parent as TextInputLayout);
			if (textInputLayout != null)
			{
				textInputLayout.ContentDescription = hint;
				textInputLayout.Hint = hint;
			}
			else
			{
				editText.Hint = hint;
			}
		}

		public static void SetOnDrawableClickListener(this EditText editText, EditTextDrawablePosition drawablePosition, Action onClick)
		{
			// Returning true consumes the Up event so the field does not handle it; every other
			// event returns false and goes on to the field.
			editText.SetOnTouchListener(new OnTouchListenerImpl((view, eventArgs) =>
			{
				if (eventArgs.Action != Android.Views.MotionEventActions.Up)
					return false;
				
				// The touch counts as a drawable click when its X, relative to the field, is within
				// the drawable's width of the field's right edge. The click fires
				// only on Up.
				var drawable = editText.GetCompoundDrawables()[drawablePosition.ToInt()];
				// Example: a field 300 pixels wide with a 48-pixel drawable fires for X of 252 or
				// more.
				if (drawable != null && eventArgs.GetX() >= (editText.Width - drawable.Bounds.Width()))
				{
					onClick();
					return true;
				}

				return false;
			}));
		}
	}
}
