/*
 * Survives scene loads and runs Messenger cleanup whenever this component is disabled.
 */
namespace PigeonCoopToolkit.ConsoleSystem
{
	using UnityEngine;

	public sealed class MessengerHelper : MonoBehaviour
	{
		private void Awake ()
		{
			DontDestroyOnLoad (gameObject);
		}

		public void OnDisable()
		{
			Messenger.Cleanup();
		}
	}
}
