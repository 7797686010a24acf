using System.Collections.Generic;

namespace Common.Model
{
	/// <summary>
	/// The downloaded values of the game's remote settings.
	/// </summary>
	public class ModelSettings
	{
		private Dictionary<string, int> values;

		public ModelSettings(Dictionary<string, int> values)
		{
			this.values = values;
		}

		public int GetInt(string key)
		{
			return values[key];
		}
	}
}
