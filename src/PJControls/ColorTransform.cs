/*
 * Blends a start color toward a goal in equal steps: each Transform call advances one step, and
 * Color reports the interpolated color for the current step.
 */
using System.Drawing;

namespace PJControls
{
	/// <summary>
	/// Transforms one color into another over a fixed number of successive steps.
	/// </summary>
	internal class ColorTransform
	{	
		Color start;
		Color goal;

		int currentStep = 0;
		int steps;

		public ColorTransform(Color start, Color goal, int steps)
		{
			this.start = start;
			this.goal = goal;
			this.steps = steps;
		}
		
		public bool Transform()
		{
			// Returns false once the final step is reached, so callers can loop until it does.
			if(currentStep < steps)
			{
				currentStep++;
				return true;
			}
			else
			{
				return false;
			}
		}

		public Color Color
		{
			get
			{
				// Multiplying before dividing means truncation happens only once; for example, R
				// going from 0 to 255 over 10 steps gives 3*255/10 = 76 at step 3. The steps value
				// must be nonzero.
				int r = start.R + currentStep * (goal.R - start.R)/steps;
				int g = start.G + currentStep * (goal.G - start.G)/steps;
				int b = start.B + currentStep * (goal.B - start.B)/steps;
				return Color.FromArgb(r, g, b);
			}
		}
	}
}
