namespace Garmero.Core
{
	public class MobilePhoneUtils
	{
		/// <summary>
		/// pegar o número do DDD
		/// </summary>
		/// <param name="phone">Telefone no padrão (DD) NNNNN-NNNN</param>
		/// <returns>O número do DDD</returns>
		public static string ExtractDDD(string phone)
		{
			if (string.IsNullOrEmpty(phone))
			{
				return null;
			}

			try
			{
				return phone.Substring(1, 2);
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// remover o DDD e pegar o número sem o DDD
		/// </summary>
		/// <param name="phone">Telefone no padrão (DD) NNNNN-NNNN</param>
		/// <returns>O número sem o DDD</returns>
		public static string ExtractNumberWithoutDDD(string phone)
		{
			if (string.IsNullOrEmpty(phone))
			{
				return null;
			}

			try
			{
				return phone.Substring(5, phone.Length - 5);
			}
			catch
			{
			}

			return null;
		}
	}
}
