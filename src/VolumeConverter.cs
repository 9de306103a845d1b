public static class VolumeConverter {
	/// <summary>
	/// The mixer's lowest level; a linear volume of 0.0001 or less gives it.
	/// </summary>
	private const float minDecibel = -80f;

	public static float LinearToDecibel(float linear) {
		if(linear <= 0.0001f) {
			return minDecibel;
		}
		return 20f * (float)System.Math.Log10(linear);
	}
}
