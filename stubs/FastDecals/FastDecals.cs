// Stand-in for the FastDecals asset: an atlas of decal items and a renderer that keeps the decals drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FastDecalsAtlasItem {
	public string name;
}

[Serializable]
public class FastDecalsAtlas {
	public FastDecalsAtlasItem[] atlasItems = new FastDecalsAtlasItem[0];
}

public class FastDecalsAtlasRenderer : MonoBehaviour {
	public struct Decal {
		public Vector3 position, normal;
		public float size;
		public int atlasItemIndex;
	}
	public FastDecalsAtlas atlas = new FastDecalsAtlas();
	public int maxDecals = 100;
	public readonly List<Decal> decals = new List<Decal>();
	/// <summary>Keeps the decal; the oldest goes past maxDecals.</summary>
	public void DrawDecal(Vector3 position, float size, int atlasItemIndex, Vector3 normal) {
		decals.Add(new Decal { position = position, size = size, atlasItemIndex = atlasItemIndex, normal = normal });
		if (decals.Count > maxDecals) decals.RemoveAt(0);
	}
}
