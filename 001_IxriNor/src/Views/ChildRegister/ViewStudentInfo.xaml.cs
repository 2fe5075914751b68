/*
 * Student-info step of registration. It fills the pickers and text fields from the shared Response
 * lists and Response.Register, then keeps the chosen country, states and university as ids.
 * Picking a country fills both state pickers, and picking a university state fetches that state's
 * universities into the university picker. Restored values are set only after the change handlers
 * are attached, so the same cascade runs on load. For this to work, the country must be set before
 * the states, and the university state before the university. On submit the SS number is checked,
 * the fields and ids are written back into Response.Register, and the main page moves to
 * EulaScreen.
 */
using System;
using System.Linq;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;
using IxriNor.Helpers.System;
using IxriNor.Models;

using Xamarin.Forms;
using IxriNor.Models.LocalResource;

namespace IxriNor.Views.ChildRegister
{
    public partial class ViewStudentInfo : ContentView
    {
        /// <summary>
        /// These ids are resolved from the names chosen in the pickers and are copied into
        /// Response.Register on submit. Any picker that was never chosen leaves its id null.
        /// </summary>
        string CountryId;
        string StateId;
        string UniversityId;
        string StateUnivId;
        public ViewStudentInfo()
        {
            InitializeComponent();
            SetOnLoadData();
        }

        void SetOnLoadData()
        {
            TextStudentId.Placeholder = Messages.TextStudentId;
            TextDrivingLicenseNo.Placeholder = Messages.TextDrivingLicenceNo;
            TextSSNo.Placeholder = Messages.TextSSNo;
            TextSumbit.Text = Messages.TextSubmit.ToUpper();
            PickerCountryOfIssuance.Title = Messages.TextCountryOfIssuance;
            PickerStateOfIssuance.Title = Messages.TextStatOfIssuance;
            PickerUniversity.Title = Messages.TextSchoolCollegeUniversity;

            TextStudentId.PlaceholderColor = Color.Gray;
            TextDrivingLicenseNo.PlaceholderColor = Color.Gray;
            TextSSNo.PlaceholderColor = Color.Gray;

            TextSumbit.TextColor = Color.White;
            var tgr = new TapGestureRecognizer();
            StackSubmit.GestureRecognizers.Add(tgr);
            tgr.Tapped += TapSubmit_Tapped;

            // Attached before the stored SS number is assigned at the end of this method, so a
            // restored value goes through the same formatting as typed input.
            TextSSNo.TextChanged += TextSSNo_TextChanged;

            // Countries are added before the selection handler is attached. Filling the list does
            // not fire it.
            foreach (var country in Response.Country)
            {
                PickerCountryOfIssuance.Items.Add(country.CountryName);
            }
            PickerCountryOfIssuance.SelectedIndexChanged += PickerCountryOfIssuance_SelectedIndexChanged;
            PickerStateOfIssuance.SelectedIndexChanged += PickerStateOfIssuance_SelectedIndexChanged;
            PickerUniversity.SelectedIndexChanged += PickerUniversity_SelectedIndexChanged;
            PickerUniversityState.SelectedIndexChanged += PickerUniversityState_SelectedIndexChanged;
            var PickerCountryArrow = new TapGestureRecognizer();
            ImageArrowCountry.GestureRecognizers.Add(PickerCountryArrow);
            PickerCountryArrow.Tapped += TapCountry_Tapped;

            var PickerStateArrow = new TapGestureRecognizer();
            ImageArrowState.GestureRecognizers.Add(PickerStateArrow);
            PickerStateArrow.Tapped += TapState_Tapped;

            var PickerUniversityArrow = new TapGestureRecognizer();
            ImageArrowUniversity.GestureRecognizers.Add(PickerUniversityArrow);
            PickerUniversityArrow.Tapped += TapUniversity_Tapped;

            var PickerUniversityStateArrow = new TapGestureRecognizer();
            ImageArrowUniversityState.GestureRecognizers.Add(PickerUniversityStateArrow);
            PickerUniversityStateArrow.Tapped += TapUnivState_Tapped;

            TextStudentId.TextChanged += TextStudentId_TextChanged;
            // The student id handler is attached just above, so a restored id longer than 10
            // characters is passed through FormateStudentId at once.
            TextStudentId.Text = Response.Register.StudentId;
            TextSSNo.Text = Response.Register.SSNo;
            TextDrivingLicenseNo.Text = Response.Register.DrivingLicenceNo;

            // SingleOrDefault throws if more than one entry matches, and a missing entry leaves
            // country null before CountryName is read.
            if (!string.IsNullOrEmpty(Response.Register.CountryOfIssuance))
            {
                var country = Response.Country.Where(x => x.CountryId.Equals(Response.Register.CountryOfIssuance)).SingleOrDefault();
                PickerCountryOfIssuance.SelectedItem = country.CountryName;
            }

            // This lookup works only if the country selection above has already filled the state
            // picker through its handler. Otherwise the state name is not among the picker items.
            if (!string.IsNullOrEmpty(Response.Register.StateOfIssuance))
            {
                var country = Response.State.Where(x => x.StateId.Equals(Response.Register.StateOfIssuance)).SingleOrDefault();
                PickerStateOfIssuance.SelectedItem = country.StateName;
            }

            // Setting the university state fires its handler, which loads the universities. That
            // must happen before the university selection below can find its name among the items.
            if (!string.IsNullOrEmpty(Response.Register.StateOfuniver))
            {
                var country = Response.State.Where(x => x.StateId.Equals(Response.Register.StateOfuniver)).SingleOrDefault();
                PickerUniversityState.SelectedItem = country.StateName;
            }

            if (!string.IsNullOrEmpty(Response.Register.University))
            {
                var country = Response.University.Where(x => x.UniversityId.Equals(Response.Register.University)).SingleOrDefault();
                PickerUniversity.SelectedItem = country.UniversityName;
            }
        }

