/*
 * Document types for receivable anticipation: COMMERCIAL_AGREEMENT (0) or NFE (1).
 */
namespace Garmero.Core {

    public enum ReceivableAnticipationDocumentType {
        COMMERCIAL_AGREEMENT,
        NFE
    }
}
