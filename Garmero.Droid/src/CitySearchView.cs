/*
 * Text field that, when tapped, opens a full-screen search overlay on the activity's main frame
 * layout. The overlay lists cities from ApiCityActions that match the typed text and writes the
 * chosen one back into the field. ShowCitySearch builds the overlay and hides the frame's other
 * children, and HideCitySearch reverses that and restores the saved scroll position. The current
 * city lives in CityModel, which SetSelectedCity can also fill from a model, a JSON string or an
 * id. Each selection goes through SetCityText.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Java.Lang;
using Newtonsoft.Json;

namespace Garmero.Droid
{
    public class CitySearchView : FrameLayout
    {
        public CityModel CityModel { get; set; }
        /// <summary>
        /// Resolved on first open from the current activity, trying the frameLayout id and then
        /// frame_layout_main. Assigning it beforehand chooses the host instead.
        /// </summary>
        public FrameLayout mainFrameLayout;
        public bool CitySearchVisible => this.searchView != null;
        public bool Opened { get; set; }
        public Action<CityModel> OnCitySelected { get; set; }

        private View searchView;
        private CustomLoading customLoading;
        private ListView cityListView;
        private CitySearchAdapter citySearchAdapter;
        private GarmeroEditText cityText;
        private ScrollView scrollView;
        private EditText cityTextSearch;
        private int scrollY;

        /// <summary>
        /// One handler is reused so that each keystroke can cancel the search still pending from
        /// the previous one.
        /// </summary>
        private Handler handler;
        private bool enabled = true;

        public CitySearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.handler = new Handler();
            // The field style comes from SetStyle below; the (Context, int) constructor takes a hint
            // string id, not a style attribute.
            this.cityText = new GarmeroEditText(context, (IAttributeSet)null);
            this.cityText.SetStyle(Resource.Style.FieldStyle);
            this.cityText.OnTouchAction = async (e) =>
            {
                // Only a finger lift opens the overlay, and only while SetEnabled has not turned
                // it off. The field stays disabled while opening so repeated taps cannot stack
                // several overlays.
                if (e.Event.Action == MotionEventActions.Up && this.enabled)
                {
                    cityText.Enabled = false;
                    await this.ShowCitySearch();
                    cityText.EnableAfter(1000);
                }
            };

            this.AddView(cityText);
        }

        private async Task ShowCitySearch()
        {
            this.scrollView = ViewUtils.GetScrollView(this);
            this.scrollY = this.scrollView.ScrollY;

            this.searchView = View.Inflate(Context, Resource.Layout.CitySearchViewLayout, null);

            this.cityTextSearch = this.searchView.FindViewById<EditText>(Droid.Resource.Id.city_search_edittext);
            this.cityListView = this.searchView.FindViewById<ListView>(Droid.Resource.Id.city_list);
            this.customLoading = this.searchView.FindViewById<CustomLoading>(Droid.Resource.Id.customLoading);

            this.cityListView.ItemClick += (sender, e) =>
            {
                this.CityModel = this.citySearchAdapter[e.Position];
                SetCityText(CityModel);
                HideCitySearch();
            };

            // Prefills the search box with the current city's name, so the first list is filtered
            // by it. With no city, the first search uses the empty text.
            if (this.CityModel.IsNotNull())
            {
                this.cityTextSearch.Text = this.CityModel.Name;
            }

            await this.FindCities(this.cityTextSearch.Text);

            this.cityTextSearch.AfterTextChanged += (sender, e) =>
            {
                // Searches start at three characters. Each change clears pending callbacks and
                // reposts, so only text left unchanged for 300 ms reaches the API. Typing "abc"
                // and then quickly "abcd" yields one search, for "abcd".
                if (this.cityTextSearch.Text.Length >= 3)
                {
                    try
                    {
                        this.handler.RemoveCallbacksAndMessages(null);
                        this.handler.PostDelayed(async () =>
                        {
                            await this.FindCities(this.cityTextSearch.Text);
                        }, 300);
                    }
                    catch
                    {
                    }
                }
            };

            this.searchView.DetachFromParent();

            if (mainFrameLayout.IsNull())
            {
                mainFrameLayout = BaseCompatActivity.CurrentActivity.FindViewById<FrameLayout>(Droid.Resource.Id.frameLayout) ??
                   BaseCompatActivity.CurrentActivity.FindViewById<FrameLayout>(Droid.Resource.Id.frame_layout_main);
            }

            ViewVisibilityUtils.SetChildrenVisible(mainFrameLayout, false);
            mainFrameLayout.AddView(searchView);
            this.cityTextSearch.RequestFocus();
            Keyboard.Show(mainFrameLayout);
            // Opened becomes true only 300 ms later, and OnBackPressedEvent ignores back presses
            // until then.
            ActionUtils.RunAfter(() =>
            {
                this.Opened = true;
            }, 300);
        }

        public void HideCitySearch()
        {
            mainFrameLayout.RemoveView(searchView);
            ViewVisibilityUtils.SetChildrenVisible(mainFrameLayout, true);
            Keyboard.Hide(mainFrameLayout);
            ActionUtils.RunAfter(() => this.scrollView.ScrollY = scrollY, 200);
            this.searchView = null;
            this.Opened = false;
        }

        public void SetSelectedCity(object city)
        {
            if (city.IsNull())
                return;

            string cityId = null;
            if (city is CityModel)
            {
                CityModel = (CityModel)city;
                SetCityText(CityModel);
                return;
            }

            // Text that parses as CityModel JSON supplies the id, and anything that fails to parse
            // is used as the id itself. Either way the city is then fetched by id and, on success,
            // replaces CityModel and updates the field.
            try
            {
                CityModel = JsonConvert.DeserializeObject<CityModel>(city.ToString());
                cityId = CityModel.Id.ToString();
            }
            catch
            {
                cityId = city.ToString();
            }


            if (!cityId.IsEmpty())
            {
                ViewUtils.RunOnUiThread(async () =>
                {
                    var result = await ApiCityActions.Get(cityId);
                    if (result.ResponseRequest)
                    {
                        CityModel = (CityModel)result.ResponseGet;
                        SetCityText(CityModel);
                    }
                });
            }
        }

        public async Task FindCities(string cityName)
        {
            // The loading indicator wraps the request. On a failed response the previous adapter
            // and list stay in place.
            this.customLoading.ToggleLoading(true);

            var result = await ApiCityActions.List(cityName);

            if (result.ResponseRequest)
            {
                ObjectListModel<CityModel> cityList = (ObjectListModel<CityModel>)result.ResponseList;

                this.citySearchAdapter = new CitySearchAdapter(this.Context, cityList.Data);
                this.cityListView.Adapter = citySearchAdapter;
            }

            this.customLoading.ToggleLoading(false);
        }

        public void SetCityText(CityModel cityModel)
        {
            // Raises OnCitySelected with the CityModel property, not the argument, so CityModel is
            // assigned before each call in this class.
            OnCitySelected?.Invoke(CityModel);

            // The district is shown only when it is non-empty and differs from the name. District
            // A and name B give "A - B - " followed by what GetStateNameByCode returns for State;
            // otherwise only name and state are shown.
            if (cityModel.District != cityModel.Name && !cityModel.District.IsEmpty())
            {
                this.cityText.Text = cityModel.District + " - " + cityModel.Name + " - " + cityModel.State.GetStateNameByCode();
            }
            else
            {
                this.cityText.Text = cityModel.Name + " - " + cityModel.State.GetStateNameByCode();
            }
        }

        public bool ValidateField()
        {
            if (this.cityText.Text.IsEmpty())
            {
                CustomToast.Create(Resource.String.open_fit_checkin_requiried_city_field);
                return false;
            }

            return true;
        }

        public GarmeroEditText GetGarmeroEditText()
        {
            return this.cityText;
        }

        public void SetEnabled(bool enabled)
        {
            this.enabled = enabled;
            this.cityText.Focusable = enabled;
        }

        /// <summary>
        /// Returns true when it consumed the back press by closing an open overlay, so the caller
        /// can skip its own back handling.
        /// </summary>
        public bool OnBackPressedEvent()
        {
            if (this.CitySearchVisible && Opened)
            {
                HideCitySearch();
                return true;
            }

            return false;
        }
    }
}