        /// <summary>
        /// Once the text reaches 9 characters it is passed through FormatSSNNumber, and then
        /// anything past 11 characters is cut off. Setting Text raises TextChanged again, so the
        /// handler also runs on its own output. Submit accepts only exactly 11 characters.
        /// </summary>
        void TextSSNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            var OldText = TextSSNo.Text;
            if (TextSSNo.Text.Length >= 9)
            {
                TextSSNo.Text = ValidationHelpers.FormatSSNNumber(OldText);
            }
            if (TextSSNo.Text.Length > 11)
            {
                TextSSNo.Text = TextSSNo.Text.Remove(11);
            }
        }

        void TextStudentId_TextChanged(object sender, TextChangedEventArgs e)
        {
            var OldText = TextStudentId.Text;
            // Text of 10 characters or fewer is left as typed, and only longer input is passed
            // through FormateStudentId.
            if (TextStudentId.Text.Length > 10)
            {
                TextStudentId.Text = ValidationHelpers.FormateStudentId(OldText);
            }
        }

        void ShowErrorMessage(string message)
        {
            DependencyService.Get<ToastMessage>().ShowToastMessage(message);
        }

        void TapUniversity_Tapped(object sender, EventArgs e)
        {
            PickerUniversity.Focus();
        }
        void TapUnivState_Tapped(object sender, EventArgs e)
        {
        }
        void TapState_Tapped(object sender, EventArgs e)
        {
            PickerStateOfIssuance.Focus();
        }
        void TapCountry_Tapped(object sender, EventArgs e)
        {
            PickerCountryOfIssuance.Focus();
        }

