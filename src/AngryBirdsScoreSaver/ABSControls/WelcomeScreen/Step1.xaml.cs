/*
 * Runs the welcome step's intro animation: the logo and text are first moved 50 to the right, then
 * each fades and slides back to X = 0. The logo starts at once, while the text runs inside a
 * sequence that begins with a 100 delay. AnimationComplete is raised from that sequence's
 * completion callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using App.Core;

namespace AngryBirdsScoreSaver.ABSControls.WelcomeScreen
{
    public partial class Step1 : UserControl
    {
        public Step1()
        {
            InitializeComponent();
        }

        public event EventHandler AnimationComplete;

        public void RaiseAnimationComplete(EventArgs e)
        {
            // Copying the delegate first keeps a handler that unsubscribes between the null check
            // and the call from causing a null dereference.
            EventHandler handler = AnimationComplete;
            if (handler != null)
                handler(this, e);
        }

        public void BeginCustomAnimation()
        {
            // initial position (for intro animation)
            TransformAccessor.GetTransform<TranslateTransform>(this.logo).X = 50;
            TransformAccessor.GetTransform<TranslateTransform>(this.text).X = 50;

            ElementAnimationBuilder logoAnimation = AnimationHelper.Animate(logo, this, null, false, HandoffBehavior.SnapshotAndReplace, null)
                .FadeIn(300, new SmoothEase(), FillBehavior.HoldEnd);
            logoAnimation
                .TranslateX(300, 0, null, new SmoothEase(), null, FillBehavior.Stop, null)
                .Begin(null);

            AnimationBuilder delay = new AnimationBuilder()
                .Delay(100, FillBehavior.HoldEnd);
            ElementAnimationBuilder textAnimation = AnimationHelper.Animate(text, null, null, false, HandoffBehavior.SnapshotAndReplace, null)
                .FadeIn(300, FillBehavior.HoldEnd);
            AnimationBuilder sequence = delay.Append(
                textAnimation.TranslateX(300, 0, null, new SmoothEase(), null, FillBehavior.Stop, null));
            // The text animation was built with a null owner, so the control is set as owner here,
            // as the logo's Animate call already passes it.
            sequence.StoryboardOwner = this;
            // Only the delayed text sequence reports completion, so the event does not wait on the
            // logo animation.
            sequence.Begin((s, e) =>
                {
                    this.RaiseAnimationComplete(EventArgs.Empty);
                });
        }
    }
}
