/*
 * Wraps one component so a pause can stop it and later put it back. Each Pause records the state
 * it changes in the interpreter's own fields, and the matching Unpause writes that state back, so
 * the two calls must alternate on one instance. Equality and hashing go by the wrapped component,
 * which lets PausingListing's Distinct keep one interpreter per component. DummyPauseInterpreter
 * stands for components that are left running.
 */
using UnityEngine;

namespace WelnoVan.PauseTypes
{
	/// <summary>
	/// Shared part of the interpreters that wrap one component: equal when they wrap the same
	/// component, invalid once it is destroyed, messages go to its GameObject.
	/// </summary>
	public abstract class ComponentPauseInterpreter<T> : IPauseProtocolInterpreter where T : Component
	{
		protected T component;

		protected ComponentPauseInterpreter(T wrapped)
		{
			component = wrapped;
		}

		public virtual bool ShouldPause()
		{
			return true;
		}

		public abstract void Pause();
		public abstract void Unpause();

		public void SendMessage(string message, PauseMessageParameter parameter, SendMessageOptions options)
		{
			// Unity's overloaded bool is false for a destroyed component, so a message to a
			// destroyed component is dropped.
			if (component)
			{
				component.gameObject.SendMessage(message, parameter, options);
			}
		}

		public bool IsValid()
		{
			// Unity's == also makes this false once the component is destroyed, not only when the
			// reference is null.
			return component != null;
		}

		public string GetName()
		{
			return component ? component.name : "";
		}

		public override bool Equals(object obj)
		{
			ComponentPauseInterpreter<T> other = obj as ComponentPauseInterpreter<T>;
			// The cast fails for an interpreter over a different T, so a Behaviour and a Rigidbody
			// wrapper on one GameObject are never equal.
			return other != null && ReferenceEquals(other.component, component);
		}

		public override int GetHashCode()
		{
			// This matches Equals: one component has one instance ID, so equal interpreters hash
			// alike.
			return component.GetInstanceID();
		}
	}

	/// <summary>Disables the behaviour, then gives it back its enabled state.</summary>
	public class BehaviourPauseInterpreter : ComponentPauseInterpreter<Behaviour>
	{
		private bool wasEnabled;

		public BehaviourPauseInterpreter(Behaviour behaviour) : base(behaviour) {}

		public override void Pause()
		{
			// The flag is saved before disabling, so a behaviour that was already disabled before
			// the pause stays disabled after Unpause.
			wasEnabled = component.enabled;
			component.enabled = false;
		}

		public override void Unpause()
		{
			component.enabled = wasEnabled;
		}
	}

	/// <summary>Freezes the body (kinematic, still) and gives it back its motion.</summary>
	public class RigidBodyPauseInterpreter : ComponentPauseInterpreter<Rigidbody>
	{
		private bool wasKinematic;
		private Vector3 velocity;
		private Vector3 angularVelocity;

		public RigidBodyPauseInterpreter(Rigidbody body) : base(body) {}

		public override void Pause()
		{
			wasKinematic = component.isKinematic;
			velocity = component.velocity;
			angularVelocity = component.angularVelocity;
			component.velocity = Vector3.zero;
			component.angularVelocity = Vector3.zero;
			component.isKinematic = true;
		}

		public override void Unpause()
		{
			// The kinematic flag comes back before the velocities, so a body that was dynamic
			// takes them up again. A second Pause without an Unpause in between would save the
			// frozen state instead.
			component.isKinematic = wasKinematic;
			component.velocity = velocity;
			component.angularVelocity = angularVelocity;
		}
	}

	/// <summary>An endless trail time keeps the trail from fading while paused.</summary>
	public class TrailRendererPauseInterpreter : ComponentPauseInterpreter<TrailRenderer>
	{
		private float time;

		public TrailRendererPauseInterpreter(TrailRenderer trail) : base(trail) {}

		public override void Pause()
		{
			time = component.time;
			// With an infinite lifetime no trail point expires, so the trail stays as drawn until
			// Unpause puts the old time back.
			component.time = Mathf.Infinity;
		}

		public override void Unpause()
		{
			component.time = time;
		}
	}

	public class ParticleSystemPauseInterpreter : ComponentPauseInterpreter<ParticleSystem>
	{
		private bool wasPlaying;

		public ParticleSystemPauseInterpreter(ParticleSystem particles) : base(particles) {}

		public override void Pause()
		{
			wasPlaying = component.isPlaying;
			// A stopped system is left alone, and it stays stopped after Unpause because Play only
			// runs when the system was playing.
			if (wasPlaying)
			{
				component.Pause();
			}
		}

		public override void Unpause()
		{
			if (wasPlaying)
			{
				component.Play();
			}
		}
	}

	public class ParticleEmitterPauseInterpreter : ComponentPauseInterpreter<ParticleEmitter>
	{
		private bool wasEmitting;

		public ParticleEmitterPauseInterpreter(ParticleEmitter emitter) : base(emitter) {}

		public override void Pause()
		{
			wasEmitting = component.emit;
			component.emit = false;
		}

		public override void Unpause()
		{
			component.emit = wasEmitting;
		}
	}

	/// <summary>For components nothing pauses (Transform, blocked types): does nothing.</summary>
	public class DummyPauseInterpreter : IPauseProtocolInterpreter
	{
		public bool ShouldPause() { return false; }
		public void Pause() {}
		public void Unpause() {}
		public void SendMessage(string message, PauseMessageParameter parameter, SendMessageOptions options) {}
		public bool IsValid() { return false; }
		public string GetName() { return "Dummy"; }
	}
}
