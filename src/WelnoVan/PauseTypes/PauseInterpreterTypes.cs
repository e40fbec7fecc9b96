/*
 * Contracts for pause interpreters that wrap a Component, plus settings enums; the factory
 * delegate builds an interpreter from a component.
 */
using UnityEngine;

namespace WelnoVan.PauseTypes
{
	public interface IPauseProtocolInterpreter
	{
		bool ShouldPause();
		void Pause();
		void Unpause();
		void SendMessage( string message, PauseMessageParameter parameter, SendMessageOptions options );
		bool IsValid();
		string GetName();
		/// <summary>
		/// Every class already inherits public Equals and GetHashCode from object, so these
		/// declarations need no extra code from implementers.
		/// </summary>
		bool Equals( object obj );
		int GetHashCode();
	}
	
	public enum LevelDestroySettings
	{
		NoBehaviour = 0x0,
		DontDestroyOnLoad = 0x1,
		DestroyObjectOnNextScene = 0x2,
		DestroyComponentOnNextScene = 0x3
	}
	
	public enum PauseInclusion
	{
		Pause = 0x0,
		DontPause
	}
	
	/// <summary>
	/// Powers of two, unlike the sequential LevelDestroySettings, so filters combine bitwise.
	/// </summary>
	public enum ActiveFilterMask
	{
		LayerFilter = 0x1,
		TagsFilter = 0x2,
		GameObjectsFilter = 0x4,
		BehaviourFilter = 0x8,
		CustomFilter = 0x10,
		AdvanceOptions = 0x20
	}

	public enum DoNotBlockSpecialComponents
	{
		Camera = 0x1,
		Light = 0x2,
		LensFlare = 0x4,
		AudioListener = 0x8,
		Projector = 0x10,
		PauseController = 0x20,
		RigidBody = 0x40, 
		ParticleSystems = 0x80,
	}

	public delegate IPauseProtocolInterpreter InterpreterCreationFunction( Component component );
}
