using UnityEngine;

namespace WelnoVan.PauseTypes
{
	/// <summary>
	/// The argument of every message the PauseController sends.
	/// </summary>
	public class PauseMessageParameter
	{
		public PauseController pauseController;
		public Object objectData;

		public PauseMessageParameter(PauseController pause_controller, Object object_data)
		{
			pauseController = pause_controller;
			objectData = object_data;
		}
	}

	/// <summary>
	/// A message to send, with its own data (the controller's generalData when unset).
	/// </summary>
	[System.Serializable]
	public class MessageAttributes
	{
		public string messageCall;
		public Object objectData;
	}

	/// <summary>
	/// A script type to look for on each GameObject, and what a match pauses.
	/// </summary>
	[System.Serializable]
	public class TypeAttributes
	{
		public enum PausingAffects
		{
			TheComponent,
			TheGameObject,
			GameObjectAndChildren,
			RootAndChildren
		}

		public Object script;
		public PausingAffects affects;
	}

	/// <summary>
	/// A GameObject to filter, and how far the filter reaches from it.
	/// </summary>
	[System.Serializable]
	public class GameObjectAttributes
	{
		public enum PausingAffects
		{
			TheGameObject,
			GameObjectAndChildren,
			RootAndChildren
		}

		public GameObject gameObject;
		public PausingAffects affects;
	}
}
