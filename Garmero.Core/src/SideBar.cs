/*
 * Builds the navigation menu. LoadTabs reads one config per tab from the subclass, creates each
 * tab with its id and required module, and nests sub tabs under their parents. It then orders the
 * top-level list and keeps only tabs that are enabled, have config and belong to an allowed
 * module. Enable flags and some placement choices come from shared user, A/B test and service
 * state read at that moment, so the result is a snapshot. Subclasses pass the allowed modules to
 * the constructor and must call LoadTabs themselves; until then Tabs is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public abstract class SideBar
    {
        /// <summary>
        /// One field per tab. They are used only inside LoadTabs, to wire parents and sub tabs
        /// together before the final list is built.
        /// </summary>
        private SideBarTab sysAdminActionsTab,
            homeTab,
            dashboardTab,
            chargeNowTab,
            wizardTab,
            pixTab,
            customerAreaTab,
            customerIndexSubTab,
            creditBureauReportIndexSubTab,
            subscriptionTab,
            installmentTab,
            paymentTab,
            anticipationTab,
            myMoneyTab,
            informationsTab,
            customizationTab,
            documentTab,
            segundaViaTab,
            helpCenterTab,
            logoutTab,
            configurationsTab,
            paymentDetachedTab,
            paymentSubscriptionTab,
            paymentInstallmentTab,
            paymentAllTab,
            passwordTab,
            tokenTab,
            extractTab,
            transferTab,
            billTab,
            cardTab,
            commonQuestionsTab,
            inviteFriendsTab,
            createCampaignTab,
            campaignsTab,
            paymentDunningTab,
            customerInvoiceTab,
            deleteAccountTab;

        /// <summary>
        /// Holds the filtered top-level tabs in display order. Each LoadTabs call replaces it with
        /// a new list.
        /// </summary>
        public List<SideBarTab> Tabs;
        /// <summary>
        /// Lists the modules the user may see. Tabs tagged Module.NONE skip this check.
        /// </summary>
        private List<Module> allowedModules;

        protected SideBar(List<Module> allowedModules)
        {
            this.allowedModules = allowedModules;
        }

        /// <summary>
        /// Each tab's display config comes from the subclass and is read during LoadTabs, so these
        /// values must be ready before it runs.
        /// </summary>
        protected abstract SideBarTabConfig Home { get; }
        protected abstract SideBarTabConfig SysAdminActions { get; }
        protected abstract SideBarTabConfig CommonQuestions { get; }
        protected abstract SideBarTabConfig ChargeNow { get; }
        protected abstract SideBarTabConfig Wizard { get; }
        protected abstract SideBarTabConfig Pix { get; }
        protected abstract SideBarTabConfig CustomerArea { get; }
        protected abstract SideBarTabConfig CustomerIndex { get; }
        protected abstract SideBarTabConfig CreditBureauIndex { get; }
        protected abstract SideBarTabConfig Subscription { get; }
        protected abstract SideBarTabConfig Installment { get; }
        protected abstract SideBarTabConfig Payments { get; }
        protected abstract SideBarTabConfig PaymentAll { get; }
        protected abstract SideBarTabConfig PaymentDetached { get; }
        protected abstract SideBarTabConfig PaymentInstallment { get; }
        protected abstract SideBarTabConfig PaymentSubscription { get; }
        protected abstract SideBarTabConfig Anticipation { get; }
        protected abstract SideBarTabConfig Dashboard { get; }
        protected abstract SideBarTabConfig Bill { get; }
        protected abstract SideBarTabConfig Transfer { get; }
        protected abstract SideBarTabConfig Extract { get; }
        protected abstract SideBarTabConfig Card { get; }
        protected abstract SideBarTabConfig MyMoney { get; }
        protected abstract SideBarTabConfig SegundaVia { get; }
        protected abstract SideBarTabConfig HelpCenter { get; }
        protected abstract SideBarTabConfig Logout { get; }
        protected abstract SideBarTabConfig Customization { get; }
        protected abstract SideBarTabConfig Config { get; }
        protected abstract SideBarTabConfig Informations { get; }
        protected abstract SideBarTabConfig Document { get; }
        protected abstract SideBarTabConfig Password { get; }
        protected abstract SideBarTabConfig TokenSms { get; }
        protected abstract SideBarTabConfig TokenApp { get; }
        protected abstract SideBarTabConfig InviteFriends { get; }
        protected abstract SideBarTabConfig CreateCampaign { get; }
        protected abstract SideBarTabConfig Campaigns { get; }
        protected abstract SideBarTabConfig PaymentDunning { get; }
        protected abstract SideBarTabConfig CustomerInvoice { get; }
        protected abstract SideBarTabConfig DeleteAccount { get; }

        protected void LoadTabs()
        {
            // Home is created on every call but is added to the list only under the Home B
            // variant, further below.
            homeTab = new SideBarTab(SideBarTabId.HOME, Home, Module.COMMERCIAL);
            commonQuestionsTab = new SideBarTab(SideBarTabId.COMMON_QUESTIONS, CommonQuestions, Module.NONE);
            chargeNowTab = new SideBarTab(SideBarTabId.CHARGE_NOW, ChargeNow, Module.COMMERCIAL);
            wizardTab = new SideBarTab(SideBarTabId.WIZARD, Wizard, Module.COMMERCIAL);
            createCampaignTab = new SideBarTab(SideBarTabId.CREATE_CAMPAIGN, CreateCampaign, Module.COMMERCIAL);
            customerAreaTab = new SideBarTab(SideBarTabId.CUSTOMER_AREA, CustomerArea, Module.COMMERCIAL);
            customerIndexSubTab = new SideBarTab(SideBarTabId.CUSTOMER_INDEX, CustomerIndex, Module.COMMERCIAL);
            // This sub tab needs FINANCIAL while its parent needs COMMERCIAL, so a user with only
            // COMMERCIAL gets the customer area without it.
            creditBureauReportIndexSubTab = new SideBarTab(SideBarTabId.CREDIT_BUREAU_REPORT_INDEX, CreditBureauIndex, Module.FINANCIAL);

            customerAreaTab.AddSubMenu(customerIndexSubTab);
            customerAreaTab.AddSubMenu(creditBureauReportIndexSubTab);

            subscriptionTab = new SideBarTab(SideBarTabId.SUBSCRIPTION, Subscription, Module.COMMERCIAL);
            installmentTab = new SideBarTab(SideBarTabId.INSTALLMENT, Installment, Module.COMMERCIAL);
            paymentAllTab = new SideBarTab(SideBarTabId.PAYMENT_ALL, PaymentAll, Module.COMMERCIAL);
            paymentDetachedTab = new SideBarTab(SideBarTabId.PAYMENT_DETACHED, PaymentDetached, Module.COMMERCIAL);
            paymentInstallmentTab = new SideBarTab(SideBarTabId.PAYMENT_INSTALLMENT, PaymentInstallment, Module.COMMERCIAL);
            paymentSubscriptionTab = new SideBarTab(SideBarTabId.PAYMENT_SUBSCRIPTION, PaymentSubscription, Module.COMMERCIAL);
            campaignsTab = new SideBarTab(SideBarTabId.PAYMENT_CAMPAIGN, Campaigns, Module.COMMERCIAL);
            paymentDunningTab = new SideBarTab(SideBarTabId.PAYMENT_DUNNING, PaymentDunning, Module.FINANCIAL);
            anticipationTab = new SideBarTab(SideBarTabId.ANTICIPATION, Anticipation, Module.FINANCIAL);
            // Dashboard stays enabled unless the Home B variant is active without the financial
            // module. For example, variant on with HasFinancial false gives Enabled false, and
            // Home, inserted first below, takes the top place.
            dashboardTab = new SideBarTab(SideBarTabId.DASHBOARD, Dashboard, Module.COMMERCIAL)
            {
                Enabled = !AbTestService.HasHomeBVariant() || SharedModules.HasFinancial()
            };

            // The four My Money children are marked isChildTab and carry their own enable flags.
            // Bill is shown only when bill payment is enabled in the user config.
            billTab = new SideBarTab(SideBarTabId.BILL, Bill, Module.FINANCIAL, isChildTab: true)
            { 
                Enabled = SharedUserConfig.BillPaymentEnabled 
            };

            transferTab = new SideBarTab(SideBarTabId.TRANSFER, Transfer, Module.FINANCIAL, isChildTab: true);
            extractTab = new SideBarTab(SideBarTabId.EXTRACT, Extract, Module.FINANCIAL, isChildTab: true);
            // Hides the card entry when the account's card config reports it disabled.
            cardTab = new SideBarTab(SideBarTabId.CARD, Card, Module.FINANCIAL, isChildTab: true)
            {
                Enabled = !UserSharedSettings.AccountConfig.GarmeroCardConfig.GarmeroCardDisabled
            };

            myMoneyTab = new SideBarTab(SideBarTabId.MY_MONEY, MyMoney, Module.FINANCIAL);

            // Sub tabs are added in this order, and the later RemoveAll filtering keeps their
            // relative order.
            myMoneyTab.AddSubMenu(extractTab);
            myMoneyTab.AddSubMenu(transferTab);
            myMoneyTab.AddSubMenu(billTab);
            myMoneyTab.AddSubMenu(cardTab);

            customerInvoiceTab = new SideBarTab(SideBarTabId.CUSTOMER_INVOICE, CustomerInvoice, Module.INVOICE);
            segundaViaTab = new SideBarTab(SideBarTabId.SEGUNDA_VIA, SegundaVia, Module.NONE);
            helpCenterTab = new SideBarTab(SideBarTabId.HELP_CENTER, HelpCenter, Module.NONE);
            logoutTab = new SideBarTab(SideBarTabId.LOGOUT, Logout, Module.NONE);

            customizationTab = new SideBarTab(SideBarTabId.CUSTOMIZATION, Customization, Module.CONFIG);
            informationsTab = new SideBarTab(SideBarTabId.INFORMATIONS, Informations, Module.CONFIG);
            documentTab = new SideBarTab(SideBarTabId.DOCUMENT, Document, Module.CONFIG);
            // Hides password change when any third-party authentication integration exists.
            passwordTab = new SideBarTab(SideBarTabId.CHANGE_PASSWORD, Password, Module.CONFIG)
            {
                Enabled = !SharedThirdPartyAuthentication.HasAnyIntegration
            };

            // Account deletion needs ADMIN and is enabled only when an authorization device is
            // present.
            deleteAccountTab = new SideBarTab(SideBarTabId.DELETE_ACCOUNT, DeleteAccount, Module.ADMIN)
            {
                Enabled = SharedAuthorizationDevice.HasAuthorizationDevice
            };

            // Both branches build the same CRITICAL_ACTION tab with the same enable flag. Only the
            // config differs: TokenApp when the token app is enabled, TokenSms otherwise.
            if (TokenAppService.HasTokenAppEnabled())
            {
                tokenTab = new SideBarTab(SideBarTabId.CRITICAL_ACTION, TokenApp, Module.ADMIN)
                {
                    Enabled = SharedUserConfig.HasCriticalActionConfig
                };
            }
            else
            {
                tokenTab = new SideBarTab(SideBarTabId.CRITICAL_ACTION, TokenSms, Module.ADMIN)
                {
                    Enabled = SharedUserConfig.HasCriticalActionConfig
                };
            }

            // The referral entry has Module.NONE, so only its enable flag or a missing config can
            // hide it.
            inviteFriendsTab = new SideBarTab(SideBarTabId.REFERRAL, InviteFriends, Module.NONE)
            {
                Enabled = !SharedUserConfig.CannotUseReferral
            };

            paymentTab = new SideBarTab(SideBarTabId.PAYMENTS, Payments, Module.COMMERCIAL);

            paymentTab.AddSubMenu(paymentAllTab);
            paymentTab.AddSubMenu(paymentDetachedTab);
            paymentTab.AddSubMenu(paymentInstallmentTab);
            paymentTab.AddSubMenu(paymentSubscriptionTab);

            // Configurations needs CONFIG, but the token and delete-account sub tabs need ADMIN,
            // so they are dropped for users without ADMIN.
            configurationsTab = new SideBarTab(SideBarTabId.CONFIGURATIONS, Config, Module.CONFIG);
            configurationsTab.AddSubMenu(informationsTab);
            configurationsTab.AddSubMenu(customizationTab);
            configurationsTab.AddSubMenu(documentTab);
            configurationsTab.AddSubMenu(passwordTab);
            configurationsTab.AddSubMenu(tokenTab);
            configurationsTab.AddSubMenu(deleteAccountTab);

            // Sys admin actions use Module.NONE, so they depend only on the current user being a
            // sys admin and on having config.
            sysAdminActionsTab = new SideBarTab(SideBarTabId.SYS_ADMIN, SysAdminActions, Module.NONE)
            {
                Enabled = SharedCurrentUser.IsSysAdmin
            };

            // Pix requires FINANCIAL, and PixService.CanDisplayPix must return true at load time.
            pixTab = new SideBarTab(SideBarTabId.PIX, Pix, Module.FINANCIAL)
            {
                Enabled = Services.PixService.CanDisplayPix()
            };

            // Sets the base display order of top-level entries. The customer entry and, under the
            // Home B variant, Home are inserted afterwards.
            List<SideBarTab> allTabs = new List<SideBarTab>
            {
                dashboardTab,
                pixTab,
                chargeNowTab,
                wizardTab,
                createCampaignTab,
                paymentTab,
                installmentTab,
                subscriptionTab,
                campaignsTab,
                paymentDunningTab,
                anticipationTab,
                customerInvoiceTab,
                myMoneyTab,
                configurationsTab,
                segundaViaTab,
                commonQuestionsTab,
                inviteFriendsTab,
                helpCenterTab,
                sysAdminActionsTab,
                logoutTab,
            };

            // Points just after createCampaignTab. That tab sits at index 4, so the customer entry
            // goes to 5, right before paymentTab. Home may later shift every index by one, but
            // this relative place holds.
            int customerAreaTabIndex = allTabs.IndexOf(createCampaignTab) + 1;

            // When credit bureau reports are available, the whole customer area with both sub tabs
            // is inserted. Otherwise the customer index is promoted to a top-level entry and the
            // credit bureau sub tab is left out.
            if (Services.CreditBureauReportService.IsAvailable())
            {
                allTabs.Insert(customerAreaTabIndex, customerAreaTab);
            }
            else
            {
                // Detaches it from customerAreaTab so it is handled as a top-level tab rather than
                // a child.
                customerIndexSubTab.MainTab = null;
                customerIndexSubTab.IsSubTab = false;

                allTabs.Insert(customerAreaTabIndex, customerIndexSubTab);
            }

            // Inserted at index 0 last, so Home comes ahead of dashboard and GetFirstTab returns
            // it when it passes the filter.
            if(AbTestService.HasHomeBVariant())
            {
                allTabs.Insert(0, homeTab);
            }

            Tabs = new List<SideBarTab>();

            // A parent that fails the checks is dropped along with its sub tabs. A passing parent
            // has its sub tabs filtered by the same checks and is kept even if none remain.
            foreach (SideBarTab sideBarTab in allTabs)
            {
                if (CanAddSideBar(sideBarTab))
                {
                    if (sideBarTab.SubTabs.Any())
                    {
                        // This mutates the tab's own SubTabs list. Tabs are rebuilt on every
                        // LoadTabs, so removals do not carry over between calls.
                        sideBarTab.SubTabs.RemoveAll(subTab => !CanAddSideBar(subTab));
                    }
                    Tabs.Add(sideBarTab);
                }
            }
        }

        /// <summary>
        /// A tab passes only if it is enabled, has config, and its module is NONE or appears in
        /// allowedModules.
        /// </summary>
        private bool CanAddSideBar(SideBarTab sideBarTab)
        {
            if (!sideBarTab.Enabled)
            {
                return false;
            }

            if (!sideBarTab.HasConfig)
            {
                return false;
            }

            // For example, with allowedModules holding COMMERCIAL and CONFIG, a FINANCIAL tab is
            // rejected here even when enabled.
            if (sideBarTab.Module != Module.NONE && !allowedModules.Contains(sideBarTab.Module))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first filtered tab. It throws if LoadTabs has not run, leaving Tabs null, or
        /// if every tab was filtered out, since First fails on an empty list.
        /// </summary>
        public SideBarTab GetFirstTab()
        {
            return Tabs.First();
        }
    }
}
