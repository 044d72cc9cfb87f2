/*
 * Three charge back request steps, declared as INFO, REPORT and DOCUMENTS with values 0 to 2.
 */
namespace Garmero.Droid
{
    public enum GarmeroCardStatementChargeBackRequestStep
    {
        INFO,
        REPORT,
        DOCUMENTS
    }
}
