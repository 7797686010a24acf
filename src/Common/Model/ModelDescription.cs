using System.Collections.Generic;

namespace Common.Model
{
	/// <summary>
	/// The keys of the game's remote settings with their default values.
	/// </summary>
	public class ModelDescription
	{
		public readonly Dictionary<string, int> defaults = new Dictionary<string, int>();

		public void AddDescription(string key, int defaultValue)
		{
			defaults[key] = defaultValue;
		}
	}
}
