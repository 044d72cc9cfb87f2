/*
 * Five kinds of bank account a Pix transfer can target.
 */
namespace Garmero.Core.Models.Pix.Transfer.Enums {
    public enum PixAccountType {
        TRANSACIONAL_ACCOUNT,
        SALARY_ACCOUNT,
        INVESTIMENT_ACCOUNT,
        CHECKING_ACCOUNT,
        SAVINGS_ACCOUNT
    }
}
