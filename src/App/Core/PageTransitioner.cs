/*
 * Plays a two-stage horizontal page transition lasting 200 ms per stage. The snapshot of the old
 * view slides 30 units sideways and is then hidden. Unless the shared ProgressCallback's
 * AnimateSideOffSet flag is set, the new content is placed at the mirrored offset and animated
 * back to zero. In both branches the callback is reset and TransitionCompleted is raised only
 * after the final stage ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common.UI.Controls;

namespace App.Core
{
    public class PageTransitioner
    {
        #region Member Variables
        private const int animationTimems = 200;

        private AnimatedProperty transAnimation;
        /// <summary>
        /// Horizontal slide distance; its sign is flipped by the direction argument of
        /// PlayTransition.
        /// </summary>
        private int shiftValue = -30;
        /// <summary>
        /// Shared across transitions; its AnimateSideOffSet flag decides in the completion handler
        /// whether the entry stage runs.
        /// </summary>
        private ProgressCallback animateBasedOn = new ProgressCallback();
        #endregion


        #region Constructor
        /// <summary>
        /// Public constructor
        /// </summary>
        public PageTransitioner()
        {
            transAnimation = new TranslateXProperty();
            animateBasedOn.ResetAnimation();
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Event called when animation is finished.
        /// </summary>
        public event EventHandler TransitionCompleted;
        #endregion

        #region Public Methods
        /// <summary>
        /// Begins the animation from the displayed snapshot to actual panel
        /// </summary>
        /// <param name="snapshot">The shapshot with current condition</param>
        /// <param name="content">The original panel to show after animation</param>
        /// <param name="container">The control on which the animation should be based on.</param>
        /// <param name="direction">The direction of animation based on user mouse gesture.</param>
        public void PlayTransition(RenderSnapshotElement snapshot, RenderSnapshotElement content, FrameworkElement container, bool direction)
        {
            // With direction false the snapshot moves to -30 and the content later starts at +30;
            // with true the snapshot moves to +30 and the content starts at -30.
            int offset = shiftValue;
            if (direction)
            {
                offset = -shiftValue;
            }

            snapshot.IsSnapshotShown = true;
            // Resetting X to 0 makes the slide start from the resting position, whatever
            // translation the snapshot held before.
            TransformAccessor.GetTransform<TranslateTransform>(snapshot).X = 0;
            // FillBehavior.Stop lets the animated value return to its base after the stage ends,
            // so the completion handler sets the final visibility and state explicitly.
            AnimationHelper.Animate(snapshot, container, null, false, HandoffBehavior.SnapshotAndReplace, null)
                .Animation(new Duration(TimeSpan.FromMilliseconds(animationTimems)), transAnimation, FillBehavior.Stop)
                .ValueAnimation(new Duration(TimeSpan.FromMilliseconds(animationTimems)), offset, null, transAnimation, null, FillBehavior.Stop, null)
                .Completed(delegate(object sender, EventArgs e)
                {
                    snapshot.Visibility = Visibility.Hidden;
                    snapshot.IsSnapshotShown = false;

                    // When the flag is set, the entry stage is skipped and the content is shown at
                    // once, at full opacity and zero offset.
                    if (animateBasedOn.AnimateSideOffSet)
                    {
                        content.Opacity = 1;
                        TransformAccessor.GetTransform<TranslateTransform>(content).X = 0;
                        content.IsSnapshotShown = false;
                        content.Visibility = Visibility.Visible;

                        animateBasedOn.ResetAnimation();
                        OnTransitionCompleted(EventArgs.Empty);
                    }
                    else
                    {
                        // Before its entry animation, the content is made visible but at opacity
                        // 0, and it is moved to the side opposite the snapshot's movement.
                        content.IsSnapshotShown = true;
                        content.Opacity = 0;
                        content.Visibility = Visibility.Visible;

                        // Move the content to its start position.
                        TransformAccessor.GetTransform<TranslateTransform>(content).X = -offset;

                        // Occur the reverse flip effect ...
                        AnimationHelper.Animate(content, container, null, false, HandoffBehavior.SnapshotAndReplace, null)
                            .EnterAnimation(new Duration(TimeSpan.FromMilliseconds(animationTimems)), transAnimation, FillBehavior.Stop)
                            .ValueAnimation(new Duration(TimeSpan.FromMilliseconds(animationTimems)), 0, null, transAnimation, null, FillBehavior.Stop, null)
                            .Completed(new EventHandler((sender2, EventArgs) =>
                            {
                                content.IsSnapshotShown = false;
                                // Reset before raising the event, as in the other branch, so
                                // handlers see the callback in its reset state.
                                animateBasedOn.ResetAnimation();
                                OnTransitionCompleted(EventArgs.Empty);
                            }));
                    }
                }
            );
        }
        #endregion

        #region Supporting Methods
        /// <summary>
        /// process animation Completed event arg.
        /// </summary>
        public void OnTransitionCompleted(EventArgs e)
        {
            // Copying the delegate to a local keeps a subscriber that unsubscribes after the null
            // check from causing a null call.
            EventHandler eventHandler = TransitionCompleted;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion
    }
}
