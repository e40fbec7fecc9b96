/*
 * Component with only an empty public constructor and no behaviour.
 */
using UnityEngine;

public class CallJavaCode : MonoBehaviour {

	/**
	 * Default constructor.
	 */
	public CallJavaCode() {}
	
}
