using UnityEngine;

// Note that this will overwrite the position each update, so other scripts should not be accessing
// the position. Please ensure no other scripts need to access a shaky object's position.
public class Shaker : MonoBehaviour {
    Vector3 initPosition = Vector3.zero;
    [SerializeField]
    Vector3 amp = Vector3.zero; // Amplitude of the shake
    [SerializeField]
    Vector3 freq = Vector3.zero; // Frequency of the shake

    void Start() {
        // The world position at Start is the centre of the shake. Changing it requires restarting
        // the component.
        initPosition = transform.position;
    }

    /// <summary>
    /// Each axis swings independently as amp times sin(time times freq), with freq in radians per
    /// second. For example, amp.y 0.5 and freq.y 3.14 move ±0.5 over a period of 2 s.
    /// </summary>
    void Update () {
		//calculate sin wave
		transform.position = initPosition + new Vector3(amp.x * Mathf.Sin(Time.time * freq.x),
		                                                amp.y * Mathf.Sin(Time.time * freq.y),
		                                                amp.z * Mathf.Sin(Time.time * freq.z));
	}
}
