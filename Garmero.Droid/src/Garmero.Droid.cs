/*
 * Android-side helpers and screens: string and enum translation through app resources, intents for
 * dialing, email, sharing and the Whatsapp app, the sidebar's tab labels and icons, device model,
 * version and root checks, permission queries, an account-disabled check, and an activity where
 * the user attaches and submits a group of documents. The helpers are mostly static or thin Intent
 * subclasses that each build one intent or answer one query. The activity reads a DocumentModel
 * from its launching intent, fills a list of accepted document kinds and an attachment adapter,
 * and posts the new files' public ids to the document API before closing.
 */
using System;
using System.Collections.Generic;
using AndroidX.Core.Content;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.Attachment;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public static class Locales
    {
        /// <summary>
        /// Looks up a string resource whose name is the value, optionally prefixed by args[0]; for
        /// example value "Title" with args[0] "Home" asks for the resource "HomeTitle". Only
        /// args[0] is used, and a null first argument leaves the name unchanged. If the lookup
        /// throws, the resource name itself, prefix included, comes back.
        /// </summary>
        public static string Translate(this string value,  params object[] args)
        {
            var context = GarmeroAndroid.Context;
            if (args.Length > 0 && args[0] != null)
            {
                value = value.Insert(0,  args[0].ToString());
            }
            try
            {
                return AndroidString.Get(context.Resources.GetIdentifier(value,  "string",  context.PackageName));
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// Same lookup as the string overload but keyed by the enum member's name. On failure it
        /// returns the bare member name without the prefix, unlike the string overload.
        /// </summary>
        public static string Translate(this System.Enum value,  params object[] args) 
        {
            var context = GarmeroAndroid.Context;
            var resourceId = value.ToString();
            if (args.Length > 0 && args[0] != null)
            {
                resourceId = resourceId.Insert(0,  args[0].ToString());
            }
            try
            {
                return AndroidString.Get(context.Resources.GetIdentifier(resourceId,  "string",  context.PackageName));
            }
            catch
            {
                return value.ToString();
            }
        }
        /// <summary>
        /// Builds a map from each enum member to its translated name, plus an array of those
        /// translations copied from the dictionary's values. Each underlying value must be unique,
        /// because Dictionary.Add throws on a repeated key.
        /// </summary>
        public static Tuple<Dictionary<T, string>, string[]> TranslateEnum<T>(Android.App.Activity activity)
        {
            var type = typeof(T);
            var dic = new Dictionary<T,  string>();

            foreach (var item in System.Enum.GetValues(type))
            {
                var key = System.Enum.GetName(type,  item);
                // Translate is called with no prefix, so the resource name must equal the member
                // name exactly.
                dic.Add((T)item,  key.Translate());
            }

            var items = new string[dic.Values.Count];
            dic.Values.CopyTo(items,  0);

            return Tuple.Create(dic,  items);
        }
    }
}
namespace Garmero.Droid
{
    public class CallIntent : Intent
    {
        /// <summary>
        /// DIAL opens the dialer with the number filled in but does not place the call, so no call
        /// permission is needed.
        /// </summary>
        public CallIntent(string number)
        {
            SetAction("android.intent.action.DIAL");
            SetData(Android.Net.Uri.Parse("tel:" + number));
        }
    }
}
namespace Garmero.Droid
{
    public class Whatsapp : ExternalApp
    {
        protected override string PACKAGE_NAME => "com.whatsapp";

        public Whatsapp(Android.App.Activity activity) : base(activity)
        {

        }

        /// <summary>
        /// Opens the web send link for the given number with a VIEW intent; the number is appended
        /// as given, with no cleaning.
        /// </summary>
        public void SendMessageTo(string number)
        {
            var intent = new Intent("android.intent.action.VIEW",  Android.Net.Uri.Parse("https://api.whatsapp.com/send?phone=" + number));
            mActivity.StartActivity(intent);
        }

        /// <summary>
        /// Returns true when the contacts data table holds a row whose data1 column matches the
        /// cleaned number wrapped in the fixed prefix and suffix shown. Any failure, including an
        /// empty cursor when GetString runs on no row, is caught and reported as false.
        /// </summary>
        public bool ContactInList(string number)
        {
            try
            {
                // The character class strips parentheses, pipes, spaces and hyphens, so "(11)
                // 9999-0000" becomes "1199990000".
                number = System.Text.RegularExpressions.Regex.Replace(number,  "[(|)| |-]",  "");
                var cursor = mActivity.ContentResolver.Query(ContactsContract.Data.ContentUri,  new[] { "_id" },  "data1=?",  new[] { "55" + number + "@s.whatsapp.net" },  null);
                cursor.MoveToFirst();

                var id = cursor.GetString(0);
                var inWhatsappList = new Intent("android.intent.action.VIEW",  Android.Net.Uri.Parse("content://com.android.contacts/data/" + id));

                cursor.Close();

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
namespace Garmero.Droid
{
    public class EmailIntent : Intent
    {
        public EmailIntent(string email)
        {
            SetAction("android.intent.action.VIEW");
            SetData(Android.Net.Uri.Parse("mailto:" + email));
        }
    }
}
namespace Garmero.Droid
{
    public class ShareIntent
    {
        /// <summary>
        /// Wraps a plain-text SEND intent in a chooser so the user picks the target app; the text
        /// goes through StringUtils.ShortenLink first.
        /// </summary>
        public static Intent Create(string title,  string text)
        {
            var intent = new Intent();
            intent.SetAction("android.intent.action.SEND");
            intent.SetType("text/plain");
            intent.PutExtra("android.intent.extra.TEXT",  StringUtils.ShortenLink(text));
            return Intent.CreateChooser(intent,  title);
        }

        public static void ShareText(Android.App.Activity activity, string title, string text)
        {
            activity.StartActivity(Create(title, text));
        }

        /// <summary>
        /// Resolves both resource ids to strings before delegating to the string overload.
        /// </summary>
        public static void ShareText(Android.App.Activity activity,  int titleResId,  int textResId)
        {
            ShareText(activity, AndroidString.Get(titleResId),  AndroidString.Get(textResId));
        }

        /// <summary>
        /// Decodes the base64 image, writes it under a unique name in the app cache folder at
        /// quality 100, then shares that file. The save is awaited so the file exists before
        /// ShareImage builds a provider URI for it.
        /// </summary>
        public static async Task ShareBase64Image(Android.App.Activity activity, string base64, string title,  string text = null)
        {
            var fileName = FileUtils.BuildUniqueImagePath();
            var cacheFolderPath = DirectoryManager.InternalGarmeroCacheFolder;
            var finalPath = System.IO.Path.Combine(cacheFolderPath, fileName);

            var bitmap = BitmapUtils.DecodeBase64(base64);

            await BitmapUtils.CompressAndSave(bitmap, finalPath, 100);

            ShareImage(activity, finalPath, title,  text);
        }

        /// <summary>
        /// Shares a file as image/jpeg through a FileProvider URI built by AndroidUtils, adding
        /// text only when it is non-empty.
        /// </summary>
        public static void ShareImage(Android.App.Activity activity, string path, string title,  string text = null)
        {
            var intent = new Intent();
            intent.SetAction("android.intent.action.SEND");
            intent.SetType("image/jpeg");
            intent.PutExtra("android.intent.extra.STREAM",  AndroidUtils.BuildFileProvider(new JavaFile(path)));
            if (!string.IsNullOrEmpty(text))
                intent.PutExtra("android.intent.extra.TEXT",  StringUtils.ShortenLink(text));

            activity.StartActivity(Intent.CreateChooser(intent,  title));
        }
    }
}
namespace Garmero.Droid
{
    public class SideBarNavigation : SideBar
    {
        /// <summary>
        /// Each override supplies the label resource and icon for one tab the SideBar base class
        /// can show; several tabs share the same icon.
        /// </summary>
        protected override SideBarTabConfig Home => SideBarTabConfig.Create(Resource.String.HomeSidebarTitle,  Resource.Drawable.ic_8_home);
        protected override SideBarTabConfig CommonQuestions => SideBarTabConfig.Create(Resource.String.CommonQuestionsSidebarTitle,  Resource.Drawable.main_80_frequent_question);
        protected override SideBarTabConfig ChargeNow => SideBarTabConfig.Create(Resource.String.ChargeNowSidebarTitle,  Resource.Drawable.main_10_charge_now);
        protected override SideBarTabConfig Wizard => SideBarTabConfig.Create(Resource.String.WizarSidebardTitle,  Resource.Drawable.main_21_wizard);
        protected override SideBarTabConfig Pix => SideBarTabConfig.Create(Resource.String.PixSidebarTitle,  Resource.Drawable.main_119_pix);
        protected override SideBarTabConfig CustomerArea => SideBarTabConfig.Create(Resource.String.CustomerAreaSidebarTitle,  Resource.Drawable.main_118_sidebar_clientes);
        protected override SideBarTabConfig CustomerIndex => SideBarTabConfig.Create(Resource.String.CustomersSidebarTitle,  Resource.Drawable.main_50_customer);
        protected override SideBarTabConfig CreditBureauIndex => SideBarTabConfig.Create(Resource.String.CreditBureauSidebarTitle,  Resource.Drawable.main_30_perfil_credito);
        protected override SideBarTabConfig Subscription => SideBarTabConfig.Create(Resource.String.SubscriptionTitle,  Resource.Drawable.main_60_subscription);
        protected override SideBarTabConfig Installment => SideBarTabConfig.Create(Resource.String.InstallmentsSidebarBody,  Resource.Drawable.main_20_installment);
        protected override SideBarTabConfig Payments => SideBarTabConfig.Create(Resource.String.PaymentSectionPayment, Resource.Drawable.main_100_menu);
        protected override SideBarTabConfig PaymentAll => SideBarTabConfig.Create(Resource.String.AllPaymentsSidebarTitle,  Resource.Drawable.main_100_menu);
        protected override SideBarTabConfig PaymentDetached => SideBarTabConfig.Create(Resource.String.PaymentSectionDetachedBody, Resource.Drawable.main_100_menu);
        protected override SideBarTabConfig PaymentInstallment => SideBarTabConfig.Create(Resource.String.PaymentSectionInstallmentBody, Resource.Drawable.main_20_installment);
        protected override SideBarTabConfig PaymentSubscription => SideBarTabConfig.Create(Resource.String.SubscriptionTitle,  Resource.Drawable.main_60_subscription);
        protected override SideBarTabConfig Anticipation => SideBarTabConfig.Create(Resource.String.AnticipationSidebarTitle,  Resource.Drawable.main_5_anticipation);
        protected override SideBarTabConfig Dashboard => SideBarTabConfig.Create(Resource.String.DashboardSidebarTitle,  Resource.Drawable.main_50_customer);
        protected override SideBarTabConfig Bill => SideBarTabConfig.Create(Resource.String.BillCreateSidebarTitle,  Resource.Drawable.main_3_bill);
        protected override SideBarTabConfig Transfer => SideBarTabConfig.Create(Resource.String.TransferSidebarTitle,  Resource.Drawable.main_99_transferir_valores);
        protected override SideBarTabConfig Extract => SideBarTabConfig.Create(Resource.String.ExtractSidebarTitle,  Resource.Drawable.main_15_extract);
        protected override SideBarTabConfig Card => SideBarTabConfig.Create(Resource.String.CardSectionTitle,  Resource.Drawable.main_35_card);
        protected override SideBarTabConfig MyMoney => SideBarTabConfig.Create(Resource.String.MyMoneySidebarTitle,  Resource.Drawable.main_28_myMoney);
        protected override SideBarTabConfig SegundaVia => SideBarTabConfig.Create(Resource.String.SecondCopySidebarTitle,  Resource.Drawable.main_55_pagamento_externo);
        protected override SideBarTabConfig HelpCenter => SideBarTabConfig.Create(Resource.String.HelpCenterSidebarTitle,  Resource.Drawable.main_40_helpCenter);
        protected override SideBarTabConfig Logout => SideBarTabConfig.Create(Resource.String.LogoutSidebarTitle,  Resource.Drawable.main_95_exit);
        protected override SideBarTabConfig Customization => SideBarTabConfig.Create(Resource.String.CustomizationSidebarTitle,  Resource.Drawable.main_115_noun_customization);
        protected override SideBarTabConfig Config => SideBarTabConfig.Create(Resource.String.ConfigSidebarTitle,  Resource.Drawable.main_31_config);
        protected override SideBarTabConfig Informations => SideBarTabConfig.Create(Resource.String.InformationsSidebarTitle,  Resource.Drawable.main_65_informacoes_pessoais);
        protected override SideBarTabConfig Document => SideBarTabConfig.Create(Resource.String.DocumentSidebarTitle,  Resource.Drawable.main_14_document);
        protected override SideBarTabConfig Password => SideBarTabConfig.Create(Resource.String.PasswordSidebarTitle,  Resource.Drawable.main_24_security);
        protected override SideBarTabConfig TokenSms => SideBarTabConfig.Create(Resource.String.TokenSmsSidebarTitle,  Resource.Drawable.main_10_charge_now);
        protected override SideBarTabConfig TokenApp => SideBarTabConfig.Create(Resource.String.TokenAppSidebarTitle,  Resource.Drawable.main_119_pix);
        protected override SideBarTabConfig InviteFriends => SideBarTabConfig.Create(Resource.String.InviteFriendsSidebarTitle,  Resource.Drawable.main_51_recommend);
        protected override SideBarTabConfig CreateCampaign => SideBarTabConfig.Create(Resource.String.CreateCampaignSidebarTitle,  Resource.Drawable.main_89_magic);
        protected override SideBarTabConfig Campaigns => SideBarTabConfig.Create(Resource.String.CampaignsSidebarTitle,  Resource.Drawable.main_88_calendario);
        protected override SideBarTabConfig PaymentDunning => SideBarTabConfig.Create(Resource.String.PaymentDunning,  Resource.Drawable.main_qt_negativacao);
        protected override SideBarTabConfig CustomerInvoice => SideBarTabConfig.Create(Resource.String.CustomerInvoice,  Resource.Drawable.main_72_invoice);
        protected override SideBarTabConfig DeleteAccount => SideBarTabConfig.Create(Resource.String.DeleteAccountSidebarTitle, Resource.Drawable.main_10_charge_now);
        protected override SideBarTabConfig SysAdminActions => SideBarTabConfig.Create(Resource.String.SysAdminActionsSidebarTitle, Resource.Drawable.main_53_files);


        /// <summary>
        /// The base constructor runs first and receives the allowed modules; LoadTabs is then
        /// called, which reads the tab properties above.
        /// </summary>
        public SideBarNavigation(List<Module> allowedModules) : base(allowedModules)
        {
            LoadTabs();
        }
    }
}
namespace Garmero.Droid
{
    public class Phone
    {
        /// <summary>
        /// Falls back to "Unknown" both when Build.Model is empty and when reading it throws.
        /// </summary>
        public static string Model
        {
            get
            {
                try
                {
                    var m = Build.Model;
                    return string.IsNullOrEmpty(m) ? "Unknown" : m;
                }
                catch
                {
                    return "Unknown";
                }
            }
        }

        /// <summary>
        /// Produces text such as " Android 13 (API 33)", with a leading space, or " Android 13 (API
        /// 33 | Device Rooted)" when IsRooted is true. Reading IsRooted here may run all three root
        /// checks, including the process spawn.
        /// </summary>
        public static string Version
        {
            get
            {
                try
                {
                    return " Android " + Build.VERSION.Release + " (API " + Build.VERSION.Sdk + (IsRooted ? " | Device Rooted)" : ")");
                }
                catch
                {
                    return "Unknown";
                }
            }
        }

        /// <summary>
        /// Short-circuits: a later check runs only when every earlier one returned false, so the
        /// process-spawning check runs last.
        /// </summary>
        public static bool IsRooted => CheckRootMethod1() || CheckRootMethod2() || CheckRootMethod3();

        /// <summary>
        /// Wraps ShouldShowRequestPermissionRationale, which is true when the user has denied the
        /// permission before without choosing not to be asked again.
        /// </summary>
        public static bool CanRequestPermission(Android.App.Activity activity, string permission)
        {
            return ActivityCompat.ShouldShowRequestPermissionRationale(activity, permission);
        }

        /// <summary>
        /// Checks against the application context, so it does not need an activity.
        /// </summary>
        public static bool HasPermission(string permission)
        {
            return ContextCompat.CheckSelfPermission(Android.App.Application.Context, permission) == Android.Content.PM.Permission.Granted;
        }

        private static bool CheckRootMethod1()
        {
            try
            {
                var buildTags = Android.OS.Build.Tags;
                // Build tags containing "test-keys" mark a system image signed with test keys
                // rather than release keys.
                return buildTags != null && buildTags.Contains("test-keys");
            }
            catch
            {
                return false;
            }
        }

        private static bool CheckRootMethod2()
        {
            try
            {
                // The device counts as rooted if any one of these su or Superuser paths exists;
                // the loop stops at the first hit.
                var paths = new[] {"/system/app/Superuser.apk",  "/sbin/su",  "/system/bin/su",  "/system/xbin/su",  
                    "/data/local/xbin/su",  "/data/local/bin/su",  "/system/sd/xbin/su", 
                    "/system/bin/failsafe/su",  "/data/local/su",  "/su/bin/su"};

                foreach (var path in paths)
                {
                    if (new JavaFile(path).Exists())
                        return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        private static bool CheckRootMethod3()
        {
            Java.Lang.Process process = null;

            try
            {
                // Runs "which su"; any line of output means which found an su binary on the path.
                // If the which binary is missing, Exec throws and the check returns false.
                process = Java.Lang.Runtime.GetRuntime().Exec(new[]
                {
                    "/system/xbin/which",  "su"
                });
                var bufferedReader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(process.InputStream));
                return bufferedReader.ReadLine() != null;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The process is destroyed on every path, including after an early return or an
                // exception.
                process?.Destroy();
            }
        }
    }
}
namespace Garmero.Droid
{
    /// <summary>
    /// Extends Java.Lang.Object so the listener can be handed to Android views as a Java object.
    /// The action is invoked on every click without a null check.
    /// </summary>
    public class CustomOnClickListener : Object, Android.Views.View.IOnClickListener
    {
        private Action mOnClickAction;
        public CustomOnClickListener(Action action)
        {
            mOnClickAction = action;
        }
        public void OnClick(View v)
        {
            mOnClickAction.Invoke();
        }
    }
}
namespace Garmero.Droid
{
    public class Account
    {
        /// <summary>
        /// Returns false when there is no current user, no account config or no register status;
        /// only a GeneralApproval of INACTIVE yields true.
        /// </summary>
        public static bool IsDisabled()
        {
            if (ObjectUtils.IsNull(AppSharedSettings.CurrentUser))
                return false;
            if (ObjectUtils.IsNull(UserSharedSettings.AccountConfig))
                return false;
            if (ObjectUtils.IsNull(SharedUserConfig.CustomerRegisterStatus))
                return false;
            return SharedCustomerRegisterStatus.GeneralApproval == StatusEnum.INACTIVE;
        }
    }
}
namespace Garmero.Droid
{
    [Android.App.Activity(Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class DocumentGroupDetailActivity : BaseCompatActivity
    {
        /// <summary>
        /// Key of the boolean flag passed through SetNecessaryUpdate after a successful upload.
        /// </summary>
        public const string DOCUMENTS_SENT_PARAM = "documentsSent";
        public const int REQUEST_CODE = 57;

        private DocumentModel mDocumentModel;
        private DocumentGroupDetailTab mTabDocuments;
        private DocumentGroupDetailTab mTabDocumentsAccepted;
        private LinearLayout mDocumentsAcceptedList;
        private AttachmentView mAttachmentView;
        private GarmeroButton mFinalizeButton;
        private DocumentAttachmentAdapter mDocumentAttachmentAdapter;

        protected override int LayoutResource => Resource.Layout.activity_document_group_detail;

        /// <summary>
        /// Steps follow a fixed order: the model is read before the toolbar and attachment view use
        /// its title, the accepted-documents list view is found before FillDocumentsAccepted adds
        /// rows, and the adapter is created last in FillDocuments.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.no_animation, Resource.Animation.no_animation);

            mDocumentModel = IntentUtils.GetModel<DocumentModel>(Intent);

            SetToolbarTitle(mDocumentModel.Title);
            SetHomeActionContentDescription(GetString(Resource.String.cd__toolbar_back_button));

            mTabDocuments = FindViewById<DocumentGroupDetailTab>(Resource.Id.tab_documents);
            mTabDocuments.SetBottomLineVisible(false);

            mFinalizeButton = FindViewById<GarmeroButton>(Resource.Id.finalizeButton);
            mTabDocumentsAccepted = FindViewById<DocumentGroupDetailTab>(Resource.Id.tab_documents_accepted);
            mDocumentsAcceptedList = mTabDocumentsAccepted.FindViewById<LinearLayout>(Resource.Id.list);

            mAttachmentView = FindViewById<AttachmentView>(Resource.Id.attachmentView);
            mAttachmentView.SetTitle(mDocumentModel.Title);
            mAttachmentView.SetSubtitle(GetAttachmentSubtitle());
            // Runs when the attachment view reports a change: it flags the caller for update and
            // shows the finalize button only while unsent files exist. It reads the adapter, which
            // FillDocuments assigns after this line; exceptions are sent to MobileAlertManager
            // with the current objects rather than thrown.
            mAttachmentView.OnUpdateNecessary = delegate
            {
                try
                {
                    SetNecessaryUpdate();
                    mFinalizeButton.SetVisible(mDocumentAttachmentAdapter.NewFiles.Any());
                }
                catch (System.Exception ex)
                {
                    MobileAlertManager.Alert(ex,  "DocumentGroupDetailActivity.OnCreate 1",  MobileAlertManager.ValidateParameters(this,  mDocumentModel,  mDocumentAttachmentAdapter,  mAttachmentView));
                }
            };
            mFinalizeButton.OnClick = new Action(SendDocuments);

            FillDocumentsAccepted();
            FillDocuments();
        }
        /// <summary>
        /// Adds one row per line of the model's description, so "ID\nProof of address" produces two
        /// rows in the accepted list.
        /// </summary>
        void FillDocumentsAccepted()
        {
            foreach (var description in mDocumentModel.Description.Split("\n").ToList())
            {
                // Inflated with a null root, so each row takes the layout parameters AddView gives
                // it.
                var item = LayoutInflater.Inflate(Resource.Layout.item_document_accepted,  null);
                item.FindViewById<CustomTextView>(Resource.Id.item_document_accepted_name).Text = description;
                mDocumentsAcceptedList.AddView(item);
            }
        }
        /// <summary>
        /// The finalize button starts hidden when the adapter has no new files.
        /// </summary>
        void FillDocuments()
        {
            mDocumentAttachmentAdapter = new DocumentAttachmentAdapter(this,  mDocumentModel);
            mAttachmentView.SetAdapter(mDocumentAttachmentAdapter);
            mFinalizeButton.SetVisible(mDocumentAttachmentAdapter.NewFiles.Any());
        }

        /// <summary>
        /// Goes through OnBackPressed so the unsent-files confirmation also applies to the toolbar
        /// back button.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            OnBackPressed();
            base.OnHomeButtonClick();
        }

        /// <summary>
        /// Closes through ActivityUtils rather than base.OnBackPressed. When new files are still
        /// unsent, a dialog built with their count asks for confirmation, and only its positive
        /// button closes the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            if (mDocumentAttachmentAdapter.NewFiles.Any())
            {
                var dialog = MaterialDialogManager.Create(this,  Resource.String.sure,  $"Você não finalizou o envio de {mDocumentAttachmentAdapter.NewFiles.Count} documento(s). Tem certeza deseja que sair desta tela mesmo assim?");
                dialog.SetNegativeButton(Resource.String.cancel);
                dialog.SetPositiveButton(Resource.String.goOut, () => {
                    ActivityUtils.CloseActivityToRight(this);
                });
            }
            else
            {
                ActivityUtils.CloseActivityToRight(this);
            }
        }

        /// <summary>
        /// async void so it can serve as the finalize button's Action. Sends the public ids of the
        /// adapter's new files to the API while a progress dialog is shown, and dismisses that
        /// dialog after either outcome.
        /// </summary>
        private async void SendDocuments()
        {
            var files = mDocumentAttachmentAdapter.NewFiles.Select(garmeroFile => garmeroFile.PublicId).ToList();

            var progressDialog = GarmeroProgressDialog.Create(this);

            var requests = await ApiDocumentActions.Post(mDocumentModel,  files);
            // On success the caller is flagged with documentsSent = true, the first-document event
            // is tracked only when the server says so, and the screen closes. On failure the error
            // message goes to the onboarding tracker and the request's error is shown in a
            // snackbar, leaving the screen open for a retry.
            if (requests.GetResponse(out DocumentModel model))
            {
                SetNecessaryUpdate(BundleUtils.Create(DOCUMENTS_SENT_PARAM,  true));

                if (model.IsFirstDocumentSent)
                    FirebaseCore.TrackFirstDocumentSent();

                OnboardingTracker.DocumentSent();

                ActivityUtils.CloseActivityToRight(this);
            }
            else
            {
                OnboardingTracker.DocumentSent(requests.ErrorMessage);
                GarmeroSnackbar.Show(this,  requests);
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// Video is tested before selfie, so a model flagged as both gets the video-recording
        /// prompt; anything else gets the select-a-document prompt.
        /// </summary>
        string GetAttachmentSubtitle()
        {
            if (mDocumentModel.IsVideoDocument)
                return "Toque aqui para gravar o vídeo";
            if (mDocumentModel.IsSelfieDocument)
                return "Toque aqui para tirar sua selfie";
            return "Toque aqui para selecionar o documento";
        }
    }
}
