/*
 * Collects a registrant's personal details and stores them in the shared Response.Register model,
 * returning to them when the view is built again. The constructor sets placeholders, wires
 * handlers, fills the gender and country pickers, then restores any saved values from
 * Response.Register. The location pickers cascade: a country choice loads states, a state choice
 * fetches and reloads cities, and a city choice sets CityId, with the chosen ids kept in fields.
 * Tapping Next checks every field in a fixed order, copies the values into Response.Register, sets
 * Globals.IsRegisterNext and replaces the main page with a new PageRegister("Student").
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.System;
using IxriNor.Models.LocalResource;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.Database;
using IxriNor.Models;

namespace IxriNor.Views.ChildRegister
{
    public partial class ViewPersonalInfo : ContentView
    {
        /// <summary>
        /// Ids of the current country, state and city choices plus the chosen gender text; each
        /// stays null until its picker resolves a selection, and Next refuses the form while any is
        /// empty.
        /// </summary>
        string CountryId, StateId, CityId, Gender;
        public ViewPersonalInfo()
        {
            InitializeComponent();
            //--------- Set Data ---------
            SetDataOnLoad();
        }

        //--------- Set Data On Load ---------
        private void SetDataOnLoad()
        {
            //--------- SetData ---------
            TextFullName.Placeholder = Messages.TextFullName;
            TextMobileNo.Placeholder = Messages.TextCellNumber;
            TextEmailAddress.Placeholder = Messages.TextEmailAddress;
            TextAddress.Placeholder = Messages.TextCurrentAddress;
            PickerCountry.Title = Messages.TextCountry;
            PickerState.Title = Messages.TextState;
            PickerCity.Title = Messages.TextCity;
            PickerGender.Title = Messages.TextGender;
            TextZipcode.Placeholder = Messages.TextZipcode;
            TextSumbit.Text = Messages.TextNext.ToUpper();

            //--------- Text Color ---------
            TextFullName.PlaceholderColor = Color.Gray;
            TextMobileNo.PlaceholderColor = Color.Gray;
            TextEmailAddress.PlaceholderColor = Color.Gray;
            TextAddress.PlaceholderColor = Color.Gray;
            TextZipcode.PlaceholderColor = Color.Gray;
            TextSumbit.TextColor = Color.White;

            //--------- Buuton Next Tap Event ---------
            var TapStackNext = new TapGestureRecognizer();
            StackSubmit.GestureRecognizers.Add(TapStackNext);
            TapStackNext.Tapped += TapStackNext_Tapped;

            // These handlers are attached before the restore step at the end of this method, so
            // setting SelectedItem there raises SelectedIndexChanged and runs the same cascade as
            // a user pick, filling CountryId, StateId and CityId.
            TextMobileNo.TextChanged += TextMobileNo_TextChanged;
            PickerCountry.SelectedIndexChanged += PickerCountry_SelectedIndexChanged;
            PickerState.SelectedIndexChanged += PickerState_SelectedIndexChanged;
            PickerCity.SelectedIndexChanged += PickerCity_SelectedIndexChanged;
            PickerGender.SelectedIndexChanged += PickerGender_SelectedIndexChanged;

            // Gender items must exist before the saved gender is assigned further down, or the
            // selection has nothing to match.
            foreach (string gender in RegisterHelpers.GetGender())
            {
                PickerGender.Items.Add(gender);
            }

            var TapGender = new TapGestureRecognizer();
            ImageArrowGender.GestureRecognizers.Add(TapGender);
            TapGender.Tapped += TapGender_Tapped;

            var TapCountry = new TapGestureRecognizer();
            ImageArrowCountry.GestureRecognizers.Add(TapCountry);
            TapCountry.Tapped += TapCountry_Tapped;

            var TapState = new TapGestureRecognizer();
            ImageArrowState.GestureRecognizers.Add(TapState);
            TapState.Tapped += TapState_Tapped;

            var TapCity = new TapGestureRecognizer();
            ImageArrowCity.GestureRecognizers.Add(TapCity);
            TapCity.Tapped += TapCity_Tapped;

            // Countries are loaded before the restore below, so the saved country name can be
            // selected in the picker.
            GetCountry();

            TextFullName.Text = Response.Register.FullName;
            TextEmailAddress.Text = Response.Register.EmailAddress;
            TextAddress.Text = Response.Register.Address;
            TextMobileNo.Text = Response.Register.MobileNo;
            TextZipcode.Text = Response.Register.Zipcode;
            PickerGender.SelectedItem = Response.Register.Gender;

            // A non-empty saved city is taken as the sign that this step was completed before;
            // country, state and city are then selected in that order, because each selection
            // loads the list the next one needs.
            if (!string.IsNullOrEmpty(Response.Register.City))
            {
                PickerCountry.SelectedItem = Response.Country.Where(x => x.CountryId.Equals(Response.Register.Country)).SingleOrDefault().CountryName;
                PickerState.SelectedItem = Response.State.Where(x => x.StateId.Equals(Response.Register.State)).SingleOrDefault().StateName;
                PickerCity.SelectedItem = Response.City.Where(x => x.CityId.Equals(Response.Register.City)).SingleOrDefault().CityName;
                Globals.IsRegisterNext = true;
            }
        }

        private void TapCity_Tapped(object sender, EventArgs e)
        {
            PickerCity.Focus();
        }

        private void TapState_Tapped(object sender, EventArgs e)
        {
            PickerState.Focus();
        }

        private void TapCountry_Tapped(object sender, EventArgs e)
        {
            PickerCountry.Focus();
        }

        private void TapGender_Tapped(object sender, EventArgs e)
        {
            PickerGender.Focus();
        }

        /// <summary>
        /// Once the entry holds 10 or more characters it is passed through FormatePhoneNumber, then
        /// anything past 12 characters is cut off; for example, 14 characters keep only the first
        /// 12. Setting Text raises this handler again, and the 12-character cap matches the
        /// exact-length check at Next.
        /// </summary>
        private void TextMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            string num = TextMobileNo.Text;
            if (TextMobileNo.Text.Length >= 10)
            {
                TextMobileNo.Text = ValidationHelpers.FormatePhoneNumber(num);
            }
            if (TextMobileNo.Text.Length > 12)
            {
                TextMobileNo.Text = TextMobileNo.Text.Remove(12);
            }
        }

        /// <summary>
        /// When a saved full name exists, refills the entries and gender, appends every cached
        /// country, state and city to the pickers, and selects entries found by SingleOrDefault
        /// lookups on the stored ids.
        /// </summary>
        private void SetRegisterData()
        {
            if (Response.Register != null && !string.IsNullOrEmpty(Response.Register.FullName))
            {
                TextFullName.Text = Response.Register.FullName;
                TextMobileNo.Text = Response.Register.MobileNo;
                TextZipcode.Text = Response.Register.Zipcode;
                TextEmailAddress.Text = Response.Register.EmailAddress;
                PickerGender.SelectedItem = Gender;

                //--------- Picker Country ---------
                foreach (Country country in Response.Country)
                {
                    PickerCountry.Items.Add(country.CountryName);
                }

                //--------- Picker State ---------
                foreach (State state in Response.State)
                {
                    PickerState.Items.Add(state.StateName);
                }

                //--------- Picker City ---------
                foreach (City City in Response.City)
                {
                    PickerCity.Items.Add(City.CityName);
                }

                //--------- Selected Country ---------
                PickerCity.SelectedItem = Response.City.Where(x => x.CityId.Equals(CityId)).SingleOrDefault().CityName;
                PickerCountry.SelectedItem = Response.Country.Where(x => x.CountryId.Equals(CityId)).SingleOrDefault().CountryName;
                PickerState.SelectedItem = Response.State.Where(x => x.StateId.Equals(CityId)).SingleOrDefault().StateName;
            }
        }

        /// <summary>
        /// Shows the message as a toast through the platform implementation of ToastMessage
        /// resolved by DependencyService.
        /// </summary>
        private void ShowErrorMessage(string message)
        {
            DependencyService.Get<ToastMessage>().ShowToastMessage(message);
        }

        //--------- Picker Gender Selected ---------
        private void PickerGender_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Gender is kept as the displayed item text, and that text is what is saved to
            // Response.Register.
            Gender = PickerGender.Items[PickerGender.SelectedIndex];
        }

        //--------- Get Country ---------
        private void GetCountry()
        {
            // The country list is fetched only while Response.Country is empty, so later builds of
            // the view reuse the cached list. The call waits on .Result, so the fetch finishes
            // before the picker is filled. Its bool result is not read; the loop adds whatever
            // Response.Country holds.
            PageRegister.SetLoadingVisibility(true);

            //---------- API Call ---------
            if (Response.Country.Count == 0)
            {
                bool isResponse = RegisterHelpers.GetCountryAsync().Result;
            }

            foreach (Country country in Response.Country)
            {
                PickerCountry.Items.Add(country.CountryName);
            }

            PageRegister.SetLoadingVisibility(false);
        }

        //--------- Picker Country Selected ---------
        private void PickerCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected display name is matched back to a Country, and CountryId is set only
            // when a match is found. States are fetched only while Response.State is empty;
            // otherwise the cached states are added to the picker as they are.
            PageRegister.SetLoadingVisibility(true);
            //--------- Selected Country ---------
            Country Country = Response.Country.Where(x => x.CountryName.Equals
                                    (PickerCountry.Items[PickerCountry.SelectedIndex])).SingleOrDefault();
            if (Country != null)
            {
                CountryId = Country.CountryId;
                //---------- API Call ---------
                if (Response.State.Count == 0)
                {
                    bool isResponse = RegisterHelpers.GetStateAsync(Country.CountryId).Result;
                }

                //---------- State is bind to Picker ---------
                foreach (State state in Response.State)
                {
                    PickerState.Items.Add(state.StateName);
                }
            }
            PageRegister.SetLoadingVisibility(false);
        }

        /// <summary>
        /// The 5-character limit here does not match the Next check, which only requires the
        /// zipcode to be non-empty.
        /// </summary>
        private void TextZipcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing a sixth character, or pasting a longer code, cuts it back to five. Setting
            // Text re-raises TextChanged with length 5, which does nothing, so the handler does not
            // loop.
            if (e.NewTextValue.Length > 5)
            {
                TextZipcode.Text = TextZipcode.Text.Remove(5);
            }
        }

        //--------- Picker State Selected ---------
        private void PickerState_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike countries and states, cities are fetched again on every state choice. The
            // city picker is cleared first, and it is refilled only when the fetch returns true;
            // on false it stays empty, so no city can be chosen.
            PageRegister.SetLoadingVisibility(true);
            //---------- Selected State ---------
            State State = Response.State.Where(x => x.StateName.Equals
                                    (PickerState.Items[PickerState.SelectedIndex])).SingleOrDefault();
            if (State != null)
            {
                StateId = State.StateId;
                //---------- API Call ---------
                bool isResponse = RegisterHelpers.GetCityAsync(State.StateId).Result;
                PickerCity.Items.Clear();

                if (isResponse)
                {
                    foreach (City City in Response.City)
                    {
                        PickerCity.Items.Add(City.CityName);
                    }
                }
            }
            PageRegister.SetLoadingVisibility(false);
        }

        private void PickerCity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means no city is chosen, for example after the city list has been
            // cleared; CityId is reset so Next asks for a city again.
            if (PickerCity.SelectedIndex < 0)
            {
                CityId = null;
                return;
            }
            //--------- Selected City ---------
            City City = Response.City.Where(x => x.CityName.Equals
                                    (PickerCity.Items[PickerCity.SelectedIndex])).SingleOrDefault();
            if (City != null)
            {
                CityId = City.CityId;
            }
        }

        //--------- TapStackNext Event ---------
        private void TapStackNext_Tapped(object sender, EventArgs e)
        {
            //--------- Personal Data Validation ---------
            if (string.IsNullOrEmpty(TextFullName.Text) || !ValidationHelpers.IsFullName(TextFullName.Text))
            {
                ShowErrorMessage("Please enter Full Name.");
                TextFullName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(TextEmailAddress.Text) || !ValidationHelpers.IsValidEmail(TextEmailAddress.Text))
            {
                ShowErrorMessage("Please enter valid Email Id.");
                TextEmailAddress.Focus();
                return;
            }

            // Exactly 12 characters are required, the same length the mobile TextChanged handler
            // caps the text to.
            if (string.IsNullOrEmpty(TextMobileNo.Text) || TextMobileNo.Text.Length != 12)
            {
                ShowErrorMessage("Please enter valid Mobile Number.");
                TextMobileNo.Focus();
                return;
            }

            if (string.IsNullOrEmpty(Gender))
            {
                ShowErrorMessage("Please choose gender.");
                PickerGender.Focus();
                return;
            }

            if (string.IsNullOrEmpty(TextAddress.Text))
            {
                ShowErrorMessage("Please enter your address.");
                TextAddress.Focus();
                return;
            }

            if (string.IsNullOrEmpty(CountryId))
            {
                ShowErrorMessage("Please choose your country.");
                PickerCountry.Focus();
                return;
            }

            if (string.IsNullOrEmpty(StateId))
            {
                ShowErrorMessage("Please choose your state.");
                PickerState.Focus();
                return;
            }

            if (string.IsNullOrEmpty(CityId))
            {
                ShowErrorMessage("Please choose your city.");
                PickerCity.Focus();
                return;
            }

            if (string.IsNullOrEmpty(TextZipcode.Text))
            {
                ShowErrorMessage("Please choose zipcode.");
                TextZipcode.Focus();
                return;
            }

            //--------- Set Data in Model ---------
            Response.Register.FullName = TextFullName.Text.Trim() + "";
            Response.Register.EmailAddress = TextEmailAddress.Text.Trim() + "";
            Response.Register.Address = TextAddress.Text.Trim() + "";
            Response.Register.MobileNo = TextMobileNo.Text.Trim() + "";
            Response.Register.Country = CountryId;
            Response.Register.State = StateId;
            Response.Register.City = CityId;
            Response.Register.Gender = Gender;
            Response.Register.Zipcode = TextZipcode.Text.Trim() + "";

            //--------- Next Registration Step ---------
            Globals.IsRegisterNext = true;
            Application.Current.MainPage = new PageRegister("Student");
        }
    }
}