        void PickerUniversity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means the selection was cleared, for example when the items are
            // cleared after a state change, so the other state's UniversityId is dropped.
            if (PickerUniversity.SelectedIndex < 0)
            {
                UniversityId = null;
                return;
            }
            // The name is matched with case-sensitive Equals. If two universities share a name,
            // the first one's id is used, and a name with no match keeps the previous
            // UniversityId.
            var university = Response.University.Where(x => x.UniversityName.Equals(PickerUniversity.Items[PickerUniversity.SelectedIndex])).FirstOrDefault();
            if (university != null)
            {
                UniversityId = university.UniversityId;
            }
        }

        void PickerStateOfIssuance_SelectedIndexChanged(object sender, EventArgs e)
        {
            PageRegister.SetLoadingVisibility(true);
            // Looks up the state by the name shown in the picker and stores only its id. No other
            // picker depends on this choice.
            var state = Response.State.Where(x => x.StateName.Equals(PickerStateOfIssuance.Items[PickerStateOfIssuance.SelectedIndex])).FirstOrDefault();
            if (state != null)
            {
                StateId = state.StateId;
            }
            PageRegister.SetLoadingVisibility(false);
        }

        void PickerUniversityState_SelectedIndexChanged(object sender, EventArgs e)
        {
            PageRegister.SetLoadingVisibility(true);
            // The universities are fetched by calling .Result on GetUniversityAsync, so this
            // handler waits for it. Clearing the items resets the university selection, and its
            // handler then drops UniversityId. The list is filled again from Response.University
            // only when the call returns true.
            var state = Response.State.Where(x => x.StateName.Equals(PickerUniversityState.Items[PickerUniversityState.SelectedIndex])).FirstOrDefault();
            if (state != null)
            {
                StateUnivId = state.StateId;
                var flag = RegisterHelpers.GetUniversityAsync(state.StateId).Result;
                PickerUniversity.Items.Clear();
                if (flag == true)
                {
                    foreach (var university in Response.University)
                    {
                        PickerUniversity.Items.Add(university.UniversityName);
                    }
                }
            }
            PageRegister.SetLoadingVisibility(false);
        }

        void PickerCountryOfIssuance_SelectedIndexChanged(object sender, EventArgs e)
        {
            PageRegister.SetLoadingVisibility(true);
            // Fetches states only when Response.State is empty. Otherwise it reuses the states
            // already loaded for whichever country filled the list. The same state names are added
            // to both the issuance and university state pickers.
            var country = Response.Country.Where(x => x.CountryName.Equals(PickerCountryOfIssuance.Items[PickerCountryOfIssuance.SelectedIndex])).FirstOrDefault();
            if (country != null)
            {
                CountryId = country.CountryId;
                if (Response.State.Count == 0)
                {
                    var flag = RegisterHelpers.GetStateAsync(country.CountryId).Result;
                }
                foreach (var state in Response.State)
                {
                    PickerStateOfIssuance.Items.Add(state.StateName);
                    PickerUniversityState.Items.Add(state.StateName);
                }
            }
            PageRegister.SetLoadingVisibility(false);
        }

        async void TapSubmit_Tapped(object sender, EventArgs e)
        {
            // The length is checked on the untrimmed text, but the trimmed text is stored. The
            // student id and licence are optional and are stored as null when empty.
            // Whitespace-only input passes the empty check and is stored as an empty string after
            // Trim.
            if (string.IsNullOrEmpty(TextSSNo.Text))
            {
                ShowErrorMessage("Please enter valid SS No.");
                TextSSNo.Focus();
            }
            else if (TextSSNo.Text.Length != 11)
            {
                ShowErrorMessage("Please enter Proper SS No.");
                TextSSNo.Focus();
            }
            else
            {
                try
                {
                    Response.Register.StudentId = string.IsNullOrEmpty(TextStudentId.Text) ? null : TextStudentId.Text.Trim();
                    Response.Register.SSNo = TextSSNo.Text.Trim();
                    Response.Register.DrivingLicenceNo = string.IsNullOrEmpty(TextDrivingLicenseNo.Text) ? null : TextDrivingLicenseNo.Text.Trim();
                    // The ids come from the picker handlers, not from the pickers themselves, so a
                    // picker that was never changed writes null over any earlier Response.Register
                    // value.
                    Response.Register.CountryOfIssuance = CountryId;
                    Response.Register.StateOfIssuance = StateId;
                    Response.Register.University = UniversityId;
                    Response.Register.StateOfuniver = StateUnivId;
                    Application.Current.MainPage = new EulaScreen();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
