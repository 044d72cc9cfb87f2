/*
 * A plain data holder for one help center row: the title text, a drawable resource id, and a
 * description. Create is a static shortcut that calls the constructor.
 */
namespace Garmero.Droid
{
    public class HelpCenterItem
    {
        public string Title { get; set; }
        public int ImageId { get; set; }
        public string Description { get; set; }

        public HelpCenterItem(string title, int imageId, string description)
        {
            Title = title;
            ImageId = imageId;
            Description = description;
        }

        public static HelpCenterItem Create(string title, int imageId, string description)
        {
            return new HelpCenterItem(title, imageId, description);
        }
    }
}
