using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxriNor.Views.ChildConsent
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewMatchConsent : ContentView
    {
        double x, y;

        public ViewMatchConsent ()
		{
			InitializeComponent ();
            PanGestureRecognizer panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += OnPanUpdated;

            // The recognizer sits on this view but moves only Content.
            GestureRecognizers.Add(panGesture);
        }

        /// <summary>
        /// Translation follows the running totals from where the drag started, added to the
        /// offset where the last drag left the content.
        /// </summary>
        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    Content.TranslationX = x + e.TotalX;
                    Content.TranslationY = y + e.TotalY;
                    break;

                // x and y keep the last resting offset after a drag completes.
                case GestureStatus.Completed:
                    x = Content.TranslationX;
                    y = Content.TranslationY;
                    break;
            }
        }
    }
}
