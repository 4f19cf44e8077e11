/*
 * A talker that PlayerTalker lets the player start with Submit.
 */
using UnityEngine;

public class PersonTalker : Talker {
	public float angleMergin = 45f;
}
