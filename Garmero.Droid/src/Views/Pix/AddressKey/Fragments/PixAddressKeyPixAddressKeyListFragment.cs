/*
 * Keeps claims and keys together in one object list, claims first, which a private BaseAdapter
 * draws as single text rows. The host pushes data through OnUpdate, which replaces the list and
 * notifies the adapter. A click is dispatched on the item's runtime type. Service availability
 * comes from a bundle argument set by CreateInstance, defaults to true, and only enables or
 * disables the register button.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Models.Pix.AddressKey.Claims.Enums;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Services;
using Garmero.Droid.Views.Pix.AddressKey.Activities;
using Garmero.Droid.Views.Pix.AddressKey.Adapters;
using Garmero.Droid.Views.Pix.AddressKey.Interfaces;

namespace Garmero.Droid.Views.Pix.AddressKey.Fragments
{
    /// <summary>
    /// The user's keys, after the claims received for them. A claim opens its answer screen, a
    /// key that can be deleted opens the deletion, and the button registers a new key while the
    /// service is available.
    /// </summary>
    public class PixAddressKeyPixAddressKeyListFragment : BaseFragment, IPixAddressKeyListFragment
    {
        /// <summary>
        /// The argument key shared by CreateInstance and OnViewCreated. Both must use the same
        /// spelling for the flag to arrive.
        /// </summary>
        private const string IS_SERVICE_AVAILABLE_PARAM = "isServiceAvilableParam";

        protected override int LayoutResource => Resource.Layout.pix_address_key_list_fragment;

        /// <summary>
        /// Shared by reference with ItemAdapter, so changes made here are what the adapter draws.
        /// The casts elsewhere expect each entry to be a claim or a key.
        /// </summary>
        private readonly List<object> mItems = new List<object>();
        private ListView mListView;
        private ItemAdapter mAdapter;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Missing Arguments and a missing key both give true, so the button stays enabled by
            // default.
            var isServiceAvailable = Arguments?.GetBoolean(IS_SERVICE_AVAILABLE_PARAM, true) ?? true;

            mAdapter = new ItemAdapter(Activity, mItems);
            mListView = FindViewById<ListView>(Resource.Id.list);
            mListView.Adapter = mAdapter;
            // The position indexes mItems directly. This holds because the adapter's Count is
            // mItems.Count and the list has no header rows.
            mListView.ItemClick += (sender, args) => OnItemClick(mItems[args.Position]);

            var requestButton = FindViewById<GarmeroButton>(Resource.Id.button);
            requestButton.Text = "Cadastrar chave";
            requestButton.Enabled = isServiceAvailable;
            requestButton.SetOnClickListener(() => PixAddressKeyRequestActivity.Start(Activity));
        }

        /// <summary>
        /// May run before OnViewCreated. Then mAdapter is null, and the items wait in mItems until
        /// the adapter is built over the same list. A null argument is skipped, so passing both as
        /// null leaves the list empty.
        /// </summary>
        public void OnUpdate(List<PixAddressKeyDTO> addressKeys, List<PixAddressKeyExternalClaimDTO> externalClaims)
        {
            mItems.Clear();
            if (externalClaims != null) mItems.AddRange(externalClaims);
            if (addressKeys != null) mItems.AddRange(addressKeys);

            mAdapter?.NotifyDataSetChanged();
        }

        private void OnItemClick(object item)
        {
            if (item is PixAddressKeyExternalClaimDTO externalClaim)
            {
                PixAddressKeyExternalClaimReceivedActivity.Start(Activity, externalClaim);
                return;
            }

            // Anything that is not a claim is cast to a key, and any other type throws
            // InvalidCastException here.
            var addressKey = (PixAddressKeyDTO)item;
            if (addressKey.CanBeDeleted)
            {
                PixAddressKeyDeleteRequestActivity.Start(Activity, addressKey);
                return;
            }

            // A key that cannot be deleted only gets an information dialog with its title and
            // status.
            MaterialDialogManager.Create(Activity, BuildTitle(addressKey), $"Situação: {BuildStatus(addressKey.StatusEnum)}")
                .SetPositiveButton(Resource.String.ok);
        }

        private static string BuildTitle(PixAddressKeyDTO addressKey)
        {
            return $"{PixAddressKeyTypeSpinnerAdapter.GetTypeLabel(addressKey.TypeEnum)}: {PixService.MaskAddressKey(addressKey)}";
        }

        private static string BuildStatus(PixAddressKeyStatus status)
        {
            switch (status)
            {
                case PixAddressKeyStatus.ACTIVE: return "Ativa";
                case PixAddressKeyStatus.AWAITING_ACTIVATION: return "Aguardando ativação";
                case PixAddressKeyStatus.AWAITING_DELETION: return "Aguardando exclusão";
                case PixAddressKeyStatus.AWAITING_ACCOUNT_DELETION: return "Aguardando exclusão da conta";
                // Any status not listed above, including deleted ones, falls through to
                // "Excluída".
                default: return "Excluída";
            }
        }

        private static string BuildText(object item)
        {
            if (item is PixAddressKeyExternalClaimDTO claim)
            {
                // Any claim type other than OWNERSHIP_CLAIM is labelled as a portability request.
                var kind = claim.TypeEnum == PixAddressKeyClaimType.OWNERSHIP_CLAIM ? "reivindicação" : "portabilidade";
                // A claim without an AddressKey shows an empty key after the colon.
                return $"Pedido de {kind} recebido: {claim.AddressKey?.Key}";
            }

            var addressKey = (PixAddressKeyDTO)item;
            return $"{BuildTitle(addressKey)} ({BuildStatus(addressKey.StatusEnum)})";
        }

        public static PixAddressKeyPixAddressKeyListFragment CreateInstance(bool isServiceAvailable)
        {
            var arguments = new Bundle();
            arguments.PutBoolean(IS_SERVICE_AVAILABLE_PARAM, isServiceAvailable);

            return new PixAddressKeyPixAddressKeyListFragment
            {
                Arguments = arguments
            };
        }

        /// <summary>
        /// One text row per claim or key.
        /// </summary>
        private class ItemAdapter : BaseAdapter
        {
            private readonly Context mContext;
            private readonly List<object> mItems;

            public ItemAdapter(Context context, List<object> items)
            {
                mContext = context;
                mItems = items;
            }

            public override int Count => mItems.Count;

            /// <summary>
            /// Always returns null. Click handling reads mItems instead of calling GetItem.
            /// </summary>
            public override Java.Lang.Object GetItem(int position) => null;

            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled TextView is reused, with its text and padding set again each time,
                // since it may hold another row's content.
                var textView = convertView as TextView ?? new TextView(mContext);
                textView.Text = BuildText(mItems[position]);
                // Android's SetPadding takes raw pixels, so this spacing does not scale with
                // screen density.
                textView.SetPadding(48, 32, 48, 32);
                return textView;
            }
        }
    }
}
