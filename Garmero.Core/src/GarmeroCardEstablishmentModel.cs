/*
 * Carries only the name of the establishment on a card statement entry.
 */
namespace Garmero.Core
{
	public class GarmeroCardEstablishmentModel
	{
		public string Name { get; set; }
	}
}
