/*
 * Registers Java package-to-type converters with TypeManager (both arrays are empty here), and
 * provides a helper that resolves a Java type name to a .NET Type through a mapping table.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{
					},
					new Converter<string, Type>[]{
					});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);

			// A Java name with no entry in the table returns null without calling Type.GetType.
			if (t == null)
				return null;

#pragma warning disable IL2026 // Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code
			return Type.GetType (t);
#pragma warning restore IL2026
		}
	}
}
