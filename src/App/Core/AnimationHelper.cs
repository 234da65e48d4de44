using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace App.Core
{
    /// <summary>
    /// Starts building the animations of an element.
    /// </summary>
    public static class AnimationHelper
    {
        /// <summary>
        /// Starts building the animations of an element.
        /// </summary>
        /// <param name="target">The element to animate.</param>
        /// <param name="storyboardOwner">The element that controls the storyboard, or null.</param>
        /// <param name="easing">The easing of the animations that name none, or null.</param>
        /// <param name="autoReverse">Whether the animations play backwards after they play.</param>
        /// <param name="handoffBehavior">How the animations replace the ones already running.</param>
        /// <param name="completed">Called when the animations are done, or null.</param>
        public static ElementAnimationBuilder Animate(UIElement target, FrameworkElement storyboardOwner, IEasingFunction easing, bool autoReverse, HandoffBehavior handoffBehavior, EventHandler completed)
        {
            // The builder takes the default easing here; the storyboard settings below are applied
            // afterwards.
            ElementAnimationBuilder builder = new ElementAnimationBuilder(target, easing);
            builder.StoryboardOwner = storyboardOwner;
            builder.HandoffBehavior = handoffBehavior;
            // AutoReverse plays the whole storyboard backwards after it plays forwards, so the
            // total run time doubles.
            builder.Storyboard.AutoReverse = autoReverse;
            if (completed != null)
            {
                // The handler is attached to the storyboard, not to a child, so it fires once when
                // every child has finished.
                builder.Storyboard.Completed += completed;
            }

            return builder;
        }
    }

    /// <summary>
    /// Builds a storyboard of timelines that play one after another.
    /// </summary>
    public class AnimationBuilder
    {
        private readonly Storyboard _Storyboard = new Storyboard();
        /// <summary>
        /// End time of the latest-ending child. Delay and Append start at this value, so they queue
        /// after everything added so far.
        /// </summary>
        private TimeSpan _Length = TimeSpan.Zero;

        /// <summary>
        /// Initializes the <see cref="AnimationBuilder"/> instance.
        /// </summary>
        public AnimationBuilder()
        {
            // Replaces running animations on the same properties and starts from their current
            // animated values.
            HandoffBehavior = HandoffBehavior.SnapshotAndReplace;
        }

        /// <summary>
        /// Gets or sets the element that controls the storyboard, or null.
        /// </summary>
        public FrameworkElement StoryboardOwner { get; set; }

        /// <summary>
        /// Gets or sets how the storyboard replaces the animations already running.
        /// </summary>
        public HandoffBehavior HandoffBehavior { get; set; }

        /// <summary>
        /// Gets the storyboard built so far.
        /// </summary>
        protected internal Storyboard Storyboard
        {
            get { return _Storyboard; }
        }

        /// <summary>
        /// Adds a pause.
        /// </summary>
        public AnimationBuilder Delay(int milliseconds, FillBehavior fillBehavior)
        {
            TimeSpan duration = TimeSpan.FromMilliseconds(milliseconds);
            // A ParallelTimeline with no children only takes up time. For example, FadeIn(300)
            // then Delay(200) places the delay at 300 ms and moves the length to 500 ms.
            Add(new ParallelTimeline { Duration = duration, FillBehavior = fillBehavior }, _Length, duration);
            return this;
        }

        /// <summary>
        /// Adds what another builder built, to play after what this one built.
        /// </summary>
        public AnimationBuilder Append(AnimationBuilder next)
        {
            // The other storyboard becomes one child that starts at this builder's current length.
            // Its own children keep their begin times relative to it.
            Add(next._Storyboard, _Length, next._Length);
            return this;
        }

        /// <summary>
        /// Starts the storyboard.
        /// </summary>
        /// <param name="completed">Called when it is done, or null.</param>
        public void Begin(EventHandler completed)
        {
            if (completed != null)
            {
                // Handlers are never removed, so each call with a handler adds another
                // subscription, on top of any added by Animate.
                _Storyboard.Completed += completed;
            }

            if (StoryboardOwner != null)
            {
                // Only this path uses HandoffBehavior. The parameterless Begin below ignores the
                // property.
                _Storyboard.Begin(StoryboardOwner, HandoffBehavior);
            }
            else
            {
                _Storyboard.Begin();
            }
        }

        /// <summary>
        /// Adds a timeline that starts at the given time and plays for the given length.
        /// </summary>
        protected void Add(Timeline timeline, TimeSpan beginTime, TimeSpan length)
        {
            // This overwrites any BeginTime the timeline already had.
            timeline.BeginTime = beginTime;
            _Storyboard.Children.Add(timeline);
            // The length only grows. A child that ends earlier, such as one from 0 to 200 ms when
            // the length is 500 ms, leaves it at 500 ms.
            if (beginTime + length > _Length)
            {
                _Length = beginTime + length;
            }
        }
    }

    /// <summary>
    /// Builds the animations of one element, which play together.
    /// </summary>
    public class ElementAnimationBuilder : AnimationBuilder
    {
        private readonly UIElement _Target;
        private readonly IEasingFunction _Easing;

        /// <summary>
        /// Initializes the <see cref="ElementAnimationBuilder"/> instance.
        /// </summary>
        /// <param name="target">The element to animate.</param>
        /// <param name="easing">The easing of the animations that name none, or null.</param>
        public ElementAnimationBuilder(UIElement target, IEasingFunction easing)
        {
            _Target = target;
            _Easing = easing;
        }

        /// <summary>
        /// Fades the element in with the builder's easing.
        /// </summary>
        public ElementAnimationBuilder FadeIn(int milliseconds, FillBehavior fillBehavior)
        {
            // A null builder easing means the fade runs linearly.
            return FadeIn(milliseconds, _Easing, fillBehavior);
        }

        /// <summary>
        /// Fades the element in.
        /// </summary>
        public ElementAnimationBuilder FadeIn(int milliseconds, IEasingFunction easing, FillBehavior fillBehavior)
        {
            TimeSpan duration = TimeSpan.FromMilliseconds(milliseconds);
            // The fade always runs from 0 to 1, whatever the current opacity is.
            DoubleAnimation animation = new DoubleAnimation(0, 1, duration) { EasingFunction = easing, FillBehavior = fillBehavior };
            Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
            Storyboard.SetTarget(animation, _Target);
            // This starts at zero, not at the builder's length, so a FadeIn never waits for an
            // earlier Delay.
            Add(animation, TimeSpan.Zero, duration);
            return this;
        }

        /// <summary>
        /// Moves the element sideways, through its <see cref="TranslateTransform"/>, which keeps the value it ends on.
        /// </summary>
        /// <param name="milliseconds">How long it moves.</param>
        /// <param name="to">Where it ends.</param>
        /// <param name="from">Where it starts, or null for where it is.</param>
        /// <param name="easing">The easing, or null for the builder's.</param>
        /// <param name="beginTime">When it starts, or null for at once.</param>
        /// <param name="fillBehavior">What the animation does once it ends.</param>
        /// <param name="completed">Called when it is done, or null.</param>
        public ElementAnimationBuilder TranslateX(int milliseconds, double to, double? from, IEasingFunction easing, TimeSpan? beginTime, FillBehavior fillBehavior, EventHandler completed)
        {
            TimeSpan duration = TimeSpan.FromMilliseconds(milliseconds);
            TranslateTransform transform = TransformAccessor.GetTransform<TranslateTransform>(_Target);
            // The start value is read before the next line sets X. Reversing the order would make
            // the animation start at its own end.
            DoubleAnimation animation = new DoubleAnimation(from ?? transform.X, to, duration) { EasingFunction = easing ?? _Easing, FillBehavior = fillBehavior };
            // Setting the base value to the end point keeps the element there after the animation
            // stops, even with FillBehavior.Stop.
            transform.X = to;
            if (completed != null)
            {
                // This handler belongs to this animation alone, not to the whole storyboard.
                animation.Completed += completed;
            }

            // The path reaches RenderTransform.X. It depends on RenderTransform being the
            // TranslateTransform fetched above.
            Storyboard.SetTargetProperty(animation, new PropertyPath("(0).(1)", UIElement.RenderTransformProperty, TranslateTransform.XProperty));
            Storyboard.SetTarget(animation, _Target);
            // beginTime counts from the storyboard's start, not from the builder's current length.
            Add(animation, beginTime ?? TimeSpan.Zero, duration);
            return this;
        }
    }

    /// <summary>
    /// An easing that starts and ends slowly.
    /// </summary>
    public class SmoothEase : EasingFunctionBase
    {
        /// <summary>
        /// Eases with the smoothstep curve.
        /// </summary>
        protected override double EaseInCore(double normalizedTime)
        {
            // 3t² − 2t³ gives f(0)=0, f(0.5)=0.5 and f(1)=1, with zero slope at both ends. Because
            // 1 − f(1 − t) = f(t), every EasingMode gives the same curve.
            return normalizedTime * normalizedTime * (3 - 2 * normalizedTime);
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this to clone or freeze the easing.
            return new SmoothEase();
        }
    }

    /// <summary>
    /// Gets the transforms of elements.
    /// </summary>
    public static class TransformAccessor
    {
        /// <summary>
        /// Gets the element's render transform of that type, made if missing.
        /// </summary>
        public static T GetTransform<T>(UIElement element) where T : Transform, new()
        {
            // Any other transform, including the default identity transform or a TransformGroup,
            // is replaced and lost.
            T transform = element.RenderTransform as T;
            if (transform == null)
            {
                transform = new T();
                element.RenderTransform = transform;
            }

            return transform;
        }
    }
}
