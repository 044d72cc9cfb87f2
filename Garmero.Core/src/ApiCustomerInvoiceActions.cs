/*
 * Drives the customer invoice endpoint: creating invoices, listing them with date filters,
 * previewing and applying updates, and previewing a new invoice. It also reads, cancels and
 * authorizes single invoices and looks up municipal services. Request bodies are built as
 * JsonObject instances, with CustomerInvoiceHelper supplying the shared invoice, fiscal config and
 * tax sections. Create branches on the kind of invoice in CreateInvoiceModel and sends
 * subscription invoices to ApiSubscriptionActions instead. Every method returns the awaited
 * ApiGenericRequest, so the caller reads the result from it.
 */
using Garmero.Core.Managers.Segment.Trackers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiCustomerInvoiceActions
    {
        public static async Task<ApiGenericRequest> Create(CreateInvoiceModel createInvoiceModel)
        {
            // Subscription invoices are handed off as a whole. The result of
            // ApiSubscriptionActions.InvoiceSettings is returned directly, so none of the code
            // below, including tracking, runs for them.
            if (createInvoiceModel.IsSubscription)
            {
                return await ApiSubscriptionActions.InvoiceSettings(createInvoiceModel);
            }

            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice);

            // The helper's output for the wizard data and charge type forms the base body, and at
            // most one link block is then added on top.
            var customerInvoice = new JsonObject(CustomerInvoiceHelper.BuildInvoiceJObject(createInvoiceModel.WizardInvoiceModel, createInvoiceModel.ChargeType));

            // Checks run in the order payment, installment, standalone, so a model flagged as more
            // than one kind gets only the first match. If no flag is set, the base body is posted
            // with nothing added. Standalone invoices instead carry the customer id, the wizard
            // value and an API-formatted effective date.
            if (createInvoiceModel.IsPayment)
            {
                customerInvoice.AddAttribute(globalParam.payment, createInvoiceModel.PaymentModel.Id);
            }
            else if (createInvoiceModel.IsInstallment)
            {
                customerInvoice.AddAttribute(globalParam.installment, createInvoiceModel.InstallmentModel.Id);
            }
            else if (createInvoiceModel.IsStandalone)
            {
                customerInvoice.AddAttribute(globalParam.customer, createInvoiceModel.WizardInvoiceModel.CustomerAccount.Id);
                customerInvoice.AddAttribute(globalParam.value, createInvoiceModel.WizardInvoiceModel.InvoiceValue);
                customerInvoice.AddAttribute(globalParam.effectiveDate, DateFormat.GetDateStringFormattedToAPI(createInvoiceModel.WizardInvoiceModel.Config.EffectiveDate));
            }

            await objApiGenericRequest.Post<CustomerInvoiceModel>(customerInvoice);

            // Creation is tracked only when ResponseRequest is true.
            if (objApiGenericRequest.ResponseRequest)
            {
                SegmentInvoiceTracker.TrackInvoiceCreated(false, objApiGenericRequest);
            }
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> List(int offset, int limit, Map search)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice);

            // Unlike ApiCustomerActions.List, search may be null here. In that case paging is the
            // only query content.
            Dictionary<string, object> searchMap = search?.GetNotNullValues() ?? new Dictionary<string, object>();

            // Both effective date bounds are rewritten with DateFormat.GetDateStringFormattedToAPI
            // before sending. The ?. passes null through when the stored value is null.
            if (searchMap.ContainsKey(CustomerInvoiceFilterKeys.EFFECTIVE_DATE_GE))
            {
                var dueDateStr = searchMap[CustomerInvoiceFilterKeys.EFFECTIVE_DATE_GE]?.ToString();
                searchMap[CustomerInvoiceFilterKeys.EFFECTIVE_DATE_GE] = DateFormat.GetDateStringFormattedToAPI(dueDateStr);
            }

            if (searchMap.ContainsKey(CustomerInvoiceFilterKeys.EFFECTIVE_DATE_LE))
            {
                var dueDateStr = searchMap[CustomerInvoiceFilterKeys.EFFECTIVE_DATE_LE]?.ToString();
                searchMap[CustomerInvoiceFilterKeys.EFFECTIVE_DATE_LE] = DateFormat.GetDateStringFormattedToAPI(dueDateStr);
            }

            // Add throws ArgumentException if the Map already held offset or limit keys, so paging
            // must come only from the arguments.
            searchMap.Add(globalParam.offSet, offset);
            searchMap.Add(globalParam.limit, limit);

            await objApiGenericRequest.List<CustomerInvoiceModel>(searchMap);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Update(CustomerInvoiceModel customerInvoiceModel, bool updatePaymentValue)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            // Taxes on the model must be non-null. This body matches GetUpdateSummary's field for
            // field, plus updatePayment, so the preview and the real update stay comparable only
            // while both build the same fields.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, customerInvoiceModel.Id, "update");

            var taxes = new JsonObject();
            taxes.AddAttribute(globalParam.retainIss, customerInvoiceModel.Taxes.RetainIss);
            taxes.AddAttribute(globalParam.iss, customerInvoiceModel.Taxes.Iss);
            taxes.AddAttribute(globalParam.cofins, customerInvoiceModel.Taxes.Cofins);
            taxes.AddAttribute(globalParam.csll, customerInvoiceModel.Taxes.Csll);
            taxes.AddAttribute(globalParam.inss, customerInvoiceModel.Taxes.Inss);
            taxes.AddAttribute(globalParam.ir, customerInvoiceModel.Taxes.Ir);
            taxes.AddAttribute(globalParam.pis, customerInvoiceModel.Taxes.Pis);

            var json = new JsonObject();
            json.AddAttribute(globalParam.serviceDescription, customerInvoiceModel.ServiceDescription);
            json.AddAttribute(globalParam.observations, customerInvoiceModel.Observations);
            json.AddAttribute(globalParam.value, customerInvoiceModel.Value);
            json.AddAttribute(globalParam.deductions, customerInvoiceModel.Deductions);
            json.AddAttribute(globalParam.effectiveDate, DateFormat.GetDateStringFormattedToAPI(customerInvoiceModel.EffectiveDate));
            json.AddAttribute(globalParam.updatePayment, updatePaymentValue);

            // Taxes are nested as a map produced by BuildMap rather than flattened into the
            // top-level attributes.
            json.AddAttribute(globalParam.taxes, taxes.BuildMap());

            await objApiGenericRequest.Post<CustomerInvoiceModel>(json);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetUpdateSummary(CustomerInvoiceModel customerInvoiceModel)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            // Builds the same body as Update without updatePayment, posts it to the
            // getUpdateSummary segment of the invoice id, and reads the result as
            // CustomerInvoiceUpdateSummaryModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, customerInvoiceModel.Id, "getUpdateSummary");

            var taxes = new JsonObject();
            taxes.AddAttribute(globalParam.retainIss, customerInvoiceModel.Taxes.RetainIss);
            taxes.AddAttribute(globalParam.iss, customerInvoiceModel.Taxes.Iss);
            taxes.AddAttribute(globalParam.cofins, customerInvoiceModel.Taxes.Cofins);
            taxes.AddAttribute(globalParam.csll, customerInvoiceModel.Taxes.Csll);
            taxes.AddAttribute(globalParam.inss, customerInvoiceModel.Taxes.Inss);
            taxes.AddAttribute(globalParam.ir, customerInvoiceModel.Taxes.Ir);
            taxes.AddAttribute(globalParam.pis, customerInvoiceModel.Taxes.Pis);

            var json = new JsonObject();
            json.AddAttribute(globalParam.serviceDescription, customerInvoiceModel.ServiceDescription);
            json.AddAttribute(globalParam.observations, customerInvoiceModel.Observations);
            json.AddAttribute(globalParam.value, customerInvoiceModel.Value);
            json.AddAttribute(globalParam.deductions, customerInvoiceModel.Deductions);
            json.AddAttribute(globalParam.effectiveDate, DateFormat.GetDateStringFormattedToAPI(customerInvoiceModel.EffectiveDate));
            json.AddAttribute(globalParam.taxes, taxes.BuildMap());

            await objApiGenericRequest.Post<CustomerInvoiceUpdateSummaryModel>(json);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetSaveSummary(CreateInvoiceModel createInvoiceModel)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            // Posts to the getSaveSummary segment with no invoice id, since the invoice does not
            // exist yet, and reads a WizardInvoiceSummaryModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, "getSaveSummary");

            var json = new JsonObject();
            // The link is chosen by which model is present, in the order payment, installment,
            // subscription. Unlike Create, this goes by non-null models rather than the Is flags,
            // and subscriptions are included here.
            if (createInvoiceModel.PaymentModel.IsNotNull())
            {
                json.AddAttribute(globalParam.payment, createInvoiceModel.PaymentModel.Id);
            }
            else if (createInvoiceModel.InstallmentModel.IsNotNull())
            {
                json.AddAttribute(globalParam.installment, createInvoiceModel.InstallmentModel.Id);
            }
            else if (createInvoiceModel.SubscriptionModel.IsNotNull())
            {
                json.AddAttribute(globalParam.subscription, createInvoiceModel.SubscriptionModel.Id);
            }

            json.AddAttribute(globalParam.observations, createInvoiceModel.WizardInvoiceModel.AdditionalObservations);
            // Standalone invoices take the wizard's InvoiceValue as value, and others take the
            // model's own Value. The invoiceValue field below always carries the wizard amount, so
            // for standalone invoices both fields hold the same number.
            if (createInvoiceModel.IsStandalone)
            {
                json.AddAttribute(globalParam.value, createInvoiceModel.WizardInvoiceModel.InvoiceValue);
            }
            else
            {
                json.AddAttribute(globalParam.value, createInvoiceModel.Value);
            }
            json.AddAttribute(globalParam.deductions, createInvoiceModel.WizardInvoiceModel.Deductions);
            // Service must be non-null. Its Name is used when not null, otherwise
            // MunicipalServiceDescription.
            json.AddAttribute(globalParam.serviceName, createInvoiceModel.WizardInvoiceModel.Service.Name ?? createInvoiceModel.WizardInvoiceModel.Service.MunicipalServiceDescription);
            json.AddAttribute(globalParam.invoiceValue, createInvoiceModel.WizardInvoiceModel.InvoiceValue);
            // The effective date is added under a literal key, exactly as stored on the config,
            // without passing through DateFormat as it does in Create.
            json.AddAttribute("effectiveDate", createInvoiceModel.WizardInvoiceModel.Config.EffectiveDate);
            // The fiscal config and tax sections come from the same helper that builds Create's
            // base body, so the preview and the creation share their construction.
            json.AddAttribute(globalParam.fiscalConfig, CustomerInvoiceHelper.BuildFiscalConfigJObject(createInvoiceModel.WizardInvoiceModel, createInvoiceModel.ChargeType));
            json.AddAttribute(globalParam.taxes, CustomerInvoiceHelper.BuildTaxInfoJObject(createInvoiceModel.WizardInvoiceModel));

            await objApiGenericRequest.Post<WizardInvoiceSummaryModel>(json);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Get(string customerInvoiceId)
        {
            // The id goes into the path, and the response is read as CustomerInvoiceModel.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, customerInvoiceId);
            await objApiGenericRequest.Get<CustomerInvoiceModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Cancel(CustomerInvoiceModel customerInvoiceModel)
        {
            // Posts with no body to the cancel segment of the invoice id and reads the invoice
            // back.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, customerInvoiceModel.Id, "cancel");
            await objApiGenericRequest.Post<CustomerInvoiceModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Synchronize(CustomerInvoiceModel customerInvoiceModel)
        {
            // Posts with no body to the authorize segment of the invoice id and reads the invoice
            // back.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, customerInvoiceModel.Id, "authorize");
            await objApiGenericRequest.Post<CustomerInvoiceModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> MunicipalOptions(String descriptionFilter)
        {
            // Lists InvoiceMuncipalServiceModel entries from the municipalServices segment,
            // sending descriptionFilter as the description parameter even when it is null.
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiCustomerInvoice, "municipalServices");
            ApiGlobalParameters globalParam = new ApiGlobalParameters();

            System.Collections.Generic.Dictionary<string, object> searchMap = new System.Collections.Generic.Dictionary<string, object>()
            {
                { globalParam.description, descriptionFilter},
            };

            await objApiGenericRequest.List<InvoiceMuncipalServiceModel>(searchMap);
            return objApiGenericRequest;
        }
    }
}
