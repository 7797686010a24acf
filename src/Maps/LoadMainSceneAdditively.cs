using UnityEngine;
using UnityEngine.SceneManagement;

namespace Maps
{
	public class LoadMainSceneAdditively : MonoBehaviour
	{
		public	delegate void OnLoaded ();
		public	OnLoaded	onLoaded;

		private	AsyncOperation	loadOperation;

		private void Start ()
		{
			loadOperation = SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);
		}

		private void Update ()
		{
			// onLoaded fires once, on the first frame the loading is done.
			if (loadOperation.isDone && onLoaded != null)
			{
				onLoaded();
				onLoaded = null;
			}
		}
	}
}
