// Jobs of the customer area from the app's start (J17 customers, J18 credit bureau report), booted
// as examples/Start does against the server stand-in: a logged user on NavigationActivity, then the drawer.
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using Android.Widget;
using Garmero.Droid;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// These tests share the Core collection's fixtures, so each one starts with app.Install to get
    /// an empty store and a fresh install.
    /// </summary>
    [Collection("Core")]
    public class CustomerJobTests
    {
        /// <summary>
        /// Field ids on the customer edit form are this prefix plus the field name, as in Edit +
        /// "name".
        /// </summary>
        const string Edit = "activity_customer_detail_edit_edittext_";

        readonly AppFixture app;

        public CustomerJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// A logged user with credit bureau reports available; returns the drawer's screen.
        /// </summary>
        async Task Start()
        {
            app.Install();
            string email = app.SeedUser();
            // String.Replace needs the exact text "creditBureauReportConfig": {} from
            // AppFixture.AccountConfig. If that spacing changes, nothing is replaced and the
            // seeded config silently keeps the empty object.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Replace("\"creditBureauReportConfig\": {}",
                "\"creditBureauReportConfig\": {\"isAvailable\": true, \"naturalPersonFee\": 15}") + "}");
            // LogIn stores the session in the shared settings before Boot, so the started app
            // already has a current user.
            await app.LogIn(email);
            app.Boot();
            // Errors recorded during the boot are taken and dropped, so each test's later
            // Assert.Empty covers only its own steps.
            Device.TakeErrors();
        }

        /// <summary>Taps the drawer row with this title (in the list the row is in).</summary>
        void Tap(string list, string title)
        {
            // Rows are matched by the text of their texto view. An absent title makes IndexOf
            // return -1, and the item command then gets that index.
            var rows = ((ViewGroup)Device.Find(list)).Children.Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();
            app.Run("item " + list + " " + rows.IndexOf(title));
        }

        /// <summary>
        /// The path to the new-customer form is the home menu, the customer area row, its Clientes
        /// sub-row, then the add button.
        /// </summary>
        void OpenNewCustomer()
        {
            app.Run("menu home");
            Tap("nav_tab_list", "Área do cliente");
            Tap("subList", "Clientes");
            app.Run("click fab");
        }

        [Fact]
        public async Task J17_CreateACustomerThenViewAndEditIt()
        {
            await Start();
            // Seeds the server's reply for a new customer, with canEdit set, before the form is
            // opened.
            app.Seed("{\"api/v2/customer/new\": {\"canEdit\": true}}");
            OpenNewCustomer();
            // The CPF, phone and postal code are typed as bare digits.
            string screen = app.Run("type " + Edit + "name Maria Souza", "type " + Edit + "cpf_cnpj 52998224725", "type " + Edit + "email maria@exemplo.com",
                "type " + Edit + "mobile_phone 11987654321", "type " + Edit + "postal_code 01310100", "menu actionSave");

            Assert.StartsWith("activity: CustomerDetailViewActivity", screen);
            // The view shows the CPF formatted, so 52998224725 appears as 529.982.247-25, while
            // the record sent keeps the bare digits, as the next lines check.
            Assert.True(screen.Contains("\"529.982.247-25\""), screen);
            // Item2 of the store's Get is the reply body. data[0] is this customer because Install
            // emptied the store.
            var saved = app.Server.Store.Get("api/v2/customer", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            Assert.Equal("52998224725", saved["cpfCnpj"].ToString());

            // menu 2 opens the edit form again, and only the name changes before saving.
            screen = app.Run("menu 2", "type " + Edit + "name Maria Lima", "menu actionSave");
            Assert.StartsWith("activity: CustomerDetailViewActivity", screen);
            Assert.Contains("\"Maria Lima\"", screen);

            var edited = app.Server.Store.Get("api/v2/customer", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            Assert.Equal("Maria Lima", edited["name"].ToString());
            // Going back reaches the customer list, whose row shows the formatted CPF; its first
            // item opens the view again.
            Assert.Contains("customer_cpf_cnpj_text TextView \"529.982.247-25\"", app.Run("back"));
            Assert.StartsWith("activity: CustomerDetailViewActivity", app.Run("item list 0"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J17_InvalidCpfOrEmailIsRefusedOnTheScreen()
        {
            await Start();
            OpenNewCustomer();
            // No e-mail has been typed yet, and the CPF check is what refuses this save.
            string screen = app.Run("type " + Edit + "name Maria Souza", "type " + Edit + "cpf_cnpj 12345678900", "menu actionSave");
            Assert.Contains("toast: \"Verifique CPF ou CNPJ\"", screen);

            // With a valid CPF, the incomplete e-mail is refused next. The form stays open, and a
            // totalCount of 0 in the store shows that nothing was posted.
            screen = app.Run("type " + Edit + "cpf_cnpj 52998224725", "type " + Edit + "email maria@", "menu actionSave");
            Assert.Contains("toast: \"Verifique E-mail\"", screen);
            Assert.StartsWith("activity: CustomerDetailEditActivity", screen);
            Assert.Equal(0, app.Server.Store.Get("api/v2/customer", new System.Text.Json.Nodes.JsonObject()).Item2["totalCount"].GetValue<int>());
        }

        /// <summary>
        /// A logged user with the invoice module and valid fiscal info (as the server holds them
        /// once the account's fiscal data is sent), the records given, on the drawer row given.
        /// </summary>
        async Task StartInvoices(string records, string row = "Nota fiscal")
        {
            app.Install();
            string email = app.SeedUser();
            // The module list adds invoice, and the config turns on customerFeature.invoice and a
            // valid-fiscal-info invoiceConfig. The records argument is spliced in as raw members
            // of this JSON object, so it must be one or more "path": value pairs without braces;
            // an empty string leaves a trailing comma that JsonNode.Parse rejects.
            app.Seed("{\"api/v2/user/getModulePermission\": {\"modules\": [\"admin\", \"financial\", \"commercial\", \"config\", \"invoice\"]},"
                + " \"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Replace("\"customerFeature\": {}", "\"customerFeature\": {\"invoice\": true}")
                    .Replace("\"invoiceConfig\": {}", "\"invoiceConfig\": {\"hasValidFiscalInfo\": true, \"daysBeforePaymentDueDateForEffectiveDate\": [5, 10, 15]}") + ", "
                + "\"api/v2/customerFiscalConfig\": {\"estimatedTaxesType\": \"NONE\", \"defaultExtraObservations\": \"Serviço prestado conforme contrato\"}, " + records + "}");
            await app.LogIn(email);
            app.Boot();
            app.Run("menu home");
            // Opens the drawer row that was passed in, which is Nota fiscal unless the test names
            // another.
            Tap("nav_tab_list", row);
        }

        [Fact]
        public async Task J20_IssueAnInvoiceForACharge()
        {
            // Opens Cobranças instead and seeds two municipal services, one pending BOLETO charge
            // that can be invoiced, and the reply for a new invoice.
            await StartInvoices("\"api/v2/customerInvoice/municipalServices\": [{\"description\": \"Desenvolvimento de software\"}, {\"description\": \"Consultoria em tecnologia\", \"issTax\": 2}], \"api/v2/payment\": [{\"value\": 250.0,"
                + " \"description\": \"Mensalidade de dezembro\", \"billingType\": \"BOLETO\", \"status\": \"PENDING\", \"dueDate\": \"20/12/2026\", \"canBeInvoiced\": true, \"paymentDunningInfo\": {},"
                + " \"customer\": {\"id\": \"c1\", \"name\": \"Carla Mendes\"}}], \"api/v2/customerInvoice/new\": {\"status\": \"SCHEDULED\", \"effectiveDate\": \"20/12/2026\", \"value\": 250}", "Cobranças");

            // From the first charge in the list, item 5 of its action menu starts the invoice. The
            // service is searched by name, IR is typed as 150, no deductions are entered, and the
            // due-date option is chosen.
            string screen = app.Run("item subList 0", "item paymentRecyclerView 0", "click fabMenu", "item fabMenu 5", "click invoice_service_picker_service_text",
                "type search_src_text Consultoria em tecnologia", "item recycler_view 1", "type invoice_taxes_input_ir 150", "type edtDeductions 0", "click on_due_date_radio", "click btnProceed");
            Assert.StartsWith("activity: CreateInvoiceSummaryActivity", screen);

            screen = app.Run("click button_sync");
            Assert.StartsWith("activity: CustomerInvoiceViewActivity", screen);
            // The IR typed as 150 shows as 1,50% and is sent as 1.5.
            Assert.Contains("\"1,50%\"", screen);
            var sent = app.Server.Store.Get("api/v2/customerInvoice", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            // The invoice sent points at the id the store gave the seeded charge.
            Assert.Equal(app.Server.Store.Get("api/v2/payment", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0]["id"].ToString(), sent["payment"].ToString());
            // Four sent fields are joined into one string so that a failure shows them all.
            // Choosing the due-date option gives BEFORE_PAYMENT_DUE_DATE with 0 days before the
            // due date.
            Assert.Equal("BEFORE_PAYMENT_DUE_DATE|0|Consultoria em tecnologia|1.5", $"{sent["fiscalConfig"]["invoiceCreationPeriod"]}|{sent["fiscalConfig"]["daysBeforeDueDate"]}|{sent["customerProduct"]["municipalServiceDescription"]}|{sent["taxes"]["ir"]}");
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J19_ListServiceInvoicesViewOneAndCancelIt()
        {
            await StartInvoices("\"api/v2/customerInvoice\": [{\"status\": \"SCHEDULED\", \"value\": 100, \"serviceDescription\": \"Consultoria\", \"effectiveDate\": \"20/12/2026\","
                + " \"customerName\": \"Maria Souza\", \"number\": \"17\", \"taxes\": {\"iss\": 5}, \"canBeCanceled\": true, \"canBeUpdated\": true, \"canEdit\": true}]");

            // StartInvoices ends on the invoice list, which shows the seeded invoice's customer
            // and its value of 100 as R$ 100,00.
            string screen = app.Screen;
            Assert.Contains("invoice_customer_name_text_view TextView \"Maria Souza\"", screen);
            Assert.Contains("invoice_value_text_view TextView \"R$ 100,00\"", screen);

            screen = app.Run("item rv_customer_invoices 0");
            Assert.StartsWith("activity: CustomerInvoiceViewActivity", screen);
            Assert.Contains("\"Consultoria\"", screen);
            // The SCHEDULED status is shown as Agendada.
            Assert.Contains("- TextView \"Agendada\"", screen);

            // An edit made on its own screen is sent from the invoice's view, whose Salvar shows once back;
            // the edit screen's refusal (a snackbar in its window) is not on the view.
            screen = app.Run("click invoice_details_informations_view/imageEditLayout", "type customer_invoice_information_edit_customer_invoice_description Consultoria de dezembro",
                "type customer_invoice_information_edit_deductions 50000", "menu actionSave");
            // A deduction typed as 50000 is refused because it is above the invoice's value of
            // 100; with 0 the edit screen saves with no snackbar.
            Assert.Contains("snackbar: snackbar_body_text=\"O valor das deduções não pode ser superior ao valor da nota fiscal\"", screen);
            Assert.DoesNotContain("snackbar:", app.Run("type customer_invoice_information_edit_deductions 0", "menu actionSave"));
            // The save to the server is made from the view: Salvar, confirm the dialog, then go
            // back and reopen the first invoice.
            app.Run("menu actionSave", "click positive", "back", "item rv_customer_invoices 0");
            var id = app.Server.Store.Get("api/v2/customerInvoice", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0]["id"];
            // The edit reaches the store under the invoice's own update path, which is built from
            // the id the store gave it.
            Assert.Equal("Consultoria de dezembro", app.Server.Store.Get($"api/v2/customerInvoice/{id}/update", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0]["serviceDescription"].ToString());

            // Item 1 of the icons menu asks for the cancel confirmation.
            Assert.Contains("positive Button \"Sim, cancelar\"", app.Run("click invoice_details_icons_menu", "item invoice_details_icons_menu 1"));
            screen = app.Run("click positive");
            Assert.Contains("snackbar: snackbar_body_text=\"Nota fiscal cancelada\"", screen);
            var invoice = app.Server.Store.Get("api/v2/customerInvoice", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            // The store's record lists both actions made on it, the update and then the cancel.
            Assert.Equal("[\"update\",\"cancel\"]", invoice["actions"].ToJsonString());
        }

        [Fact]
        public async Task J21_AddAnInvoiceService()
        {
            // Only one municipal service is seeded. Tab 1 of the invoice area holds the services,
            // and its add button opens the service form.
            await StartInvoices("\"api/v2/customerInvoice/municipalServices\": [{\"description\": \"Consultoria em tecnologia\"}]");

            // Without the municipal service list enabled for the account the code is typed (the picker stays hidden).
            string screen = app.Run("item tablayout_host_tabs 1", "click fab_add_customer_invoice_service", "type customer_invoice_service_detail_spn_text 1.07", "type customer_invoice_service_detail_description_text Consultoria mensal",
                "type customer_invoice_service_detail_iss_text 500", "menu actionSave");

            Assert.Contains("\"Serviço adicionado\"", screen);
            string sent = app.Server.Store.Get("api/v2/customerInvoiceServices", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0].ToJsonString();
            // The service code is sent as the text 1.07, exactly as typed.
            Assert.True(sent.Contains("\"Consultoria mensal\"") && sent.Contains("\"1.07\""), sent);
        }

        [Fact]
        public async Task J21_FiscalSettingsSaved()
        {
            // The only extra record is an empty reply for the fiscal-use validation path.
            await StartInvoices("\"api/v2/customerFiscalInfo/validateFiscalUse\": {}");

            // Tab 3 holds the fiscal settings. Spinner position 2 is sent as CUSTOM, 1250 typed
            // gives 12,50% on screen and 12.50 sent, and the checked INSS switch is sent as true.
            string screen = app.Run("item tablayout_host_tabs 3", "select customer_fiscal_config_estimated_taxes_spinner 2",
                "type input_text_customer_fiscal_config_estimated_taxes 1250", "check customer_fiscal_config_default_inss_switch", "menu actionSave");

            Assert.Contains("\"Configuração fiscal salva\"", screen);
            Assert.Contains("\"Impostos estimados: 12,50%\"", screen);
            // The settings form stays hidden (not laid out) until its data loads: its spinner reports no selection before.
            Assert.Empty(Device.TakeErrors());
            var saved = app.Server.Store.Get("api/v2/customerFiscalConfig", new System.Text.Json.Nodes.JsonObject()).Item2;
            Assert.Equal("CUSTOM|12.50|true", $"{saved["estimatedTaxesType"]}|{saved["estimatedTaxesPercentage"]}|{saved["includeDefaultRetainedInssDescription"]}");
        }

        [Fact]
        public async Task J18_RequestACreditBureauReportForANewCpf()
        {
            await Start();
            // Seeds the wizard's start with its terms and a free first request, plus a report
            // download address on the test server.
            app.Seed("{\"api/v2/creditBureauReport/requestWizardIndex\": {\"terms\": \"Autorizo a consulta.\", \"hasFirstRequestForFree\": true},"
                + " \"api/v2/creditBureauReport/new\": {\"downloadUrl\": \"" + app.Server.Url + "/relatorio.pdf\"}}");
            app.Run("menu home");
            Tap("nav_tab_list", "Área do cliente");
            Tap("subList", "Consulta Serasa");

            // The request goes through natural person, not yet a customer, then a CPF; 12345678900
            // is refused on the field before the next step.
            string screen = app.Run("click request_button", "click r_create_natural_person_customer", "click bt_credit_bureau_report_advance",
                "click r_customer_not_registered", "type et_customer_cpf_cnpj 12345678900", "click bt_credit_bureau_report_advance");
            Assert.Contains("error \"O CPF informado é inválido.\"", screen);

            // The state is found by typing Paulo and taking the first result, which is sent as SP.
            // The advance clicks and the consent check then finish the request.
            screen = app.Run("type et_customer_cpf_cnpj 52998224725", "click ss_credit_bureau_report_state_search",
                "type fl_credit_bureau_report_request_step_host Paulo", "item fl_credit_bureau_report_request_step_host 0",
                "click bt_credit_bureau_report_advance", "click advance_button", "click advance_button", "check consent_checkbox", "click advance_button");

            Assert.Contains("\"Consulta de CPF concluída\"", screen);
            var sent = app.Server.Store.Get("api/v2/creditBureauReport", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            Assert.Equal("52998224725", sent["cpfCnpj"].ToString());
            Assert.Equal("SP", sent["state"].ToString());
            Assert.Empty(Device.TakeErrors());

            // A person type changed on going back: the client search offers clients of the new one.
            app.Seed("{\"api/v2/customer\": [{\"name\": \"Padaria Sol Ltda\", \"cpfCnpj\": \"11222333000181\", \"personType\": \"JURIDICA\"}]}");
            // After closing the finished report, a new request picks natural person, goes back,
            // switches to legal person and searches registered customers. The seeded JURIDICA
            // customer must then be listed.
            screen = app.Run("click ctv_credit_bureau_report_close", "click request_button", "click r_create_natural_person_customer", "click bt_credit_bureau_report_advance", "back",
                "click r_create_legal_person_customer", "click bt_credit_bureau_report_advance", "click r_customer_already_registered", "click s_customer_search", "type fl_credit_bureau_report_request_step_host Padaria Sol Ltda");
            Assert.Contains("name TextView \"Padaria Sol Ltda\"", screen);
        }
    }
}
