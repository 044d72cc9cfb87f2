/*
 * Pairs an error code with its description, used by the validation lists in these models.
 */
namespace Garmero.Core.Models.Error
{
    public class GarmeroErrorDTO
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
