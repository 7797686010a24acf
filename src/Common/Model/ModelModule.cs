namespace Common.Model
{
	/// <summary>
	/// One part of the game's remote settings: it describes its keys and defaults, and reads its
	/// values once the model is downloaded.
	/// </summary>
	public abstract class ModelModule
	{
		public ModelSettings settings;

		public abstract void FillModelDescription(ModelDescription descriptions);

		public virtual void OnModelDownloaded()
		{
		}
	}
}
