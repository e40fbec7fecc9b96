using UnityEngine;
using System;

/// <summary>
/// Class save structure.
/// </summary>
public class SaveStructure {
	
	/// <summary>
	/// Class game items.
	/// </summary>
	public class GameItems{
		
		/// <summary>
		/// The identifier.
		/// </summary>
		public string ID;
		
		/// <summary>
		/// The name of the item.
		/// </summary>
		public string Name;
		
		/// <summary>
		/// The pos x the item presents.
		/// </summary>
		public float posx; //position
		public float posy;
		public float posz;
		
		/// <summary>
		/// The rot x?
		/// </summary>
		public float rotx; //rotation
		public float roty;
		public float rotz;
		/// <summary>
		/// Together with rotx, roty and rotz, this holds four rotation components.
		/// </summary>
		public float rotw;
		
		/// <summary>
		/// The scalex?
		/// </summary>
		public float scalex; //scale
		public float scaley;
		public float scalez;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SaveStructure+GameItems"/> class.
		/// </summary>
		public GameItems() {
			// Every field starts empty or zero, scale included. An item left unfilled therefore
			// has zero scale.
			ID = String.Empty;
			Name = String.Empty;
			posx = 0f;
			posy = 0f;
			posz = 0f;
			rotx = 0f;
			roty = 0f;
			rotz = 0f;
			rotw = 0f;
			scalex = 0f;
			scaley = 0f;
			scalez = 0f;
		}
	}
}
