using UnityEngine;

/// <summary>
/// EQEQ animation manager.
/// Take care
/// </summary>
public class EQEQAnimationManager : MonoBehaviour {
	
	private float _timeAtLastFrame = 0f;
	private float _timeAtCurrentFrame = 0f;
	private float deltaTime = 0f;
	
	private AnimationState _currState;
	public bool isPlaying = false;
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		
		

		// Uses real time rather than Time.deltaTime, so the clip still advances when
		// Time.timeScale is zero.
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		// Measured every frame even while idle, so the delta always spans exactly one frame.
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
		_timeAtLastFrame = _timeAtCurrentFrame;
		
		if(isPlaying){
			AnimationUpdate();
		}
		
	}
	
	/// <summary>
	/// The accumulated time.
	/// </summary>
	private float _accumTime =0f ;
	
	/// <summary>
	/// Animations the update.
	/// </summary>
	void AnimationUpdate(){
		
		_accumTime += deltaTime;
		// The clip is driven by hand: normalizedTime = elapsed / length. For example, 0.5 s into a
		// 2 s clip gives 0.25.
		_currState.normalizedTime = _accumTime/ _currState.length;
		
		if(_accumTime>=_currState.length){
			OnAnimationCompleted();
			_currState.enabled = false;
			isPlaying = false;
			
		}
		
		
	}//-- end AnimationUpdate
	
	#region public methods 
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <param name="suffix">Suffix.</param>
	public void PlayAnimation( string suffix){
		
		_accumTime = 0f;
		
		// suffix must name a clip on this object's Animation component.
		_currState = GetComponent<Animation>()[suffix];
		_currState.weight = 1f;
		_currState.blendMode = AnimationBlendMode.Blend;
		_currState.wrapMode = WrapMode.Once;
		
		_currState.normalizedTime = 0;
		_currState.enabled = true;
		isPlaying = true;
		
		// Resets the clock so the first update adds one frame, not the time since the previous
		// play.
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		_timeAtLastFrame = _timeAtCurrentFrame;
	}//-- end PlayAnimation

	
	#endregion
	
	#region events
	
	/// <summary>
	/// Raises the animation completed event.
	/// </summary>
	internal void OnAnimationCompleted(){
	}
	
	
	#endregion
	
}//-- end class
