/*
 * Describes a bank; CodeWithName gives "Code - Name", or Name alone when Code is null or empty.
 */
namespace Garmero.Core
{
	public class BankModel
	{
		#region [ PROPERTIES ]
		public string Id { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }

		public string CodeWithName
		{
			get
			{
				if ( string.IsNullOrEmpty( Code ) ) return Name;
				return Code + " - " + Name;
			}
		}
        #endregion
    }
}
