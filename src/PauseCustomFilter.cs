using UnityEngine;
using WelnoVan;
/// <summary>
/// PauseCustomFilter is a class designed to be THE BASE class for the
/// pausing system.  To take Advantage of the CustomFiltering
/// </summary>

public class PauseCustomFilter : MonoBehaviour {

	public PauseCustomFilter ()
	{
	}

	/// <summary>
	/// This method is designed to be overrided in derived classes related to the PauseCustomFilter
	/// to determine if a given game object will or will not be filtered through the pause controller
	/// custom filter.
	/// </summary>
	/// <returns><c>true</c>, if this object should be filtered, <c>false</c> otherwise.</returns>
	/// <param name="gameObj">Game object.</param>
	/// <param name="pause_controller">Pause controller.</param>
	/// <param name="object_data">Object data.</param>
	public virtual bool ShouldFilterThisObject(GameObject gameObj, PauseController pause_controller, Object object_data)
	{
		// Default lets every object through to the per-component check.
		return true;
	}

	/// <summary>
	/// This method is designed to be overrided in derived classes related to the PauseCustomFilter
	/// to Filter MonoBehaviours associated with a given GameObject this allows those in the pause
	/// system to pause.
	/// </summary>
	/// <returns><c>true</c>, if the component is to be paused, <c>false</c> otherwise.</returns>
	/// <param name="component">Component.</param>
	/// <param name="pause_controller">Pause controller.</param>
	/// <param name="object_data">Object data.</param>
	public virtual bool FilterBehaviour(Component component, PauseController pause_controller, Object object_data)
	{
		// Default pauses every component of an object that passed ShouldFilterThisObject, which
		// includes its Transform.
		return true;
	}
}
