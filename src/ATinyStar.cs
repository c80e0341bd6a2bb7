/*
 * Holds one background star or planet: two positions, its object, scale, sprite index, and a
 * setter for its sprite's alpha.
 */
using UnityEngine;

public class ATinyStar{
	public Vector3 upsidePos;
	public Vector3 downsidePos;
	public GameObject gameObject;
	public float scaleFactor;
	public int planetSpriteIndex;
	public bool isPlanet = true;

	public void changeAlpha(float _nv)
	{
		SpriteRenderer _renderer = gameObject.GetComponent<SpriteRenderer> ();
		if (_renderer) {
			Color _c = _renderer.color;
			_renderer.color = new Color (_c.r, _c.g, _c.b, _nv);
		}
	}
}
