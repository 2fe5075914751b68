/*
 * Drives a two-step registration screen in which two header labels switch one child container
 * between a personal-info view and a student-info view. The constructor picks the first view from
 * its Display argument. Each tap calls SetChildContainer, which swaps the single child, the header
 * image and the label colours. Globals.IsRegisterNext gates the student step: showing the personal
 * view clears the flag, and the student tab opens only while the flag is true.
 */
using System;
using Xamarin.Forms;
using IxriNor.Helpers.Constants;
using IxriNor.Models.LocalResource;
using IxriNor.Views.ChildRegister;
using IxriNor.Views.ChildSplashScreen;

namespace IxriNor.Views
{
    public partial class PageRegister : ContentPage
    {
        /// <summary>
        /// Holds the most recently constructed page, and SetLoadingVisibility reads it.
        /// </summary>
        public static PageRegister PageRegisterCS;
        public PageRegister(string Display)
        {
            InitializeComponent();

            PageRegisterCS = this;

            SetChildContainer(Display);
        }

        protected override void OnAppearing()
        {
            // These texts are set on every appearance, before the early return that skips
            // re-adding the recognizers.
            LabelPersonalInfo.Text = Messages.TextMenuPersonalInfo.ToUpper();
            LabelStudentInfo.Text = Messages.TextMenuStudentInfo.ToUpper();
            LabelRegisterNote.Text = Messages.TextRegistrationNote;

            // The recognizers are added on the first appearance only, so one tap raises its
            // handler once.
            if (LabelPersonalInfo.GestureRecognizers.Count > 0)
                return;
            TapGestureRecognizer tapPersonalInfo = new TapGestureRecognizer();
            LabelPersonalInfo.GestureRecognizers.Add(tapPersonalInfo);
            tapPersonalInfo.Tapped += TapPersonalInfo_Tapped;

            TapGestureRecognizer tapStudent = new TapGestureRecognizer();
            LabelStudentInfo.GestureRecognizers.Add(tapStudent);
            tapStudent.Tapped += TapeStudent_Tapped;

        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.MainPage = new PageHome();

            // Returning true consumes the back press, so switching to the home page is the only
            // effect.
            return true;
        }

        void TapeStudent_Tapped(object sender, EventArgs e)
        {
            // While the flag is false, the tap only shows an alert and the personal view stays in
            // place.
            if (Globals.IsRegisterNext)
            {
                SetChildContainer("Student");
            }
            else
            {
                DisplayAlert("Alert", "Please fill all the fields and click Next", "Okay");
            }
        }

        private void TapPersonalInfo_Tapped(object sender, EventArgs e)
        {
            SetChildContainer("Personal");
        }

        private void SetChildContainer(string container)
        {
            if (StackRegisterChild.Children.Count > 0)
            {
                // The container never holds more than one child, so removing index 0 empties it
                // before the new view is added. When the container is already empty, as on the
                // first call from the constructor, this step is skipped.
                StackRegisterChild.Children.RemoveAt(0);
            }

            // Any value other than "Personal" or "Student" matches no case. The container is then
            // left empty, with the header image and colours unchanged; for example, constructing
            // the page with "Other" shows no child view.
            switch (container)
            {
                case "Personal":
                    // Returning to the personal step resets the flag, so the student tab is
                    // refused again until the flag is set true once more.
                    Globals.IsRegisterNext = false;
                    StackRegisterChild.Children.Add(new ViewPersonalInfo());
                    ImageHeader.Source = "back_personal_info.png";
                    LabelPersonalInfo.TextColor = Color.FromHex(Colors.DarkBlue);
                    LabelStudentInfo.TextColor = Color.White;
                    break;
                case "Student":
                    StackRegisterChild.Children.Add(new ViewStudentInfo());
                    ImageHeader.Source = "back_student_info.png";
                    LabelPersonalInfo.TextColor = Color.White;
                    LabelStudentInfo.TextColor = Color.FromHex(Colors.DarkBlue);
                    break;
            }
        }

        public static void SetLoadingVisibility(Boolean isVisible)
        {
            PageRegisterCS.StackLoading.IsVisible = isVisible;
        }
    }
}
