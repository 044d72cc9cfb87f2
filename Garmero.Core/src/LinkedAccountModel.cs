/*
 * Records whether Facebook and Google logins are linked; HasAnyIntegration is true if either is.
 */
namespace Garmero.Core
{
    public class LinkedAccountModel
    {
        public bool Facebook { get; set; }
        public bool Google { get; set; }

        public bool HasAnyIntegration()
        {
            return Facebook || Google;
        }
    }
}
