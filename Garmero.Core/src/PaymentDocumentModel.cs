
/*
 * Describes a file attached to a payment, along with its upload status and local file data. The
 * extension and base name come from Name through StringUtils, and an explicitly set base name
 * overrides the derived one. As a result, FullName reflects a rename while keeping the original
 * extension.
 */
namespace Garmero.Core
{
    public class PaymentDocumentModel
    {
        #region Properties

        /// <summary>
        /// Holds a renamed base name; when this is null or empty, NameWithoutExtension falls back
        /// to Name with its extension removed.
        /// </summary>
        private string nameWithoutExtension;

        public string @object { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool AvailableAfterPayment { get; set; }
        public string FullName => NameWithoutExtension + Extension;
        public string PaymentId { get; set; }
        public string Directory { get; set; }
        public bool IsNew { get; set; }
        /// <summary>
        /// New instances start in UPLOADING until some other code changes Status.
        /// </summary>
        public StatusEnum Status { get; set; } = StatusEnum.UPLOADING;
        public GarmeroFileModel File { get; set; }
        public string Extension => StringUtils.GetExtension(Name);

        public string NameWithoutExtension
        {
            get
            {
                if (string.IsNullOrEmpty(nameWithoutExtension))
                    return StringUtils.RemoveExtension(Name);

                return nameWithoutExtension;
            }
            set
            {
                nameWithoutExtension = value;
            }
        }

        #endregion
    }
}
