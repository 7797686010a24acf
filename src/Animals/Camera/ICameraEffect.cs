namespace Animals.Camera
{
	/// <summary>
	/// One part of the animal camera's work, applied each physics step with the camera rig and the
	/// animal it follows.
	/// </summary>
	public interface ICameraEffect
	{
		void Apply(CameraController controller, Animal animal);
	}
}
