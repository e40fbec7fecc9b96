/*
 * MonoBehaviour holding inspector-assigned lists of textures and UI atlases.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureContainer:MonoBehaviour
{
		public List<Texture> Textures;
		public List<UIAtlas> Atlas;
}
