/*
 * Builds and sends the payment wizard calls through ApiGenericRequest, each returning the request
 * object so the caller can read its response. Post flattens a PaymentWizardModel, optional
 * interest values, documents and invoice data into one JsonObject and posts it to the save
 * endpoint, then on success tracks invoice creation and updates a shared user setting. GetSummary
 * sends a similar but smaller dictionary as a Get, while ValidateAnticipationRequest and GetConfig
 * are plain Get calls. Post changes the passed model in place before sending it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiWizardActions
    {
        public async static Task<ApiGenericRequest> Post(PaymentWizardModel paymentModel, Map interestMap)
        {

            ApiGlobalParameters objApiGlobalParameters = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiWizard + "save");
            
            JsonObject requestMap = new JsonObject();

            // This must run before sendType is built below, otherwise PHONE_CALL would not reach
            // the sendType value; it also changes the caller's model.
            if (paymentModel.CanManipulateCustomerNotifications())
            {
                paymentModel.AddSendType(SendTypeEnum.PHONE_CALL);
            }

            if (paymentModel.Description.IsNotNull())
            {
                // Overwrites the caller's Description, so the cleaned text is what gets sent under
                // paymentDescription.
                paymentModel.Description = StringUtils.RemoveEmojiAndSymbolFromString(paymentModel.Description);
            }

            // Send types become one comma-separated string, so PHONE_CALL and POSTAL_SERVICE give
            // "PHONE_CALL,POSTAL_SERVICE".
            string sendType = string.Join(",", paymentModel.SendType.Select(t => t.ToString()).ToList());

            var i = 0;
            // Each notification gets its own indexed keys, so two notifications produce
            // notificationEvent0 through notificationDisabled0 and notificationEvent1 through
            // notificationDisabled1. The index i advances for every notification, so a skipped
            // offset key leaves the other keys' indexes aligned.
            foreach (var notification in paymentModel.Notifications)
            {
                requestMap.AddAttribute("notificationEvent" + i, notification.Event);
                requestMap.AddAttribute("notificationType" + i, notification.Type);
                requestMap.AddAttribute("notificationReceiver" + i, notification.Receiver);
                requestMap.AddAttribute("notificationSchedule" + i, notification.Schedule);
                requestMap.AddAttribute("notificationDisabled" + i, notification.Disabled);
                if (notification.Offset.IsNotNull()) {
                    requestMap.AddAttribute("notificationOffset" + i, notification.Offset);
                }
                i += 1;
            }

            requestMap.AddAttribute("sendType", sendType);
            requestMap.AddAttribute("paymentValue", paymentModel.Value);
            requestMap.AddAttribute("paymentDueDate", DateFormat.GetDateFormatted(paymentModel.DueDate));
            requestMap.AddAttribute("paymentBillingType", paymentModel.BillingType);
            requestMap.AddAttributeIfIsNotNull("paymentDescription", paymentModel.Description);
            if (paymentModel.SubscriptionEndDate.HasValue)
            {
                requestMap.AddAttribute("subscriptionEndDate", DateFormat.GetDateFormatted(paymentModel.SubscriptionEndDate.Value));
            }
            // At most one of subscriptionCycle or installments is sent, chosen by ChargeType;
            // other charge types send neither.
            if (paymentModel.ChargeType == ChargeTypeEnum.RECURRENT)
            {
                requestMap.AddAttribute("subscriptionCycle", paymentModel.SubscriptionCycle);
            }
            else if (paymentModel.ChargeType == ChargeTypeEnum.INSTALLMENT)
            {
                requestMap.AddAttribute("installments", paymentModel.Installments);
            }

            // customerAccountId is left out when there is no linked Customer, while the name and
            // phone below are always sent; email, mobile phone and CPF/CNPJ are skipped when null
            // or empty.
            if (paymentModel.Customer != null)
            {
                requestMap.AddAttribute("customerAccountId", paymentModel.Customer.Id);
            }
            requestMap.AddAttribute("chargeType", paymentModel.ChargeType);
            requestMap.AddAttribute("customerAccountName", paymentModel.CustomerName);
            if (!string.IsNullOrEmpty(paymentModel.CustomerEmail))
            {
                requestMap.AddAttribute("customerAccountEmail", paymentModel.CustomerEmail);
            }
            if (!string.IsNullOrEmpty(paymentModel.CustomerMobilePhone))
            {
                requestMap.AddAttribute("customerAccountMobilePhone", paymentModel.CustomerMobilePhone);
            }
            requestMap.AddAttribute("customerAccountPhone", paymentModel.CustomerPhone);
            if (!string.IsNullOrEmpty(paymentModel.CustomerCpfCnpj))
            {
                requestMap.AddAttribute("customerAccountCpfCnpj", paymentModel.CustomerCpfCnpj);
            }

            requestMap.AddAttribute("expandCustomer", true);

            // The address block is sent when postal delivery is selected, an invoice is attached,
            // or the model reports boleto anticipation; otherwise no address keys appear.
            if (paymentModel.SendType.Contains(SendTypeEnum.POSTAL_SERVICE) || paymentModel.Invoice.IsNotNull() || paymentModel.IsBoletoAnticipation())
            {
                requestMap.AddAttribute("customerPostalCode", paymentModel.PostalCode);
                requestMap.AddAttribute("customerAddress", paymentModel.Address);
                requestMap.AddAttribute("customerAddressNumber", paymentModel.AddressNumber);
                requestMap.AddAttribute("customerComplement", paymentModel.Complement);
                requestMap.AddAttribute("customerProvince", paymentModel.Province);
                requestMap.AddAttribute("customerCity", paymentModel.City);
            }
            
            requestMap.AddAttribute("receiptType", paymentModel.ReceiptType);
            
            // Interest values are merged in only when a map is given, and only its non-null
            // entries.
            if (interestMap != null)
            {
                requestMap.AddRange(interestMap.GetNotNullValues());
            }
            
            if (false && paymentModel.IsOnlyBoleto()) {
                requestMap.AddAttribute("tempFileId", paymentModel.GarmeroFileModel.PublicId);
                requestMap.AddAttribute("tempFileName", paymentModel.GarmeroFileModel.OriginalName);
            }

            // The null-conditional Count makes a null list compare as not greater than zero, so
            // both a null and an empty list skip paymentDocuments.
            if (paymentModel.PaymentDocumentModels?.Count > 0) 
            {
                var paymentDocuments = new List<object>();
                foreach (var paymentDocumentModel in paymentModel.PaymentDocumentModels) {
                    var jsonObject = new JsonObject();
                    jsonObject.AddAttribute("type", paymentDocumentModel.Type);
                    jsonObject.AddAttribute("availableAfterPayment", paymentDocumentModel.AvailableAfterPayment);
                    jsonObject.AddAttribute("temporaryPublicId", paymentDocumentModel.File.PublicId);
                    // Each document is stored as the map built from its own JsonObject, and the
                    // whole list goes out under the single paymentDocuments key.
                    paymentDocuments.Add(jsonObject.BuildMap());
                }
                requestMap.AddAttribute("paymentDocuments", paymentDocuments);
            }

            //Invoice
            if (paymentModel.Invoice.IsNotNull())
            {
                requestMap.AddAttribute(objApiGlobalParameters.invoice, CustomerInvoiceHelper.BuildInvoiceJObject(paymentModel.Invoice, paymentModel.ChargeType, true));
                requestMap.AddAttribute(objApiGlobalParameters.customerProduct, CustomerInvoiceHelper.BuildCustomerProductJObject(paymentModel.Invoice));
            }

            await objApiGenericRequest.Post<PaymentModel>(requestMap);

            // Tracking and the shared setting change only when a PaymentModel response is read. A
            // failed call leaves them untouched, and the caller inspects the returned request
            // instead.
            if (objApiGenericRequest.GetResponse(out PaymentModel result))
            {
                if (paymentModel.Invoice.IsNotNull())
                {
                    Managers.Segment.Trackers.SegmentInvoiceTracker.TrackInvoiceCreated(true, objApiGenericRequest);
                }

                // The shared ShouldAskAcquisitionChannel flag takes the response's IsFirstPayment
                // value, replacing whatever it held before.
                UserSharedSettings.ShouldAskAcquisitionChannel = result.IsFirstPayment;
            }

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> ValidateAnticipationRequest(Map map)
        {
            ApiGlobalParameters objApiGlobalParameters = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiWizard + "validateAnticipationRequest");

            // A null map is passed on as null through the null-conditional call rather than
            // throwing here.
            await objApiGenericRequest.Get<WizardAnticipationConfigModel>(map?.GetNotNullValues());
            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> GetSummary(PaymentWizardModel paymentModel)
        {
            ApiGlobalParameters objApiGlobalParameters = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiWizard + "getSummary");

            // Unlike Post, no PHONE_CALL is added to the send types here, and DueDate is passed as
            // the raw value, not through DateFormat.
            string sendType = string.Join(",", paymentModel.SendType.Select(t => t.ToString()).ToList());

            Dictionary<string, object> parameters = new Dictionary<string, object>() {
                {objApiGlobalParameters.value, paymentModel.Value},
                {objApiGlobalParameters.billingType, paymentModel.BillingType},
                {objApiGlobalParameters.receiptType, paymentModel.ReceiptType},
                {objApiGlobalParameters.installmentCount, paymentModel.Installments},
                {objApiGlobalParameters.sendTypeList, sendType},
                {objApiGlobalParameters.dueDate, paymentModel.DueDate},
                {objApiGlobalParameters.chargeType, paymentModel.ChargeType},
                {objApiGlobalParameters.postalCode, paymentModel.PostalCode},
                {objApiGlobalParameters.address, paymentModel.Address},
                {objApiGlobalParameters.addressNumber, paymentModel.AddressNumber},
                {objApiGlobalParameters.complement, paymentModel.Complement},
                {objApiGlobalParameters.province, paymentModel.Province},
                {objApiGlobalParameters.cityId, paymentModel.City},
                {objApiGlobalParameters.cpfCnpj, paymentModel.CustomerCpfCnpj}
            };
            // The customer id is sent only when the model cannot manipulate customer
            // notifications, the opposite of the case in which Post adds PHONE_CALL.
            if (!paymentModel.CanManipulateCustomerNotifications())
            {
                parameters.Add(objApiGlobalParameters.customerAccountId, paymentModel.CustomerId);
            }

            // Type is matched as the literal string "PHONE_CALL". Enabled phone-call notifications
            // are serialized to a JSON array string, and the key is left out when there are none.
            var phoneCallsNotifications = paymentModel.Notifications
                .Where(x => x.Type == "PHONE_CALL" && !x.Disabled)
                .Select(x => x.ToJsonObject())
                .ToList();

            if (phoneCallsNotifications.Any())
            {
                parameters.Add(objApiGlobalParameters.phoneCallNotifications, JsonConvert.SerializeObject(phoneCallsNotifications));
            }

            var selectedNotifications = paymentModel.Notifications
                .Where(x => !x.Disabled)
                .Select(x => x.ToJsonObject())
                .ToList();

            // Unlike the phone-call list, the enabled notifications are always sent, as "[]" when
            // every notification is disabled or the list is empty.
            parameters.Add("selectedNotificationsList", JsonConvert.SerializeObject(selectedNotifications));

            if (paymentModel.Invoice.IsNotNull())
            {
                parameters.Add(objApiGlobalParameters.createInvoice, true);
                parameters.Add(objApiGlobalParameters.updatePayment, paymentModel.Invoice.UpdatePayment);
                // Here the invoice object is turned into text with ToString, whereas Post adds it
                // as an object.
                parameters.Add(objApiGlobalParameters.invoice, CustomerInvoiceHelper.BuildInvoiceJObject(paymentModel.Invoice, paymentModel.ChargeType, true).ToString());
            }

            await objApiGenericRequest.Get<WizardSummaryModel>(parameters);
            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> GetConfig()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiWizard + "getConfig");

            await objApiGenericRequest.Get<WizardConfigModel>();
            return objApiGenericRequest;
        }
    }
}
