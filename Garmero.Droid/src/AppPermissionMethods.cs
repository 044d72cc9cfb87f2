/*
 * Lists the runtime permissions that each feature asks for, and maps a permission to its full
 * Android name.
 */
namespace Garmero.Droid
{
	public static class AppPermissionMethods
	{
		public static AppPermission[] CreditCardTransactionPermissions()
		{
			return new[] { AppPermission.ACCESS_FINE_LOCATION, AppPermission.READ_PHONE_STATE };
		}

		public static AppPermission[] RecordVideoPermissions()
		{
			return new[] { AppPermission.CAMERA, AppPermission.RECORD_AUDIO, AppPermission.WRITE_EXTERNAL_STORAGE };
		}

		public static AppPermission[] CameraPicturePermissions()
		{
			return new[] { AppPermission.WRITE_EXTERNAL_STORAGE, AppPermission.CAMERA };
		}

		/// <summary>
		/// Interpolates the enum member name, so CAMERA yields android.permission.CAMERA.
		/// </summary>
		public static string GetDir(this AppPermission permission)
		{
			return $"android.permission.{permission}";
		}
	}
}
