/*
 * Shows a two-stage how-to screen for document capture: an intro panel (startView) and a steps
 * panel (stepsView) holding a ViewPager of step pages. Call SetDocumentType, directly or through
 * one of the three shortcut setters, before the view is used. That call sets both panels' layouts,
 * looks up the pager, the dots and the continue button, and wires their handlers. The first
 * continue click slides the intro out and the steps panel in. Later clicks advance the pager, and
 * the last page or the close view raises OnFinishAction.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views;
using System;

namespace Garmero.Droid
{
    class DocumentHowToView : FrameLayout, View.IOnClickListener
    {
        /// <summary>
        /// Raised on a continue click from the last page or on a close-view click; when it is null,
        /// nothing happens.
        /// </summary>
        public Action OnFinishAction { get; set; }

        GarmeroViewInflater startView;
        GarmeroViewInflater stepsView;
        HorizontalDots horizontalDots;
        ViewPager viewPager;
        Button continueStepButton;
        FrameLayout closeView;

        public DocumentHowToView(Context context) : base(context)
        {
            Inflate(context, Resource.Layout.DocumentHowToView, this);

            startView = FindViewById<GarmeroViewInflater>(Resource.Id.startView);
            stepsView = FindViewById<GarmeroViewInflater>(Resource.Id.stepsView);

            // Once stepsView is laid out and its width is known, it is shifted right by that width
            // so it starts offscreen, and then shown. OnClick treats a non-zero X as "intro still
            // showing".
            stepsView.RunAfterLayoutChanged(() =>
            {
                stepsView.SetX(stepsView.Width);
                stepsView.SetVisible(true);
            });

            closeView = FindViewById<FrameLayout>(Resource.Id.closeView);
        }

        public void SetOthersDocumentType() => SetDocumentType(DocumentType.OTHERS);
        public void SetSelfieDocument() => SetDocumentType(DocumentType.SELFIE);
        public void SetRgCnhDocumentType() => SetDocumentType(DocumentType.RG_CNH);

        public void SetDocumentType(DocumentType documentType)
        {
            if (documentType == DocumentType.VIDEO)
            {
                startView.SetLayout(Resource.Layout.DocumentHowToStart_Video);
                stepsView.SetLayout(Resource.Layout.DocumentHowToVideo);

                // Looked up after SetLayout, so these come from the video start layout that was
                // just set.
                TextView tvTitle = startView.FindViewById<TextView>(Resource.Id.tvTitle);
                TextView tvDescription = startView.FindViewById<TextView>(Resource.Id.tvDescription);
                tvTitle.SetText(Resource.String.document_how_to_video_start_title);
                tvDescription.SetText(Resource.String.document_how_to_video_start_description);
            }
            else if (documentType == DocumentType.SELFIE)
            {
                startView.SetLayout(Resource.Layout.DocumentHowToStartSelfie);
                stepsView.SetLayout(Resource.Layout.DocumentHowToSelfieSteps);
            }
            else
            {
                startView.SetLayout(Resource.Layout.DocumentHowToStart);
                stepsView.SetLayout(Resource.Layout.DocumentHowToSteps);
            }

            // The pager, dots and continue button are resolved only after both panel layouts are
            // set.
            viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
            // The adapter built for this document type fixes the page count that OnPageSelected
            // and SetNextStep compare against.
            viewPager.Adapter = new DocumentHowToPagerAdapter(documentType);
            viewPager.PageSelected += OnPageSelected;

            horizontalDots = FindViewById<HorizontalDots>(Resource.Id.horizontalDots);

            continueStepButton = stepsView.FindViewById<Button>(Resource.Id.continueStepButton);
            // The same button id is wired on both panels, so either layout's continue button
            // reaches OnClick. Only the stepsView button is kept for relabeling.
            startView.SetOnClickListener(Resource.Id.continueStepButton, this);
            stepsView.SetOnClickListener(Resource.Id.continueStepButton, this);

            horizontalDots.OnIndexSelected = (int i) => viewPager.SetCurrentItem(i, true);
            closeView.Click += (s, e) => OnFinishAction?.Invoke();
        }

        void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            horizontalDots.SetDotSelected(e.Position);

            // On the last index the label becomes got_it, otherwise continue_; with 3 pages, only
            // position 2 shows got_it. This matches SetNextStep, which finishes from that page.
            if (e.Position == viewPager.Adapter.Count - 1)
                continueStepButton.SetText(Resource.String.got_it);
            else
                continueStepButton.SetText(Resource.String.continue_);
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.continueStepButton)
            {
                // A non-zero X means the steps panel is still offscreen, so this first click
                // slides startView left by its width and moves stepsView to 0. From then on X is 0
                // and clicks advance pages.
                if (stepsView.GetX() != 0f)
                {
                    startView.MoveX(-startView.Width);
                    stepsView.MoveX(0f);
                }
                else SetNextStep();
            }
        }

        public void SetNextStep()
        {
            // Advances one page, animated, while not on the last page. With 3 pages, items 0 and 1
            // advance and item 2 falls through to OnFinishAction.
            if (viewPager.CurrentItem < viewPager.Adapter.Count - 1)
            {
                viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
                return;
            }

            OnFinishAction?.Invoke();
        }
    }
}
