// Stand-in for 2D Toolkit's sprite (outside code, not in this repo): only the sprite id the scripts set.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public int spriteId;
}
