using UnityEngine;

[System.Serializable]
/// Casting Rod animations consist of different states and every-so-occasionally the other little tools
/// need to know where the player is holding the fishing rod so they can throw other equipment
/// at correct places.
public class CastInfo  {

	public float stressLevel;
	/// Sprite of the pole
	public Sprite sprite;
	public Sprite spriteHat;
	public Sprite spriteJacket;
	public Transform castPoint;
}
