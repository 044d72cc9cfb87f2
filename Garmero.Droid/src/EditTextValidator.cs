using System;
using Android.App;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
	public static class EditTextValidator
	{
		/// <summary>
		/// Valida se um EditText está vazio ou não.
		/// </summary>
		/// <param name="editText">O EditText que sera validado.</param>
		/// <param name="activity">A Activity atual para exibir uma mensagem na tela caso seja necessário.</param>
		/// <param name="mandatory">Defina se o campo é obrigatorio</param>
		/// <returns>true - se for inválido, false - se for válido</returns>
		public static bool IsInvalid(EditText editText, Activity activity, bool mandatory = true)
		{
			return EditTextValidator.IsInvalid(
				editText,
				activity,
				isValidFunc: (text) => !string.IsNullOrEmpty(text),
				mandatory: mandatory);
		}

		public static bool IsInvalid(EditText editText, Activity activity, Func<string, bool> isValidFunc, bool mandatory = true, string message = null)
		{
			EditTextValidatorResult result = EditTextValidator.BaseValidation(editText, isValidFunc, mandatory);
			if (!result.IsValid)
			{
				editText.ForceFocus();
				var snackbarBuilder = GarmeroSnackbar.Build(activity).WithActionText(Resource.String.ok);
				if (string.IsNullOrEmpty(message))
				{
					snackbarBuilder.WithText(result.ErrorMessage);
				}
				else
				{
					snackbarBuilder.WithText(message);
				}
				snackbarBuilder.Show(true);
				editText.SetErrorMessage(true);
			}

			// Returns true when the field is invalid, the opposite of ValidateField.
			return result.IsValid == false;
		}

		/// <summary>
		/// Valida se um campo é válido ou não.
		/// </summary>
		/// <param name="mandatory">Defina se o campo é obrigatorio</param>
		public static bool ValidateField(EditText editText, Func<string, bool> validationFunc = null, bool forceFocus = false, bool mandatory = true)
		{
			EditTextValidatorResult result = EditTextValidator.BaseValidation(editText, validationFunc, mandatory);
			if (!result.IsValid)
			{
				editText.SetErrorMessage(true, result.ErrorMessage);

				if (forceFocus)
				{
					editText.ForceFocus();
				}
			}

			return result.IsValid;
		}

		private static EditTextValidatorResult BaseValidation(EditText editText, Func<string, bool> validationFunc = null, bool mandatory = true)
		{
			EditTextValidatorResult result = new EditTextValidatorResult();

			// A mandatory field that is empty or only whitespace gets the "empty" message. An
			// optional blank field is always valid, and validationFunc runs only on text that
			// isn't blank.
			if (mandatory && StringUtils.IsNullOrWhiteSpace(editText.Text))
			{
				result.IsValid = false;
				result.ErrorMessage = GetDefaultErrorMessage(editText, Resource.String.text_null_message);
			}

			else if (!StringUtils.IsNullOrWhiteSpace(editText.Text) && ObjectUtils.IsNotNull(validationFunc) && !validationFunc(editText.Text))
			{
				result.IsValid = false;
				result.ErrorMessage = GetDefaultErrorMessage(editText, Resource.String.text_verifique);
			}

			return result;
		}

		private static string GetDefaultErrorMessage(EditText editText, int resId)
		{
			// The hint is passed as the format argument, with "" when there is none.
			return AndroidString.Get(resId, new object[] { editText.GetHint() ?? string.Empty });
		}
	}

	public class EditTextValidatorResult
	{
		public string ErrorMessage { get; set; }
		/// <summary>
		/// A result starts as valid and is only marked invalid by a failed check.
		/// </summary>
		public bool IsValid { get; set; } = true;
	}
}
