using Xamarin.Forms;

namespace IxriNor.Helpers.Controls
{
    /// <summary>
    /// Moves its content with the finger while a pan is running.
    /// </summary>
    public class PanContainer : ContentView
    {
        double x, y;

        public PanContainer()
        {
            var panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(panGesture);
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // TotalX and TotalY are measured from where the gesture began, so each new pan
                    // starts from the offset the last one left.
                    Content.TranslationX = x + e.TotalX;
                    Content.TranslationY = y + e.TotalY;
                    break;

                case GestureStatus.Completed:
                    // The final offset is the start point for the next pan.
                    x = Content.TranslationX;
                    y = Content.TranslationY;
                    break;
            }
        }
    }
}
