/*
 * Lets its child be zoomed by pinch or double tap and panned while zoomed, keeping the child's
 * top-left corner from moving right of or below the container's. The pinch, pan and two-tap
 * handlers all write the child's Scale and Translation and share _currentScale and the last
 * committed translation, so each gesture continues from where the previous one ended. Zooming
 * turns the chat page view model's CarouselViewSwipe flag off, and every reset turns it back on.
 * Each measure pass resets both the container and the child to scale 1, centred anchors and no
 * translation.
 */
using NLog;
using System;
using CalbeVio.Converters;
using CalbeVio.Models;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class PinchToZoomContainer : ContentView
    {

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The pinch handler keeps the zoom factor between these bounds; the tap handler applies
        /// only the lower one.
        /// </summary>
        const double MIN_SCALE = 1;
        const double MAX_SCALE = 2.06;

        /// <summary>
        /// Zoom factor last applied to the child; gestures accumulate onto it.
        /// </summary>
        double _currentScale;
        /// <summary>
        /// Child scale captured when a pinch or tap begins, used to weight scale steps and origin
        /// offsets.
        /// </summary>
        double _startPinchScale;
        /// <summary>
        /// Translation committed at the end of the last gesture; pan totals are added to it because
        /// e.TotalX and e.TotalY count from the pan's start.
        /// </summary>
        double _lastTransX;
        double _lastTransY;

        public PinchToZoomContainer()
        {
            try
            {
                var pinchGesture = new PinchGestureRecognizer();
                pinchGesture.PinchUpdated += OnPinchUpdated;
                GestureRecognizers.Add(pinchGesture);

                var panGesture = new PanGestureRecognizer();
                panGesture.PanUpdated += OnPanUpdated;
                GestureRecognizers.Add(panGesture);

                var tapGesture = new TapGestureRecognizer() { NumberOfTapsRequired = 2 };
                tapGesture.Tapped += OnTapped;
                GestureRecognizers.Add(tapGesture);

                // Runs after the recognizers are added, so the container starts unscaled and the
                // CarouselViewSwipe flag starts on.
                ResetView();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Resets the container's own transform, not the child's, and zeroes the shared gesture
        /// state.
        /// </summary>
        private void ResetView()
        {
            try
            {
                TranslationY = 0;
                TranslationX = 0;
                Scale = 1;
                AnchorX = 0.5;
                AnchorY = 0.5;
                _currentScale = 1;
                _lastTransX = 0;
                _lastTransY = 0;
                App.Instance.oChatPage.oChatPageViewModel.CarouselViewSwipe = true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Same as ResetView but applied to the child, which is what the gesture handlers scale and
        /// move.
        /// </summary>
        private void ResetView2()
        {
            try
            {
                Content.TranslationY = 0;
                Content.TranslationX = 0;
                Content.Scale = 1;
                Content.AnchorX = 0.5;
                Content.AnchorY = 0.5;
                _currentScale = 1;
                _lastTransX = 0;
                _lastTransY = 0;
                App.Instance.oChatPage.oChatPageViewModel.CarouselViewSwipe = true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Runs on every layout measure, so any zoom or pan is dropped whenever the view is
        /// remeasured; the child is reset only once one is set.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            ResetView();
            if (Content != null)
                ResetView2();
            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        void OnTapped(object sender, EventArgs e)
        {
            try
            {
                var content = Content;
                // A double tap on a zoomed child zooms it back out instead of further in.
                if (content.Scale > 1)
                {
                    ResetView2();
                    return;
                }

                App.Instance.oChatPage.oChatPageViewModel.CarouselViewSwipe = false;
                // With a top-left anchor, the translation computed below is what keeps the chosen
                // point in place while the scale grows.
                content.AnchorX = content.AnchorY = 0;

                _startPinchScale = content.Scale;
                // From a reset state this gives 1 + 0.8 × 1 = 1.8; MAX_SCALE is not applied here.
                _currentScale += (0.8) * _startPinchScale;


                _currentScale = Math.Max(MIN_SCALE, _currentScale);


                double renderedX = content.X + _lastTransX;
                double deltaX = renderedX / content.Width;
                double deltaWidth = content.Width / (content.Width * _startPinchScale);
                // Zoom origin is the child's centre; with X = 0, no prior translation and scale 1,
                // deltaX = 0, deltaWidth = 1, so originX = 0.5.
                double originX = (0.5 - deltaX) * deltaWidth;

                double renderedY = content.Y + _lastTransY;
                double deltaY = renderedY / content.Height;
                double deltaHeight = content.Height / (content.Height * _startPinchScale);
                double originY = (0.5 - deltaY) * deltaHeight;

                // Width 100 at scale 1.8 gives 0 − 0.5 × 100 × 0.8 = −40, which lies within the
                // −80 to 0 range passed to Clamp below.
                double targetTransX = _lastTransX - originX * content.Width * (_currentScale - _startPinchScale);
                double targetTransY = _lastTransY - originY * content.Height * (_currentScale - _startPinchScale);

                content.TranslationX = targetTransX.Clamp(-content.Width * (_currentScale - 1), 0);
                content.TranslationY = targetTransY.Clamp(-content.Height * (_currentScale - 1), 0);


                content.Scale = _currentScale;

                // Stored so a later pan starts from this zoomed position.
                _lastTransX = content.TranslationX;
                _lastTransY = content.TranslationY;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                var content = Content;
                switch (e.Status)
                {
                    case GestureStatus.Started:
                        // A pinch takes the zoom over from any other gesture by switching the
                        // CarouselViewSwipe flag off.
                        App.Instance.oChatPage.oChatPageViewModel.CarouselViewSwipe = false;
                        _startPinchScale = content.Scale;
                        content.AnchorX = content.AnchorY = 0;
                        break;

                    case GestureStatus.Running:
                        // e.Scale is the change since the last update, so 1.1 on a scale-1 start
                        // adds 0.1; the result is then kept within 1 to 2.06.
                        _currentScale += (e.Scale - 1) * _startPinchScale;
                        _currentScale = Math.Min(MAX_SCALE, Math.Max(MIN_SCALE, _currentScale));

                        double renderedX = content.X + _lastTransX;
                        double deltaX = renderedX / Width;
                        double deltaWidth = Width / (content.Width * _startPinchScale);
                        // Unlike the tap path, the origin here is the pinch point e.ScaleOrigin,
                        // with offsets measured against the container's Width rather than the
                        // child's.
                        double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                        double renderedY = content.Y + _lastTransY;
                        double deltaY = renderedY / Height;
                        double deltaHeight = Height / (content.Height * _startPinchScale);
                        double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                        double targetTransX = _lastTransX - originX * content.Width * (_currentScale - _startPinchScale);
                        double targetTransY = _lastTransY - originY * content.Height * (_currentScale - _startPinchScale);

                        // The lower bound −width × (scale − 1) is how far the enlarged child can
                        // shift left while still covering the container.
                        content.TranslationX = targetTransX.Clamp(-content.Width * (_currentScale - 1), 0);
                        content.TranslationY = targetTransY.Clamp(-content.Height * (_currentScale - 1), 0);

                        content.Scale = _currentScale;
                        break;

                    case GestureStatus.Completed:
                        _lastTransX = content.TranslationX;
                        _lastTransY = content.TranslationY;
                        // A pinch that ends at the minimum scale fully resets the child and turns
                        // the CarouselViewSwipe flag back on.
                        if (_currentScale <= MIN_SCALE)
                        {
                            ResetView2();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                switch (e.StatusType)
                {
                    case GestureStatus.Running:
                        var content = Content;
                        // Panning is limited to the overflow: width 100 at scale 1.8 lets
                        // TranslationX range from −80 to 0, and at scale 1 no movement is
                        // possible.
                        content.TranslationX = Math.Max(Math.Min(0, _lastTransX + e.TotalX), -Math.Abs(content.Width * _currentScale - content.Width));
                        content.TranslationY = Math.Max(Math.Min(0, _lastTransY + e.TotalY), -Math.Abs(content.Height * _currentScale - content.Height));
                        break;

                    case GestureStatus.Completed:
                        // Committed only on completion, so a running pan always adds its full
                        // total to the position from before it started.
                        _lastTransX = Content.TranslationX;
                        _lastTransY = Content.TranslationY;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception in a gesture step is logged and that step is dropped.
                Logger.Error(ex);
            }

        }
    }
}
