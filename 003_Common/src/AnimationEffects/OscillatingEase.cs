using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common.AnimationEffects
{
	public class OscillatingEase : EasingFunctionBase
	{
		#region Weight

		public static readonly DependencyProperty WeightProperty =
			DependencyProperty.Register(nameof(Weight), typeof(double), typeof(OscillatingEase), new PropertyMetadata(1d));

		public double Weight
		{
			get => (double)GetValue(WeightProperty);
			set => SetValue(WeightProperty, value);
		}

		#endregion

		/// <summary>
		/// When implemented in a derived class, creates a new instance of the <see cref="T:System.Windows.Freezable" /> derived class.
		/// </summary>
		/// <returns>
		/// The new instance.
		/// </returns>
		protected override Freezable CreateInstanceCore()
		{
			// Freezable cloning relies on this returning the concrete type.
			return new OscillatingEase();
		}

		/// <summary>
		/// When implemented in a derived class, transforms the normalized time (progress) of an animation using an easing
		/// function.
		/// </summary>
		/// <param name="normalizedTime">The normalized time (progress) of the animation.</param>
		/// <returns>
		/// The transformed value of <paramref name="normalizedTime" />.
		/// </returns>
		protected override double EaseInCore(double normalizedTime)
		{
			// Weigth = 0      => 0d
			// normalizedTime = 1 => 0d

			if (normalizedTime == 1d || Weight == 0d)
			{
				// Returning 0 at normalizedTime 1 keeps the animation at its start value when
				// finished; Weight 0 disables movement entirely.
				return 0d;
			}

			// Time runs backward, so the oscillation settles toward the end of ease-in.
			var time = 1d - normalizedTime;

			// Amplitude decays as exp(-3·Weight·time), so larger Weight damps the swing faster.
			// The cos(… + π/2) term equals -sin, making the result exactly 0 at time 0
			// (normalizedTime 1), matching the early return.
			return Math.Exp(-Weight * time * 3) * Math.Cos(10.99557428756427578662 * time + Math.PI / 2);
		}
	}
}
