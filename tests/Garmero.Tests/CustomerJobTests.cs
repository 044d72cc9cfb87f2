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
    [Collection("Core")]
    public class CustomerJobTests
    {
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
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Replace("\"creditBureauReportConfig\": {}",
                "\"creditBureauReportConfig\": {\"isAvailable\": true, \"naturalPersonFee\": 15}") + "}");
            await app.LogIn(email);
            app.Boot();
            Device.TakeErrors();
        }

        /// <summary>Taps the drawer row with this title (in the list the row is in).</summary>
        void Tap(string list, string title)
        {
            var rows = ((ViewGroup)Device.Find(list)).Children.Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();
            app.Run("item " + list + " " + rows.IndexOf(title));
        }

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
            app.Seed("{\"api/v2/customer/new\": {\"canEdit\": true}}");
            OpenNewCustomer();
            string screen = app.Run("type " + Edit + "name Maria Souza", "type " + Edit + "cpf_cnpj 52998224725", "type " + Edit + "email maria@exemplo.com",
                "type " + Edit + "mobile_phone 11987654321", "type " + Edit + "postal_code 01310100", "menu actionSave");

            Assert.StartsWith("activity: CustomerDetailViewActivity", screen);
            Assert.True(screen.Contains("\"529.982.247-25\""), screen);
            var saved = app.Server.Store.Get("api/v2/customer", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            Assert.Equal("52998224725", saved["cpfCnpj"].ToString());

            screen = app.Run("menu 2", "type " + Edit + "name Maria Lima", "menu actionSave");
            Assert.StartsWith("activity: CustomerDetailViewActivity", screen);
            Assert.Contains("\"Maria Lima\"", screen);

            var edited = app.Server.Store.Get("api/v2/customer", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            Assert.Equal("Maria Lima", edited["name"].ToString());
            Assert.Contains("customer_cpf_cnpj_text TextView \"529.982.247-25\"", app.Run("back"));
            Assert.StartsWith("activity: CustomerDetailViewActivity", app.Run("item list 0"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J17_InvalidCpfOrEmailIsRefusedOnTheScreen()
        {
            await Start();
            OpenNewCustomer();
            string screen = app.Run("type " + Edit + "name Maria Souza", "type " + Edit + "cpf_cnpj 12345678900", "menu actionSave");
            Assert.Contains("toast: \"Verifique CPF ou CNPJ\"", screen);

            screen = app.Run("type " + Edit + "cpf_cnpj 52998224725", "type " + Edit + "email maria@", "menu actionSave");
            Assert.Contains("toast: \"Verifique E-mail\"", screen);
            Assert.StartsWith("activity: CustomerDetailEditActivity", screen);
            Assert.Equal(0, app.Server.Store.Get("api/v2/customer", new System.Text.Json.Nodes.JsonObject()).Item2["totalCount"].GetValue<int>());
        }

        /// <summary>A logged user with the invoice module, the records given, on the drawer's invoices.</summary>
        async Task StartInvoices(string records)
        {
            app.Install();
            string email = app.SeedUser();
            app.Seed("{\"api/v2/user/getModulePermission\": {\"modules\": [\"admin\", \"financial\", \"commercial\", \"config\", \"invoice\"]},"
                + " \"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Replace("\"customerFeature\": {}", "\"customerFeature\": {\"invoice\": true}") + ", " + records + "}");
            await app.LogIn(email);
            app.Boot();
            app.Run("menu home");
            Tap("nav_tab_list", "Nota fiscal");
        }

        [Fact]
        public async Task J19_ListServiceInvoicesAndViewOne()
        {
            await StartInvoices("\"api/v2/customerInvoice\": [{\"status\": \"SCHEDULED\", \"value\": 100, \"serviceDescription\": \"Consultoria\", \"effectiveDate\": \"20/12/2026\","
                + " \"customerName\": \"Maria Souza\", \"number\": \"17\", \"taxes\": {\"iss\": 5}}]");

            string screen = app.Screen;
            Assert.Contains("invoice_customer_name_text_view TextView \"Maria Souza\"", screen);
            Assert.Contains("invoice_value_text_view TextView \"R$ 100,00\"", screen);

            screen = app.Run("item rv_customer_invoices 0");
            Assert.StartsWith("activity: CustomerInvoiceViewActivity", screen);
            Assert.Contains("\"Consultoria\"", screen);
            Assert.Contains("- TextView \"Agendada\"", screen);
        }

        [Fact]
        public async Task J21_AddAnInvoiceService()
        {
            await StartInvoices("\"api/v2/customerInvoice/municipalServices\": [{\"description\": \"Consultoria em tecnologia\"}]");

            string screen = app.Run("item tablayout_host_tabs 1", "click fab_add_customer_invoice_service", "click customer_invoice_service_detail_service_button",
                "item recycler_view 0", "type customer_invoice_service_detail_spn_text 1.07", "type customer_invoice_service_detail_description_text Consultoria mensal",
                "type customer_invoice_service_detail_iss_text 500", "menu actionSave");

            Assert.Contains("\"Serviço adicionado\"", screen);
            string sent = app.Server.Store.Get("api/v2/customerInvoiceServices", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0].ToJsonString();
            Assert.True(sent.Contains("\"Consultoria mensal\"") && sent.Contains("\"1.07\""), sent);
        }

        [Fact]
        public async Task J18_RequestACreditBureauReportForANewCpf()
        {
            await Start();
            app.Seed("{\"api/v2/creditBureauReport/requestWizardIndex\": {\"terms\": \"Autorizo a consulta.\", \"hasFirstRequestForFree\": true},"
                + " \"api/v2/creditBureauReport/new\": {\"downloadUrl\": \"" + app.Server.Url + "/relatorio.pdf\"}}");
            app.Run("menu home");
            Tap("nav_tab_list", "Área do cliente");
            Tap("subList", "Consulta Serasa");

            string screen = app.Run("click request_button", "click r_create_natural_person_customer", "click bt_credit_bureau_report_advance",
                "click r_customer_not_registered", "type et_customer_cpf_cnpj 52998224725", "click ss_credit_bureau_report_state_search",
                "type fl_credit_bureau_report_request_step_host Paulo", "item fl_credit_bureau_report_request_step_host 0",
                "click bt_credit_bureau_report_advance", "click advance_button", "click advance_button", "check consent_checkbox", "click advance_button");

            Assert.Contains("\"Consulta de CPF concluída\"", screen);
            var sent = app.Server.Store.Get("api/v2/creditBureauReport", new System.Text.Json.Nodes.JsonObject()).Item2["data"][0];
            Assert.Equal("52998224725", sent["cpfCnpj"].ToString());
            Assert.Equal("SP", sent["state"].ToString());
            Assert.Empty(Device.TakeErrors());
        }
    }
}
