namespace Garmero.Core
{
    /// <summary>
    /// One selectable entry of an installment list; entries are created enabled.
    /// </summary>
    public class InstallmentPopupObject
    {
        /// <summary>
        /// Item name.
        /// </summary>
        /// <value>The name of the item.</value>
        public string ItemName { get; set; }
        /// <summary>
        /// If it's false, the user can't select the item.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; set; }
        /// <summary>
        /// Installment.
        /// </summary>
        /// <value>The installment model.</value>
        public InstallmentModel Installment { get; set; }

        public InstallmentPopupObject(InstallmentModel installment, string itemName)
        {
            ItemName = itemName;
            Enabled = true;
            Installment = installment;
        }
    }
}
