/*
 * Holds an animatable Color dependency property, white by default, which StartAnimation flashes
 * from dark red back to white.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GARVILIX.Infrastructure.Helper
{

    public class GridRowValueChangedAnimation : FrameworkContentElement
    {
        // Using a DependencyProperty as the backing store for Color.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(GridRowValueChangedAnimation),
            new PropertyMetadata(Colors.White, OnChanged));


        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
      
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public void StartAnimation()
        {
            // Trace: the color jumps to DarkRed at 0 s, fades to Red by 1 s and then fades to
            // White by 1.5 s.
            ColorAnimationUsingKeyFrames animation = new ColorAnimationUsingKeyFrames();
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(Colors.DarkRed, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            animation.KeyFrames.Add(new LinearColorKeyFrame(Colors.Red, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))));
            animation.KeyFrames.Add(new LinearColorKeyFrame(Colors.White, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));

            // SnapshotAndReplace drops any flash still running, so a new call restarts from
            // DarkRed. The default HoldEnd keeps White as the animated value afterwards, and that
            // value hides any later local set of Color.
            BeginAnimation(ColorProperty, animation, HandoffBehavior.SnapshotAndReplace);
        }

    }


}
