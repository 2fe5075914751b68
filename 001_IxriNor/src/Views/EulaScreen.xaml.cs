/*
 * Shows the licence agreement as HTML in a web view and completes registration once the user
 * accepts it. Tapping the terms row toggles a checkbox image. The current image's file name is the
 * only record of whether the box is ticked, and the accept handler reads it back to decide. On
 * accept, the registration held in Response.Register is posted. On success the registration fields
 * are cleared, login flags in Globals are set and the password page becomes the main page. On
 * failure the app returns to the registration page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;

namespace IxriNor.Views
{
    public partial class EulaScreen : ContentPage
    {
        /// <summary>
        /// Builds the XAML-declared controls (labels, rows, checkbox image and web view) that
        /// OnAppearing and both tap handlers use by name.
        /// </summary>
        public EulaScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs every time the page appears, not only once. Label text and the web view source are
        /// reassigned on each appearance. The tap recognizers are guarded by the count check below,
        /// so a second appearance adds no extra handlers. Without that guard, two toggle handlers
        /// on the terms row would flip the checkbox twice per tap and leave it unchanged.
        /// </summary>
        protected override void OnAppearing()
        {
            LabelAccept.Text = Models.LocalResource.Messages.TextMenuAccept;
            LabelTandC.Text = "I accept terms and conditions.";
            // A fresh HTML source object is built on each appearance and handed to the web view
            // below.
            HtmlWebViewSource html = new HtmlWebViewSource();


            html.Html = $@"<html><body><div><h3 Style='text-align:center'>IXRINOR END USER LICENSE AGREEMENT</h3><p>This copy of IXRINOR Mobile Application(hereinafter referred to sometimes as 'the Software Product' or “IXRINOR”) and accompanying documentation is licensed and not sold.This Software Product is protected by copyright laws and treaties, as well as laws and treaties related to other forms of intellectual property.VELROTRA, LLC or its subsidiaries, affiliates, and suppliers (collectively 'VELROTRA') own all of the intellectual property rights in the Software Product.The Licensee's (collectively 'you', “THE USER” or 'your') license to download, use, copy, or change the Software Product is subject to these rights and to all the terms and conditions of this IXRINOR End User License Agreement ('Agreement'). </p><h4>Acceptance</h4><p>SELECTING THE<strong>“ACCEPT”</strong> OPTION, YOU (THE USER) DO ACCEPT AND AGREE TO BE BOUND BY ALL OF THE TERMS OF THIS<strong>AGREEMENT</strong>.SELECTING THE 
                                                <strong>“ACCEPT”</strong> OPTION AND DOWNLOADING THE SOFTWARE PRODUCT FOR INSTALLATION, OR BY INSTALLING, OR USING THE SOFTWARE PRODUCT ON ANY ELECTRONIC MOBILE OR FIXED DEVICE, YOU (THE USER) AGREE TO ALL OF THE TERMS OF THIS<strong>AGREEMENT</strong>.YOU (THE USER) WILL BE DISALLOWED FROM DOWNLOADING THE SOFTWARE PRODUCT IF YOU(THE USER) SELECT THE<strong>“DECLINE”</strong> OPTION AND DO NOT AGREE TO ALL OF THE TERMS OF THIS <strong>AGREEMENT</strong>.IF YOU (THE USER) SELECT THE<strong>“DECLINE”</strong> OPTION, YOU (THE USER) MUST NOT INSTALL, OR USE, OR COPY THE SOFTWARE PRODUCT.</p>
                                                <h4>Acceptance Of Location Service</h4><p>Additionally by choosing to <strong>ACCEPT</strong> referenced EULA, USER is granting VELROTRA LLC unlimited access to the USER's physical location at the time USER is accessing the mobile app IXRINOR. VELROTRA LLC is granted unlimited access, to store and to transmit that data when performing the following services</p>
                                                <p>Additionally by choosing to <strong>ACCEPT</strong> referenced EULA, USER is granting VELROTRA LLC unlimited access to the USER's physical location at the time USER is accessing the mobile app IXRINOR. VELROTRA LLC is granted unlimited access, to store and to transmit that data when performing the following services</p>
                                                <ol><li> App will access user's location when consent is created from the app and physical location from where consent is created will be stored for record.</li><li>App will access user's location when they use the emergency feature, where the physical location of the user will be send to nearest law enforcement by fax so that they could provide immediate help.</li></ol>
                                                <h4>License Grant</h4><p>This Agreement entitles you to install and use one copy of the Software Product. Every non-restricted mobile phone device in possession of the USER, may have one copy of the Software Product installed onto it.Use of the Software Product can only occur after REGISTRATION procedure by any USER on any one mobile phone device containing an installed version of the Software Product. Use of the Software Product is only permitted after USER obtains through any single Registration process on any mobile device containing installed Software Product, an appropriate “ID” login and a personal “PASSWORD”. For further information regarding licensing, registration and use of the Software Product, please contact:</p>
                                                <table><tr><td>Representative: </td><td>VELROTRA, LLC</td></tr><tr><td>Address: </td><td>100 Sample Avenue #10 Exampleton, Nevada 00000</td></tr><tr><td>Phone Number: </td><td>555-010-0100</td></tr><tr><td>E-mail Address: </td><td>support@mail.example</td></tr></table><h4>Restrictions on Transfer</h4><p>Without first obtaining the express written consent of <strong>VELROTRA</strong>, you may not assign your rights and obligations under this Agreement, or redistribute, encumber, sell, rent, lease, sublicense, or otherwise transfer your rights to the Software Product.</p><h4>Restrictions on Use</h4><p>You may install and use the Software Product on most Apple, Android or Windows mobile phone hardware systems.The Software Product may be used by more than one Registered USER on more than one mobile phone device.You may not use or install the Software Product on any device other than a mobile phone device. You may not copy or modify or impede the function of the Software Product." + "\u00A0 " + @"<br>You may not decompile, 'reverse-engineer', disassemble, or otherwise attempt to derive or modify or duplicate in whole or in part, any of the source code for the Software Product.You may not copy, screenshot, integrate, or use any graphic representations, databases, text, template, or formats of the Software Product in connection with any other software product or software application or software program. </p><h4>Restrictions on Alteration</h4><p>You may not modify the Software Product, including but not limited to the creation of any derivative work of the Software Product or its accompanying graphics, databases, text, templates, formats or documentation.Derivative works include but are not limited to translations.You may not alter any files or libraries in any portion of the Software Product. You may not reproduce the database portion or create any tables or reports relating to the database portion. </p><h4>Restrictions on Copying</h4><p>You may not copy any part of the Software Product including the creation of a temporary copy stored in computer memory or recorded permanently on a fixed or removable storage medium.</p><h4> Disclaimer of Warranties and Limitation of Liability </h4><p>UNLESS OTHERWISE EXPLICITLY AGREED TO IN WRITING BY VELROTRA, VELROTRA MAKES NO OTHER WARRANTIES, EXPRESS OR IMPLIED, IN FACT OR IN LAW, INCLUDING, BUT NOT LIMITED TO, ANY IMPLIED WARRANTIES OF MERCHANTABILITY OR FITNESS FOR A PARTICULAR PURPOSE OTHER THAN AS SET FORTH IN THIS AGREEMENT OR IN THE LIMITED WARRANTY DOCUMENTS PROVIDED WITH THE SOFTWARE PRODUCT.</p><p>VELROTRA makes no warranty that the Software Product will meet your requirements or operate under your specific conditions of use.VELROTRA makes no warranty that operation of the Software Product will be secure, error free, or free from interruption.YOU MUST DETERMINE WHETHER THE SOFTWARE PRODUCT SUFFICIENTLY MEETS YOUR REQUIREMENTS FOR SECURITY AND UNINTERRUPTABILITY.YOU BEAR SOLE RESPONSIBILITY AND ALL LIABILITY FOR ANY LOSS INCURRED DUE TO FAILURE OF THE SOFTWARE PRODUCT TO MEET YOUR REQUIREMENTS.VELROTRA WILL NOT, UNDER ANY CIRCUMSTANCES, BE RESPONSIBLE OR LIABLE FOR THE LOSS OF DATA ON ANY COMPUTER OR INFORMATION STORAGE DEVICE.</p><p> UNDER NO CIRCUMSTANCES SHALL VELROTRA, ITS DIRECTORS, OFFICERS, EMPLOYEES OR AGENTS BE LIABLE TO YOU OR ANY OTHER PARTY FOR INDIRECT, CONSEQUENTIAL, SPECIAL, INCIDENTAL, PUNITIVE, OR EXEMPLARY DAMAGES OF ANY KIND(INCLUDING LOST REVENUES OR PROFITS OR LOSS OF BUSINESS) RESULTING FROM THIS AGREEMENT, OR FROM THE FURNISHING, PERFORMANCE, INSTALLATION, OR USE OF THE SOFTWARE PRODUCT, WHETHER DUE TO A BREACH OF CONTRACT, BREACH OF WARRANTY, OR THE NEGLIGENCE OF VELROTRA OR ANY OTHER PARTY, EVEN IF VELROTRA IS ADVISED BEFOREHAND OF THE POSSIBILITY OF SUCH DAMAGES.TO THE EXTENT THAT THE APPLICABLE JURISDICTION LIMITS VELROTRA'S ABILITY TO DISCLAIM ANY IMPLIED WARRANTIES, THIS DISCLAIMER SHALL BE EFFECTIVE TO THE MAXIMUM EXTENT PERMITTED. </p><h4> Limitation of Remedies and Damages </h4><p>Your remedy for a breach of this Agreement or of any warranty included in this Agreement is the correction or replacement of the Software Product.Selection of whether to correct or replace shall be solely at the discretion of VELROTRA.VELROTRA reserves the right to substitute a functionally equivalent copy of the Software Product as a replacement.If VELROTRA is unable to provide a replacement or substitute Software Product or corrections to the Software Product, your sole alternate remedy shall be a refund of the purchase price, if any, for the Software Product exclusive of any costs for shipping and handling.</p><p>Any claim must be made within the applicable warranty period.All warranties cover only defects arising under normal use and do not include malfunctions or failure resulting from misuse, loss or unavailability of cellular service or signal, loss or unavailability of GPS signal or service, loss or interruption or unavailability of cellular internet connection or service, abuse, neglect, alteration, problems with electrical power, acts of nature, unusual temperatures or humidity or weather, damage or defective  mobile phone device, failure of third party plug -in systems, failure to respond by third party law enforcement departments, improper installation, or damage determined by VELROTRA to have been caused by you.All limited warranties on the Software Product are granted only to you and are non - transferable.You agree to indemnify and hold VELROTRA harmless from all claims, judgments, liabilities, expenses, or costs arising from your breach of this Agreement and / or acts or omissions.</p><h4> Governing Law, Jurisdiction and Costs </h4><p>This Agreement is governed by the laws of Nevada, without regard to Nevada's conflict or choice of law provisions.  Any dispute between a registrant and VELROTRA, LLC shall be resolved under Nevada law and shall be litigated in the Courts of Washoe County, Nevada </p><h4> Severability </h4><p>If any provision of this Agreement shall be held to be invalid or unenforceable, the remainder of this Agreement shall remain in full force and effect.To the extent any express or implied restrictions are not permitted by applicable laws, these express or implied restrictions shall remain in force and effect to the maximum extent permitted by such applicable laws.</p><h4> Additional Terms and Conditions of Use of the IXRINOR Mobile Application </h4><ol><li> IXRINOR is powered by VELROTRA, LLC, a Nevada Limited Liability Company.</li><li> IXRINOR, at this time, is a free mobile application for all registered users. </li><li> Retrieval of data by authorized sources will incur applicable fees and costs.</li><li> Registrants must research applicable State and Local laws and regulations to ensure that their registration or intimate actions do not violate age and other similar restrictive State and Local government laws and regulations.Use of IXRINOR will not establish consent where a party is below the applicable age of consent.Fraudulent registrations by users will be investigated and prosecuted to the fullest extent </li><li> Attempts by anyone to invade or misuse secure and confidential IXRINOR data and information will be investigated and prosecuted to the fullest extent </li><li> Registrants will be responsible for all expenses reasonably incurred by IXRINOR associated with lawsuits, criminal proceedings, academic discipline proceedings, or other legal proceedings involving registrants regarding securely stored IXRINOR transactional data, and VELROTRA will not advance payment of such expenses.</li><li> California SB967 does not specify use of IXRINOR however; IXRINOR was created, designed and implemented in the spirit of CA SB 967 to provide objective evidence and documentation of advance mutual affirmative consent.</li>   <li>IXRINOR does not resolve the issue of last second change of mind, but does provide for an Emergency exit from the situation, if necessary.</li><li>Registration does not imply consent.Registration will remain on file indefinitely.</li><li>Consent is applicable to a single event, time, date, location, participant(s) and activity. Consent must be obtained for each event.</li><li>All data will be deleted from mobile devices after consent is obtained.</li><li>Advertising and rewards display cannot be eliminated in order to maintain a free (at this time) application.</li><li>VELROTRA accepts no responsibility for advertising errors or reward errors. However, VELROTRA will investigate any such errors and seek resolution when applicable.</li><li>Data of consent transactions shall only be released: (1) upon the order of a court of competent jurisdiction; (2) upon the order of a governmental agency (3) upon the official written request of an academic institution in a situation where the consent or non-consent to an intimate act of a registrant is at issue.</li></ol></div></body></html>";
           
                // Assigning the source is what makes the web view render the agreement. Because
                // OnAppearing runs again on return to the page, the same HTML is reloaded each
                // time.
                TermsandConditions.Source= html;

            // The accept label's colour is set in code on every appearance, along with its text,
            // rather than only in the XAML.
            LabelAccept.TextColor = Color.White;


            // The recognizers are added on the first appearance only.
            if (StackAccept.GestureRecognizers.Count > 0)
                return;
            #region Add Tap Gesture to Accept
            // The accept row and the terms row each get their own recognizer. The early return
            // above is what keeps these from piling up across appearances.
            var accepttap = new TapGestureRecognizer();
            StackAccept.GestureRecognizers.Add(accepttap);
            accepttap.Tapped += TapStackAccept_Tapped;
            #endregion

            #region Add Tap Gesture to Terms and Conditions
            var acceptTandCtap = new TapGestureRecognizer();
            StackTandC.GestureRecognizers.Add(acceptTandCtap);
            acceptTandCtap.Tapped += TapStackTandC_Tapped;
            #endregion
        }


        /// <summary>
        /// Toggles the checkbox by swapping its image between Checked.png and UnChecked.png. The
        /// check lowercases the source's string form and looks for "unchecked.png", which matches
        /// the file name whatever its casing. It tests for the unchecked name because "checked.png"
        /// is also a substring of "unchecked.png" and could not tell the two apart. For example,
        /// after the first tap the source is Checked.png, whose text lacks "unchecked.png", so the
        /// next tap takes the else branch and sets UnChecked.png again. Any other image name would
        /// also count as ticked.
        /// </summary>
        void TapStackTandC_Tapped(object sender, EventArgs e)
        {
            if ((btncheckbox.Source).ToString().ToLower().Contains("unchecked.png").Equals(true))
            {
                btncheckbox.Source = "Checked.png";
            }
            else 
            {
                btncheckbox.Source = "UnChecked.png";
            }
        }

        /// <summary>
        /// Runs when the accept row is tapped. It uses the same "unchecked.png" test as the terms
        /// toggle, so both handlers must keep the same file names. If the box is not ticked, only a
        /// toast is shown and nothing is posted. If it is ticked, the loading indicator on
        /// PageRegister is shown and the handler waits one second before posting the registration
        /// held in Response.Register.
        /// </summary>
        async void TapStackAccept_Tapped(object sender, EventArgs e)
        {
            if ((btncheckbox.Source).ToString().ToLower().Contains("unchecked.png").Equals(true))
            {
              
                DependencyService.Get<ToastMessage>().ShowToastMessage("Please accept the terms and conditions.");
            }
            else
            {
                PageRegister.SetLoadingVisibility(true);
                await Task.Delay(TimeSpan.FromSeconds(1));

                // PostRegisterAsync returns a bool, and only that bool chooses between the
                // password page and the registration page.
                if (await RegisterHelpers.PostRegisterAsync(Response.Register))
                {
                    // A successful post marks the user as logged in for the first time.
                    // IsRegisterNext is set in the middle of the field clearing below.
                    Globals.IsFirstLogin = true;
                    Globals.IsUserLoggedIn = true;
                    // Every personal, identity and university field of the shared
                    // Response.Register object is set to null after a successful post, so a later
                    // registration does not start with these values. On failure none of them are
                    // cleared.
                    Response.Register.FullName = null;
                    Response.Register.EmailAddress = null;
                    Response.Register.Address = null;
                    Response.Register.MobileNo = null;
                    Response.Register.Country = null;
                    Response.Register.State = null;
                    Response.Register.City = null;
                    Response.Register.Gender = null;
                    Response.Register.Zipcode = null;
                    Globals.IsRegisterNext = true;
                    Response.Register.StudentId = null;
                    Response.Register.SSNo = null;
                    Response.Register.DrivingLicenceNo = null;
                    Response.Register.CountryOfIssuance = null;
                    Response.Register.StateOfIssuance = null;
                    Response.Register.University = null;
                    Response.Register.StateOfuniver = null;

                    // Replacing MainPage drops this page. The code below this branch runs only the
                    // static loading toggle, which does not depend on this page.
                    Application.Current.MainPage = new PagePassword();
                }
                else
                {
                    // On failure the app goes back to a new registration page constructed with
                    // "Personal". Response.Register keeps everything that was posted, because the
                    // clearing above ran only on success.
                    Application.Current.MainPage = new PageRegister("Personal");
                }
                // The loading indicator is hidden on both paths, after the page swap. It is a
                // static call on PageRegister, not on this page, which is why it still works after
                // this page has been replaced.
                PageRegister.SetLoadingVisibility(false);
            }

        }
    }
}
