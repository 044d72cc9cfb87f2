/*
 * Supplies the how-to pages shown before a capture, picking a fixed set of layouts by document
 * type. The private indexer maps a pager position to a layout id through GetPages. InstantiateItem
 * inflates that layout, fills in the VIDEO or SELFIE texts, and adds the page to the container.
 * The page views themselves serve as the pager's keys: IsViewFromObject compares them by reference
 * and DestroyItem removes them.
 */
using Android.Views;
using AndroidX.ViewPager.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.TextViews;
using Java.Lang;

namespace Garmero.Droid
{
    /// <summary>
    /// Receberá a lista de layouts do DocHowTo e retorna a visualização de cada um
    /// </summary>
    public class DocumentHowToPagerAdapter : PagerAdapter
    {
        private readonly DocumentType mDocumentType;
        /// <summary>
        /// Each set lists its pages in display order; Count is the length of the chosen set, which
        /// is three for every set here.
        /// </summary>
        private readonly int[] mPagesRg = {
            Resource.Layout.page_info_rg,
            Resource.Layout.page_info_rg_2,
            Resource.Layout.page_info_rg_3
        };

        private readonly int[] mVideoRecord = 
        {
            Resource.Layout.page_video_record_dot_1,
            Resource.Layout.page_video_record_dot_2,
            Resource.Layout.page_video_record_dot_3
        };

        private readonly int[] mPagesOthers = {
            Resource.Layout.page_others,
            Resource.Layout.page_others_2,
            Resource.Layout.page_others_3
        };

        private readonly int[] mSelfie = {
            Resource.Layout.page_selfie_page_1,
            Resource.Layout.page_selfie_page_2,
            Resource.Layout.page_selfie_page_3
        };

        /// <summary>
        /// Calls GetPages on every access. A position past the end of the set throws inside
        /// InstantiateItem's try, and that failure is reported with step 0.
        /// </summary>
        private int this[int position] => GetPages()[position];
        
        public DocumentHowToPagerAdapter(DocumentType documentType)
        {
            this.mDocumentType = documentType;
        }

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            // Holds the last finished action and goes into the alert text. For example, 4 means
            // all three VIDEO text views were looked up but setting the first text failed, such as
            // when a lookup returned null.
            var actualStep = 0;

            try
            {
                // Inflated without a parent, so the root's layout attributes are not applied by
                // the inflater.
                var view = LayoutInflater.FromContext(container.Context).Inflate(this[position], null);
                actualStep = 1;

                if (mDocumentType == DocumentType.VIDEO)
                {
                    CustomTextView textDotOne = view.FindViewById<CustomTextView>(Resource.Id.textRecordVideoOption1);
                    actualStep = 2;
                    
                    CustomTextView textDotTwo = view.FindViewById<CustomTextView>(Resource.Id.textRecordVideoOption2);
                    actualStep = 3;
                    
                    CustomTextView textDotThree = view.FindViewById<CustomTextView>(Resource.Id.textRecordVideoOption3);
                    actualStep = 4;

                    textDotOne.SetText(Resource.String.mobile_informe_seu_nome);
                    actualStep = 5;
                    
                    textDotTwo.SetText(Resource.String.mobile_diga_identidade);
                    actualStep = 6;
                    
                    textDotThree.SetText(Resource.String.mobile_diga_cpf);
                    actualStep = 7;
                }
                else if (mDocumentType == DocumentType.SELFIE)
                {
                    actualStep = 8;
                    // These hints are literal strings set in code, unlike the VIDEO texts, which
                    // come from string resources.
                    view.SetTextViewText(Resource.Id.text_infoOne, "Escolha um ambiente bem iluminado");
                    
                    actualStep = 9;
                    view.SetTextViewText(Resource.Id.text_infoTwo, "Retire óculos, bonés, lenços e chapéus");
                    
                    actualStep = 10;
                    view.SetTextViewText(Resource.Id.text_infoThree, "Coloque o celular na altura dos olhos e centralize seu rosto para ficar dentro da moldura");
                    actualStep = 11;
                }

                container.AddView(view);
                actualStep = 12;
                
                return view;
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e, "DocumentHowToPagerAdapter.InstantiateItem", $"Última posição salva: {actualStep}");
            }
            
            // On failure a blank view is returned without being added to the container.
            return new View(container.Context);
        }
        
        
        public override int Count => GetPages().Length;

        public override bool IsViewFromObject(View view, Object @object)
        {
            // Reference equality, since InstantiateItem returns the page view itself as the key.
            return (View) @object == view;
        }

        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            container.RemoveView((View) @object);
        }

        
        #region Functions

        private int[] GetPages()
        {
            if (mDocumentType == DocumentType.RG_CNH)
            {
                return mPagesRg;
            }
            
            if (mDocumentType == DocumentType.OTHERS)
            {
                return mPagesOthers;
            }

            if (mDocumentType == DocumentType.VIDEO)
            {
                return mVideoRecord;
            }

            if (mDocumentType == DocumentType.SELFIE)
            {
                return mSelfie;
            }

            // Any other type yields an empty set, so Count is zero and the pager shows no pages.
            return new int[0];
        }

        #endregion
    }
}
