// Charge jobs from the app's start (J10–J16): a logged user on NavigationActivity opens the
// drawer and creates, lists and views charges.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.Host;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Runs the charge jobs through the whole app. Start seeds a new user's account with charge
    /// limits and the wizard's earliest due date, logs in, boots on NavigationActivity and opens
    /// the drawer. Each test then picks a drawer row by index and walks the screens with device
    /// commands. Tests check the rendered screen text and read the server's store back (charges,
    /// installment plans, subscriptions, links, card and cash payments) to prove what the app sent.
    /// Shared records such as Payments are varied with string Replace, and some tests seed again
    /// mid-test to change the server's answers.
    /// </summary>
    [Collection("Core")]
    public class ChargeJobTests
    {
        // Drawer rows of a user with the admin, financial, commercial and config modules.
        const string ChargeNow = "item nav_tab_list 3", NewCharge = "item nav_tab_list 4", CreateLink = "item nav_tab_list 5", Charges = "item nav_tab_list 7", Installments = "item nav_tab_list 8", Subscriptions = "item nav_tab_list 9";

        /// <summary>
        /// Two charges: a pending 250 boleto and a received 90 card charge. Tests add fields by
        /// replacing the text PENDING plus a comma, which only the first charge's status matches,
        /// so only that charge changes.
        /// </summary>
        const string Payments = "{\"api/v2/payment\": ["
            + "{\"object\": \"payment\", \"value\": 250.0, \"description\": \"Mensalidade de dezembro\", \"billingType\": \"BOLETO\", \"status\": \"PENDING\", \"dueDate\": \"20/12/2026\", \"paymentDunningInfo\": {}, \"customer\": {\"id\": \"c1\", \"name\": \"Carla Mendes\"}},"
            + "{\"object\": \"payment\", \"value\": 90.0, \"description\": \"Aula avulsa\", \"billingType\": \"CREDIT_CARD\", \"status\": \"RECEIVED\", \"dueDate\": \"05/12/2026\", \"paymentDunningInfo\": {}, \"customer\": {\"id\": \"c2\", \"name\": \"Diego Rocha\"}}]}";

        readonly AppFixture app;

        public ChargeJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// A new user's account (charge limits in its config, the wizard's config) plus records,
        /// logged in, on NavigationActivity with the drawer open.
        /// </summary>
        async Task Start(string records = null)
        {
            // Starts clean each time, since every test in the collection shares the fixture.
            app.Install();
            var email = app.SeedUser();
            // Copies the base config to add limits: 5 is the floor that the minimum-value toasts
            // in J10 and J15 quote.
            var config = JsonNode.Parse(AppFixture.AccountConfig).AsObject();
            config["minPaymentValue"] = 5;
            config["maxPaymentValue"] = 100000;
            config["maxInstallmentCount"] = 12;
            // Makes today the earliest due date, in dd/MM/yyyy; Seed takes text, so the object is
            // serialized. J10 later moves the date to tomorrow.
            app.Seed(new JsonObject
            {
                ["api/v2/account/getAccountConfig"] = config,
                ["api/v2/wizard/getConfig"] = new JsonObject { ["minimumDueDateToBeRegistered"] = DateTime.Today.ToString("dd/MM/yyyy") },
            }.ToJsonString());
            // Records are seeded after the base config, so a test's own getAccountConfig, as in
            // J13, is seeded last.
            if (records != null)
                app.Seed(records);
            await app.LogIn(email);
            // The kept session lets the boot skip the log-in and land on NavigationActivity; menu
            // home then opens the drawer.
            Assert.StartsWith("activity: NavigationActivity", app.Boot());
            app.Run("menu home");
        }

        [Fact]
        public async Task J10_WizardSendsTheNewChargeAndOpensItThenRefusesAnEmptyValueOrAPastDueDate()
        {
            await Start();
            // The fine is typed as 200 and reads back as 2,00% because the field takes its digits
            // as cents.
            app.Run(NewCharge, "type valueText 150,00", "type nameText Bruno Lima", "type cpfCnpjText 52998224725",
                "type descriptionText Aula de violão", "type fineValueText 200", "click btnContinue");
            // Continuing past the wizard's next step reaches the summary, where finalizing sends
            // the charge.
            Assert.StartsWith("activity: WizardSummaryActivity", app.Run("click continue_button"));
            var screen = app.Run("click wizarSummaryFinalizeButton");

            // The server makes the charge of the wizard's fields, for a new customer of the name typed.
            var charge = app.Server.Store.Get("api/v2/payment", new JsonObject()).Item2["data"].AsArray().Single();
            // Single fails unless exactly one charge exists, so the wizard sent it once, with the
            // value 150.
            Assert.Equal(150m, charge["value"].GetValue<decimal>());
            // A wizard charge with neither installments nor recurrence is stored as DETACHED, for
            // a customer named as typed.
            Assert.Equal("Bruno Lima|BOLETO|DETACHED", $"{charge["customer"]["name"]}|{charge["billingType"]}|{charge["chargeType"]}");
            Assert.StartsWith("activity: PaymentViewActivity", screen);
            Assert.Contains("display_text CustomTextView \"R$ 150,00\"", screen);
            Assert.Contains("display_text CustomTextView \"Bruno Lima\"", screen);
            Assert.Contains("display_text CustomTextView \"2,00%\"", screen); // the fine typed, read back as the charge's fine

            // The server registers due dates from tomorrow on: the wizard's date, today, is refused.
            var tomorrow = DateTime.Today.AddDays(1).ToString("dd/MM/yyyy");
            // Moves the server's earliest due date to tomorrow, while the wizard's date still
            // defaults to today.
            app.Seed(new JsonObject { ["api/v2/wizard/getConfig"] = new JsonObject { ["minimumDueDateToBeRegistered"] = tomorrow } }.ToJsonString());
            // In a new wizard with nothing typed, the value floor of 5 stops it first.
            Assert.Contains("toast: \"O valor mínimo é R$ 5,00\"", app.Run("back", "menu home", NewCharge, "click btnContinue"));
            // With a valid value typed, the due date is the next thing checked, against the
            // re-seeded minimum.
            Assert.Contains($"toast: \"O vencimento deve ser a partir de {tomorrow}\"", app.Run("type valueText 150,00", "click btnContinue"));
        }

        [Fact]
        public async Task J14_ChargeOpensWithItsValueThenItsInformationAndFineAreEdited()
        {
            // Makes only the first, pending charge editable, with a fine of 2 percent.
            await Start(Payments.Replace("\"PENDING\",", "\"PENDING\", \"canEdit\": true, \"fine\": {\"value\": 2.0, \"type\": \"PERCENTAGE\"},"));
            // Opens the charges list, its first tab and its first row, the 250 charge.
            var screen = app.Run(Charges, "item subList 0", "item paymentRecyclerView 0");
            Assert.StartsWith("activity: PaymentViewActivity", screen);
            Assert.Contains("\"R$ 250,00\"", screen);
            Assert.Contains("\"Mensalidade de dezembro\"", screen);
            Assert.Contains("\"Envio não agendado\"", screen); // a boleto not sent by post says so

            // The information card's edit button opens its editor, which still shows the postal
            // sending status.
            Assert.Contains("\"Envio não agendado\"", app.Run("click paymentInformationView/imageEditLayout"));
            // Saving asks for confirmation; positive accepts it and returns to the charge with the
            // new description.
            screen = app.Run("type paymentInformationEditDescriptionEditText Mensalidade de janeiro", "menu actionSave", "click positive");
            Assert.StartsWith("activity: PaymentViewActivity", screen);
            Assert.Contains("\"Mensalidade de janeiro\"", screen);

            // A fine typed as 500 is 5,00 percent under the cents reading; the store shows it
            // replaced the seeded 2.0 and kept PERCENTAGE.
            app.Run("click paymentInterestView/imageEditLayout", "type fine_value_text 500", "menu actionSave", "click positive");
            var stored = app.Server.Store.Get("api/v2/payment", new JsonObject()).Item2["data"][0];
            Assert.Equal("Mensalidade de janeiro|5.0|PERCENTAGE", $"{stored["description"]}|{stored["fine"]["value"]}|{stored["fine"]["type"]}");
        }

        [Fact]
        public async Task J15_InstallmentPlanListedAndOpened()
        {
            // A six-installment plan of 100 each, 600 in all, paid by boleto.
            await Start("{\"api/v2/installments\": [{\"value\": 600.0, \"paymentValue\": 100.0, \"installmentCount\": 6, \"status\": \"PENDING\", \"billingType\": \"BOLETO\", "
                + "\"canEdit\": true, \"description\": \"Curso de inglês\", \"customerAccount\": {\"id\": \"c1\", \"name\": \"Carla Mendes\"}}]}");
            // The list row shows the count and the value of each installment.
            Assert.Contains("subtitle TextView \"6 parcelas de R$ 100,00\"", app.Run(Installments));

            var screen = app.Run("item installmentList 0");
            Assert.StartsWith("activity: InstallmentDetailActivity", screen);
            Assert.Contains("valueText TextView \"R$ 600,00\"", screen);
            // A boleto plan opens with boleto ticked; a value below the minimum is refused.
            Assert.Matches("boletoCheckBoxIcon1 CheckBoxIcon\\s+checkBox CheckBox \\[x\\]", screen);
            // 2,00 is below the floor of 5 per installment.
            Assert.Contains("toast: \"O valor mínimo por parcela é de R$ 5,00\"", app.Run("type paymentValueText 2,00", "menu actionSave"));
            // Leaving with "save" while the value is refused keeps the screen and its edits.
            Assert.StartsWith("activity: InstallmentDetailActivity", app.Run("back", "click positive"));
            // The new value and both payment methods are saved, and the plan reopens with both ticked.
            screen = app.Run("type paymentValueText 120,00", "check creditCardCheckBoxIcon1", "menu actionSave", "click positive");
            // With boleto and card both ticked, the plan is stored with billingType UNDEFINED and
            // the new value as 120.00.
            var stored = app.Server.Store.Get("api/v2/installments", new JsonObject()).Item2["data"][0];
            Assert.Equal("120.00|UNDEFINED", $"{stored["value"]}|{stored["billingType"]}");
            Assert.Matches("creditCardCheckBoxIcon1 CheckBoxIcon\\s+checkBox CheckBox \\[x\\]", screen);
            Assert.Matches("boletoCheckBoxIcon1 CheckBoxIcon\\s+checkBox CheckBox \\[x\\]", screen);
        }

        [Fact]
        public async Task J16_SubscriptionListedAndOpened()
        {
            // A monthly card subscription of 79.9, which the list shows as R$ 79,90 / Mensal.
            await Start("{\"api/v2/subscription\": [{\"value\": 79.9, \"cycle\": \"MONTHLY\", \"billingType\": \"CREDIT_CARD\", \"status\": \"ACTIVE\", "
                + "\"nextDueDate\": \"10/01/2027\", \"description\": \"Plano mensal\", \"customer\": {\"id\": \"c2\", \"name\": \"Diego Rocha\"}}]}");
            Assert.Contains("subtitle TextView \"R$ 79,90 / Mensal\"", app.Run(Subscriptions));

            // Opens the first subscription's detail.
            var screen = app.Run("item list_subscriptions 0");
            Assert.StartsWith("activity: SubscriptionDetailActivity", screen);
            Assert.Contains("et_subscription_description EditText \"Plano mensal\"", screen);
        }

        [Fact]
        public async Task J12_PaymentLinkNeedsABillingTypeThenIsCreated()
        {
            await Start("{\"api/v2/paymentLink/new\": {\"active\": true}}"); // the server makes a link active
            // Names the link; no payment method has been ticked yet.
            app.Run(CreateLink, "type name_text Aulas de violão");
            // Proceeding with no payment method ticked is refused with a toast.
            Assert.Contains("toast: \"Nenhuma forma de pagamento selecionada\"", app.Run("click proceed_button"));

            app.Run("check boleto_checkbox_icon", "click proceed_button");
            // With boleto ticked, the second proceed creates the link and opens its detail.
            var screen = app.Run("click proceed_button");
            Assert.StartsWith("activity: PaymentCampaignDetailActivity", screen);
            Assert.Contains("toast: \"Link criado com sucesso\"", screen);
            Assert.Contains("payment_campaign_item_name_edit_text EditText \"Aulas de violão\"", screen);
            // The server keeps the link's name as typed.
            Assert.Equal("Aulas de violão", app.Server.Store.Get("api/v2/paymentLink", new JsonObject()).Item2["data"][0]["name"].ToString());

            // Disabled from its menu: the server flips the link's active.
            var disabled = app.Run("click payment_campaign_edit_detail_menu_fab", "item payment_campaign_edit_detail_menu_fab 1", "click positive");
            // Floating menu item 1, once confirmed, disables the link, and the detail shows it
            // inactive.
            Assert.Contains("- TextView \"Inativo\"", disabled);
            Assert.Contains("snackbar_body_text=\"Link desativado\"", disabled);
            Assert.Equal("false", app.Server.Store.Get("api/v2/paymentLink", new JsonObject()).Item2["data"][0]["active"].ToString());

            // Saved with no description typed: none is sent (the field's placeholder isn't one).
            app.Run("type payment_campaign_item_name_edit_text Aulas de canto", "menu actionSave", "click positive");
            var saved = app.Server.Store.Get("api/v2/paymentLink", new JsonObject()).Item2["data"][0];
            // The empty part after the bar shows that no description was stored.
            Assert.Equal("Aulas de canto|", $"{saved["name"]}|{saved["description"]}");
        }

        [Fact]
        public async Task J12_PaymentLinkWithAnyAmountAsksNoValueAndItsSummaryShowsNone()
        {
            await Start("{\"api/v2/abTest/new\": {\"variant\": \"B\"}}"); // the split test gives the step-by-step wizard
            // Choosing any amount skips the value, so the wizard's last step has the create button
            // but no value field.
            var screen = app.Run(CreateLink, "click anyAmountRadioButton", "type nameEditText Doações", "click initialStepNextButton",
                "check bankSlipCheckbox", "click configurationStepNextButton", "click imagesStepNextButton");
            Assert.Contains("createPaymentLinkButton", screen);
            Assert.DoesNotContain("valueTextView", screen);
        }

        [Fact]
        public async Task J11_ChargeNowWaitsOnTheLocationThenChargesTheCardWhereTheDeviceIs()
        {
            // The postal code lookup for the card holder's address step.
            await Start("{\"api/v2/postalCode\": {\"success\": true, \"postalCode\": {\"address\": \"Avenida Paulista\", \"province\": \"Bela Vista\", \"cityId\": \"7\"}}, "
                + "\"api/v2/city\": [{\"id\": \"7\", \"name\": \"São Paulo\"}]}");
            // Fills the value, customer and card, then, after continue, the holder's postal code
            // and number.
            app.Run(ChargeNow, "type payment_value 120,00", "type customer_name_text Bruno Lima", "type customer_email_text bruno@exemplo.com.br",
                "type customer_cpf_cnpj_text 52998224725", "type customer_mobile_phone_text 11987654321", "type credit_card_number_text 4111111111111111",
                "type credit_card_name_text BRUNO LIMA", "type credit_card_due_date_text 1230", "type credit_card_security_code_text 123",
                "click continue_button", "type postalCodeTextBox 01310100", "type holderAddressNumberText 1000");
            // The summary shows the single-payment value.
            Assert.Contains("valueInfo TextView \"R$ 120,00 (à vista)\"", app.Run("click btnContinue"));
            // The device has no location: the charge waits on the location request, whose settings
            // screen turns nothing on; back and cancel return to the summary, nothing charged.
            Assert.StartsWith("activity: LocationRequestActivity", app.Run("click btnContinue", "click requestLocationRequestButton"));
            // Back from the location request shows why the location is needed.
            Assert.Contains("A localização do dispositivo é necessária", app.Run("back"));
            Assert.StartsWith("activity: ChargeNowSummaryActivity", app.Run("click negative"));
            // A totalCount of 0 shows no charge was made while the location was missing.
            Assert.Equal(0, app.Server.Store.Get("api/v2/payment", new JsonObject()).Item2["totalCount"].GetValue<int>());

            // Given a location, the card is charged with that place as the charge's origin, and the new charge opens.
            Device.Location = (-23.5505, -46.6333);
            // The device now reports a location, so continuing charges the card.
            var screen = app.Run("click btnContinue");
            var charge = app.Server.Store.Get("api/v2/payment", new JsonObject()).Item2["data"].AsArray().Single();
            // The charge's origin holds the device's coordinates; accuracy is null because none
            // was given.
            Assert.Equal("{\"latitude\":-23.5505,\"longitude\":-46.6333,\"accuracy\":null}", charge["geolocationInfo"].ToString());
            Assert.Contains("toast: \"Criado com sucesso\"", screen);
            Assert.StartsWith("activity: PaymentViewActivity", screen);
            Assert.Contains("display_text CustomTextView \"Bruno Lima\"", screen);
        }

        [Fact]
        public async Task J10_InstallmentChargeOpensTheInstallmentPlanTheServerCreated()
        {
            // The server makes the plan of the installments sent (each of the value typed) and a charge of each.
            await Start();
            // Three installments of 100 each.
            app.Run(NewCharge, "check radioInstallment", "type installmentCountText 3", "type valueText 100,00", "type nameText Bruno Lima",
                "type cpfCnpjText 52998224725", "click btnContinue", "click continue_button");
            var screen = app.Run("click wizarSummaryFinalizeButton");

            // Single requires exactly one plan, made by the server from the installments sent.
            var plan = app.Server.Store.Get("api/v2/installments", new JsonObject()).Item2["data"].AsArray().Single();
            Assert.Equal("3|Bruno Lima", $"{plan["installmentCount"]}|{plan["customer"]["name"]}");
            // Querying charges by the plan's id counts its charges, 3. DeepClone is needed because
            // a JsonNode can have only one parent, and the id already belongs to the plan.
            Assert.Equal(3, app.Server.Store.Get("api/v2/payment", new JsonObject { ["installment"] = plan["id"].DeepClone() }).Item2["totalCount"].GetValue<int>());
            Assert.StartsWith("activity: InstallmentDetailActivity", screen);
            // The plan's total is 3 × 100 = 300.
            Assert.Contains("valueText TextView \"R$ 300,00\"", screen);
        }

        [Fact]
        public async Task J10_RecurrentChargeOpensTheSubscriptionTheServerCreated()
        {
            await Start();
            // A recurring charge of 80 with a description.
            app.Run(NewCharge, "check radioRecurrent", "type valueText 80,00", "type nameText Bruno Lima", "type cpfCnpjText 52998224725",
                "type descriptionText Plano mensal", "click btnContinue", "click continue_button");
            var screen = app.Run("click wizarSummaryFinalizeButton");

            // Finalizing opens the subscription, not a single charge.
            Assert.StartsWith("activity: SubscriptionDetailActivity", screen);
            Assert.Contains("et_subscription_description EditText \"Plano mensal\"", screen);
            Assert.Contains("paymentValueTextView TextView \"Cobrança de R$ 80,00\"", screen); // its first charge
        }

        [Fact]
        public async Task J13_ChargesListedThenFilteredOnTheServerByThePickedStatus()
        {
            // An account without Pix: the charges list's floating menu has no Pix button.
            var records = JsonNode.Parse(Payments).AsObject();
            var config = JsonNode.Parse(AppFixture.AccountConfig).AsObject();
            // Without pixConfig the account has no Pix.
            config.Remove("pixConfig");
            // This config rides in the records, which Start seeds after its own config.
            records["api/v2/account/getAccountConfig"] = config;
            await Start(records.ToJsonString());
            // Both seeded charges are listed.
            var screen = app.Run(Charges, "item subList 0");
            Assert.Contains("customerNameTextView TextView \"Carla Mendes\"", screen);
            Assert.Contains("paymentValueTextView TextView \"Cobrança de R$ 90,00\"", screen);

            // Opens the filter and its first option list.
            Assert.StartsWith("activity: FilterOptionsActivity", app.Run("menu actionFilter", "click spinnerLayout"));
            // Option 2 sets the row to Vencimento and brings a Período row.
            screen = app.Run("item optionsList 2");
            Assert.Contains("valueText TextView \"Vencimento\"", screen);
            Assert.Contains("titleText TextView \"Período\"", screen);

            // The third row is now the status: "Recebida" goes to the server, which lists only that charge.
            screen = app.Run("click spinnerLayout#3", "item optionsList 1", "click asaasfilter_completebutton");
            // Only the received charge remains after the filter.
            Assert.Contains("valueText TextView \"Recebida\"", screen);
            Assert.Contains("customerNameTextView TextView \"Diego Rocha\"", screen);
            Assert.DoesNotContain("Carla Mendes", screen);

            // The floating menu has the pay-now button but no Pix button, as the account has no
            // pixConfig.
            screen = app.Run("click fabMenu");
            Assert.Contains("fabPayNow", screen);
            Assert.DoesNotContain("fabPix", screen);
        }

        [Fact]
        public async Task J14_ChargePaidByCardCanBeConfirmedAgainAfterTheCardIsRefused()
        {
            // Turns the first charge into a pending card charge with id p1, which names its
            // payWithCreditCard path.
            await Start(Payments.Replace("\"BOLETO\", \"status\": \"PENDING\",", "\"CREDIT_CARD\", \"status\": \"PENDING\", \"id\": \"p1\","));
            // The server refuses the card (its check on the number fails) until that check is lifted.
            app.Seed("{\"api/v2/payment/p1/payWithCreditCard/checks\": {\"creditCardNumber\": \"Transação não autorizada\"}, "
                + "\"api/v2/postalCode\": {\"success\": true, \"postalCode\": {\"address\": \"Avenida Paulista\", \"province\": \"Bela Vista\", \"cityId\": \"7\"}}, "
                + "\"api/v2/city\": [{\"id\": \"7\", \"name\": \"São Paulo\"}]}");
            // A location is set first, so the card payment is not held on the location request
            // seen in J11.
            Device.Location = (-23.5505, -46.6333);
            // Floating menu item 4 opens the card payment, which takes the card, then the holder's
            // address and contacts.
            app.Run(Charges, "item subList 0", "item paymentRecyclerView 0", "click fabMenu", "item fabMenu 4",
                "type credit_card_number_text 4111111111111111", "type credit_card_name_text CARLA MENDES", "type credit_card_due_date_text 1230",
                "type credit_card_security_code_text 123", "click credit_card_payment_continue_button", "type postalCodeTextBox 01310100",
                "type holderAddressNumberText 1000", "type cpfCnpjTextBox 52998224725", "type mobilePhoneTextBox 11987654321",
                "type emailTextBox carla@exemplo.com.br", "click btnContinue");
            // The seeded check on creditCardNumber makes the server refuse with its message, shown
            // as a toast.
            Assert.Contains("toast: \"Transação não autorizada\"", app.Run("click btnContinue"));

            // Confirmed again once the server takes the card: the charge is paid.
            app.Seed("{\"api/v2/payment/p1/payWithCreditCard/checks\": null}");
            // With the check cleared, the same confirm button pays the charge.
            Assert.Contains("toast: \"Pagamento realizado com sucesso.\"", app.Run("click btnContinue"));
            // One payWithCreditCard record: the refused attempt stored none.
            Assert.Single(app.Server.Store.Get("api/v2/payment/p1/payWithCreditCard", new JsonObject()).Item2["data"].AsArray());
        }

        [Fact]
        public async Task J14_ChargeReceivedInCashSendsValueAndDate()
        {
            // Lets the first charge be received in cash.
            await Start(Payments.Replace("\"PENDING\",", "\"PENDING\", \"canBeReceivedInCash\": true,"));
            // Floating menu item 2 asks to confirm the cash receipt.
            var screen = app.Run(Charges, "item subList 0", "item paymentRecyclerView 0", "click fabMenu", "item fabMenu 2");
            Assert.Contains("positive Button \"Confirmar recebimento em dinheiro\"", screen);

            Assert.Contains("\"Recebida em dinheiro\"", app.Run("click positive"));
            var charge = app.Server.Store.Get("api/v2/payment", new JsonObject()).Item2["data"][0];
            // The receipt goes to the charge's api/v3 receiveInCash path, named by its id.
            var sent = app.Server.Store.Get($"api/v3/payment/{charge["id"]}/receiveInCash", new JsonObject()).Item2["data"].AsArray().Single();
            // The value is the charge's 250 with two decimals, and the date is today in
            // yyyy-MM-dd.
            Assert.Equal($"250.00|{DateTime.Today:yyyy-MM-dd}", $"{sent["value"]}|{sent["paymentDate"]}");
            Assert.Equal($"RECEIVED_IN_CASH|{DateTime.Today:yyyy-MM-dd}", $"{charge["status"]}|{charge["paymentDate"]}"); // the charge is received
        }
    }
}
