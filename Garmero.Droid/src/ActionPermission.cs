/*
 * Lists the user actions that can call for a permission check, from scanning and uploading to
 * downloads, location, camera and contacts. Members take implicit values from 0 in declaration
 * order, so inserting one shifts every later value.
 */
namespace Garmero.Droid
{
    public enum ActionPermission
    {
        SCAN_BOLETO,
        UPLOAD_BOLETO,
        DOWNLOAD_BOLETO,
        UPLOAD_DOCUMENTS,
        UPLOAD_DOCUMENT,
        UPLOAD_YOUR_DOCUMENT,
        UPLOAD_DOCUMENTS_FILES,
        UPLOAD_LOGO,
        READ_CONTRACT_RECEIPT,
        READ_DOWNLOAD_LOGO,
        READ_CONTACTS,
        CHARGE_NOW_LOCATION,
        CREDIT_CARD_PAYMENT_LOCATION,
        RECORD_VIDEO,
        ADD_CAMPAIGN_IMAGES,
        DOWNLOAD_INVOICE_PDF,
        DOWNLOAD_INVOICE_XML,
        DOWNLOAD_GENERIC_FILE,
        DOWNLOAD_CREDIT_BUREAU_REPORT,
        TAKE_SELFIE,
        VIEW_DUNNING_DOCUMENTS,
        DOWNLOAD_PIX_QR_CODE,
        SCAN_QR_CODE
    }
}
