/*
 * Shows an information panel with a single button, coloured dark blue and labelled from the
 * localized resources, that hides the popup through PageMatchConsent when clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxriNor.Helpers;
using IxriNor.Helpers.Constants;
using IxriNor.Models;

namespace IxriNor.Views.ChildConsent
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewInfo : ContentView
	{
		public ViewInfo()
		{
			InitializeComponent();
            SetOnLoadData();
        }

        #region Events & Methods (SetOnLoadData)
        void SetOnLoadData()
        {
            ButtonGotIt.BackgroundColor = Color.FromHex(Colors.DarkBlue);
            ButtonGotIt.Text = IxriNor.Models.LocalResource.Messages.TextGotIt;

            // The handler is attached only on this constructor path, so each click runs it exactly
            // once.
            ButtonGotIt.Clicked += ButtonGotIt_Clicked;
        }
        #endregion

        #region Events & Methods (ButtonGotIt - Click)
        void ButtonGotIt_Clicked(object sender, EventArgs e)
        {
            PageMatchConsent.SetPopupVisibility(false);
        }
        #endregion
    }
}
