namespace Utils
{
	/// <summary>
	/// Surface of an arena's ground.
	/// </summary>
	public enum GroundType
	{
		Grass,
		Ice,
		Sand
	}
}
