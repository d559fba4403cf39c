using System;

public static class Extensions {

	/// <summary>
	/// Scales into [min, max): min 2, max 5 and a draw of 0.5 give 3.5.
	/// </summary>
	public static double NextDouble(this Random rnd, double min, double max) {
		return rnd.NextDouble() * (max - min) + min;
	}

}
