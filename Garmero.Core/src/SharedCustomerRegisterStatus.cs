/*
 * Exposes the document and general approval statuses from SharedUserConfig.CustomerRegisterStatus,
 * re-reading it on every access and throwing when it is absent.
 */
namespace Garmero.Core {

    public class SharedCustomerRegisterStatus {
        private static RegisterStatusModel RegisterStatus {
            get {
                return SharedUserConfig.CustomerRegisterStatus;
            }
        }

        public static StatusEnum DocumentStatus {
            get {
                return RegisterStatus.DocumentStatusEnum;
            }
        }

        public static StatusEnum GeneralApproval {
            get {
                return RegisterStatus.GeneralStatusEnum;
            }
        }
    }
}
