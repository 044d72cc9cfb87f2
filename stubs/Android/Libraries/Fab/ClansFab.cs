// Stands in for the Clans FloatingActionButton library (Clans.Fab). Plain views: the menu keeps
// its open/closed state and its buttons; its main button toggles it; buttons raise Click.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Clans.Fab
{
    [Register("com/github/clans/fab/FloatingActionButton")]
    public class FloatingActionButton : ImageButton
    {
        public const int SizeNormal = 0;
        public const int SizeMini = 1;
        public const int SIZE_MINI = SizeMini;

        public FloatingActionButton(Context context)
            : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int ButtonSize { get; set; }

        public string LabelText { get; set; }

        public int ColorNormal { get; private set; }

        public int ColorPressed { get; private set; }

        public int ColorRipple { get; private set; }

        /// <summary>
        /// Stores the resource id itself, and the two setters below do the same. The Clans library
        /// resolves the id to a colour, so ColorNormal, ColorPressed and ColorRipple hold resource
        /// ids here, not colour values.
        /// </summary>
        public void SetColorNormalResId(int colorResId)
        {
            ColorNormal = colorResId;
        }

        public void SetColorPressedResId(int colorResId)
        {
            ColorPressed = colorResId;
        }

        public void SetColorRippleResId(int colorResId)
        {
            ColorRipple = colorResId;
        }
    }

    [Register("com/github/clans/fab/FloatingActionMenu")]
    public class FloatingActionMenu : ViewGroup
    {
        private readonly FloatingActionButton menuButton;
        private readonly List<FloatingActionButton> menuButtons = new List<FloatingActionButton>();
        private IOnMenuToggleListener toggleListener;

        public FloatingActionMenu(Context context)
            : this(context, null)
        {
        }

        public FloatingActionMenu(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            menuButton = new FloatingActionButton(context);
            MenuIconView = new ImageView(context);
            menuButton.Click += (sender, e) => Toggle(Animated);
            AddView(menuButton);

            // A click on the menu itself lands on its main button.
            Click += (sender, e) => menuButton.PerformClick();
        }

        /// <summary>Buttons declared inside the menu in a layout become its menu buttons.</summary>
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is FloatingActionButton fab && fab != menuButton && !menuButtons.Contains(fab))
                {
                    menuButtons.Add(fab);
                    fab.Visibility = IsOpened ? ViewStates.Visible : ViewStates.Invisible;
                }
            }
        }

        public bool IsOpened { get; private set; }

        public bool Animated { get; set; } = true;

        public bool IconAnimated { get; set; } = true;

        public AnimatorSet IconToggleAnimatorSet { get; set; }

        public ImageView MenuIconView { get; }

        public bool ClosedOnTouchOutside { get; private set; }

        public void SetClosedOnTouchOutside(bool close)
        {
            ClosedOnTouchOutside = close;
        }

        public void SetOnMenuToggleListener(IOnMenuToggleListener listener)
        {
            toggleListener = listener;
        }

        public void AddMenuButton(FloatingActionButton fab)
        {
            menuButtons.Add(fab);
            fab.Visibility = IsOpened ? ViewStates.Visible : ViewStates.Invisible;
            AddView(fab);
        }

        public void RemoveAllMenuButtons()
        {
            Close(true);
            foreach (var fab in menuButtons)
            {
                RemoveView(fab);
            }
            menuButtons.Clear();
        }

        public void Toggle(bool animate)
        {
            if (IsOpened)
            {
                Close(animate);
            }
            else
            {
                Open(animate);
            }
        }

        /// <summary>
        /// The animate argument is ignored: the buttons appear at once. The Clans library shows
        /// them one by one with an animation when it is true.
        /// </summary>
        public void Open(bool animate)
        {
            SetOpened(true);
        }

        public void Close(bool animate)
        {
            SetOpened(false);
        }

        /// <summary>Hides the whole menu (closing it first).</summary>
        public void HideMenu(bool animate)
        {
            Close(animate);
            Visibility = ViewStates.Invisible;
        }

        public void ShowMenu(bool animate)
        {
            Visibility = ViewStates.Visible;
        }

        /// <summary>Hides the main button (closing the menu first).</summary>
        public void HideMenuButton(bool animate)
        {
            Close(animate);
            menuButton.Visibility = ViewStates.Invisible;
        }

        public void ShowMenuButton(bool animate)
        {
            menuButton.Visibility = ViewStates.Visible;
        }

        private void SetOpened(bool opened)
        {
            if (IsOpened == opened)
            {
                return;
            }

            IsOpened = opened;
            // A button the app set GONE stays hidden: the menu opens and closes only the others.
            foreach (var fab in menuButtons.Where(f => f.Visibility != ViewStates.Gone))
            {
                fab.Visibility = opened ? ViewStates.Visible : ViewStates.Invisible;
            }
            if (IconAnimated)
            {
                IconToggleAnimatorSet?.Start();
            }
            toggleListener?.OnMenuToggle(opened);
        }

        public interface IOnMenuToggleListener : IJavaObject
        {
            void OnMenuToggle(bool opened);
        }
    }
}
