using UnityEngine;

/// <summary>
/// Holds 4 data arrays each with fields for: 
/// GameObject (the actual 3d Object/Prefab)
/// primaryAxis (which axis is this fence aligned to - Z or X)
/// fenceLength (size of object in units/metres)
/// maxNoAvailable (maximum number of fences available - 0 == unlimited)
/// setLengthAt (a fence can be set to a length: default 0 == object's actual size)
/// extraFencePosts (if this is set, a FencePost object will be placed before or after each instance)
/// numberLeft - calculated (script holds number left: fencesMaxNoAvailable - placed)
/// thumbnail - calculated and stored (to be used in the GUI)
/// thumbnailProcessed - bool flag (control image generation flow)
/// 
/// Also holds the two enums used to populate the aforementioned classes
/// </summary>
[ExecuteInEditMode]
public class SimpleFenceBuilderAssets : MonoBehaviour {
	/// <summary>
	/// Per-entry data for the capped arrays (good, broken, misc). OnValidate and Start overwrite
	/// the length, pivot, count and thumbnail fields, so hand edits to them do not stick.
	/// </summary>
	[System.Serializable]
	public class Fences {
		public GameObject fenceObject;
		public _primaryAxis primaryAxis;
		public float fenceLength;
		public int maxNoAvailable;
		public bool lengthOverride = false;
		public float setLengthAt;
		public _posts extraFencePosts;
		public int numberLeft = 0;
		public Texture2D thumbnail;
		public bool thumbnailProcessed = false;
		/// <summary>
		/// Last prefab OnValidate saw. For goodFences, a mismatch with fenceObject clears the
		/// thumbnail so it is generated again.
		/// </summary>
		public GameObject prevObj;
		public bool pivotOverride = false;
		/// <summary>
		/// Shift from the object's pivot to its starting edge along primaryAxis. OnValidate
		/// recomputes it unless the slot is empty.
		/// </summary>
		public Vector3 pivotOffset = Vector3.zero;
	}

	[System.Serializable]
	public class FencesRepeated {
		public GameObject fenceObject;
		public _primaryAxis primaryAxis;
		public float fenceLength;
		public bool lengthOverride = false;
		public float setLengthAt;
		public _posts extraFencePosts;
		public Texture2D thumbnail;
		public bool thumbnailProcessed = false;
		public GameObject prevObj;
		public bool pivotOverride = false;
		public Vector3 pivotOffset = Vector3.zero;
	}
	public Fences[] goodFences;
	public Fences[] brokenFences;
	public Fences[] miscellany;
	public FencesRepeated[] repeatingPattern;
	
	//reference to the FencePostObject
	public GameObject FencePostObject;
	
		
	/// <summary>
	/// World axis that a fence's length is measured along.
	/// </summary>
	public enum _primaryAxis {zAxis, xAxis};
	/// <summary>
	/// Where extra posts go relative to each placed fence.
	/// </summary>
	public enum _posts {None, Before, After, Both};

	/// <summary>
	/// Clears the derived data when a slot has no prefab, so values left over from a removed prefab
	/// are not kept. fenceObject and prevObj are left as they are.
	/// </summary>
	private void ResetToNull(Fences entry) {
		entry.fenceLength = 0;
		entry.pivotOffset = Vector3.zero;
		entry.primaryAxis = _primaryAxis.zAxis;
		entry.extraFencePosts = _posts.None;
		entry.setLengthAt = 0;
		entry.lengthOverride = false;
		entry.maxNoAvailable = 0;
		entry.numberLeft = 0;
		entry.thumbnail = null;
		entry.thumbnailProcessed = false;
		entry.pivotOverride = false;
	}
	private void ResetToNull(FencesRepeated entry) {
		entry.fenceLength = 0;
		entry.pivotOffset = Vector3.zero;
		entry.primaryAxis = _primaryAxis.zAxis;
		entry.extraFencePosts = _posts.None;
		entry.setLengthAt = 0;
		entry.lengthOverride = false;
		entry.thumbnail = null;
		entry.thumbnailProcessed = false;
		entry.pivotOverride = false;
	}
	
	void Start() {
		//ensure that the thumbnails are rebuilt on each application start
		for (int i = 0; i < goodFences.Length; i++) {
			goodFences[i].thumbnail = null;
			goodFences[i].thumbnailProcessed = false;
		}
		for (int i = 0; i < brokenFences.Length; i++) {
			brokenFences[i].thumbnail = null;
			brokenFences[i].thumbnailProcessed = false;
		}
		for (int i = 0; i < miscellany.Length; i++) {
			miscellany[i].thumbnail = null;
			miscellany[i].thumbnailProcessed = false;
		}
		for (int i = 0; i < repeatingPattern.Length; i++) {
			repeatingPattern[i].thumbnail = null;
			repeatingPattern[i].thumbnailProcessed = false;
		}
	}
	//this is called on start, and every time any change is made (including when properties are accessed in inspector)
	void OnValidate() {
		//if there are actually some items:
		if (goodFences.Length != 0) {
			//go through every item and grab any required data about that prefab
			for (int i = 0; i < goodFences.Length; i++) {
				if (goodFences[i].fenceObject != null) {
					goodFences[i].fenceLength = GetFenceLength(goodFences[i].fenceObject, goodFences[i].primaryAxis);
					goodFences[i].pivotOffset = GetPivotOffset(goodFences[i].fenceObject, goodFences[i].primaryAxis);
					// Negative caps are clamped to 0, and 0 means unlimited.
					goodFences[i].maxNoAvailable = (goodFences[i].maxNoAvailable <= 0) ? 0 : goodFences[i].maxNoAvailable;
					// numberLeft is reset to the full cap on every validation. 9999 stands for
					// unlimited: a cap of 0 gives 9999, a cap of 5 gives 5.
					goodFences[i].numberLeft = (goodFences[i].maxNoAvailable == 0) ? 9999 : goodFences[i].maxNoAvailable;
					// 0 means use the measured fenceLength, and negative values also fall back to
					// 0.
					goodFences[i].setLengthAt = (goodFences[i].setLengthAt <= 0) ? 0 : goodFences[i].setLengthAt;
					//thumbnailProcessed flag control default (false == reprocess thumb for new mesh)
					if (goodFences[i].fenceObject != goodFences[i].prevObj) {
						goodFences[i].thumbnailProcessed = false;
						goodFences[i].thumbnail = null;
						goodFences[i].prevObj = goodFences[i].fenceObject;
					}
				} else  
					ResetToNull(goodFences[i]);				
			}
		}
		//do the same for all the other arrays
		if (brokenFences.Length != 0) {
			for (int i = 0; i < brokenFences.Length; i++) {
				if (brokenFences[i].fenceObject != null)  {
					brokenFences[i].fenceLength = GetFenceLength(brokenFences[i].fenceObject, brokenFences[i].primaryAxis);
					brokenFences[i].pivotOffset = GetPivotOffset(brokenFences[i].fenceObject, brokenFences[i].primaryAxis);
					brokenFences[i].maxNoAvailable = (brokenFences[i].maxNoAvailable <= 0) ? 0 : brokenFences[i].maxNoAvailable;
					brokenFences[i].numberLeft = (brokenFences[i].maxNoAvailable == 0) ? 9999 : brokenFences[i].maxNoAvailable;
					brokenFences[i].setLengthAt = (brokenFences[i].setLengthAt <= 0) ? 0 : brokenFences[i].setLengthAt;
				} else 
					ResetToNull(brokenFences[i]);
			}
		}
		if (miscellany.Length != 0) {
			for (int i = 0; i < miscellany.Length; i++) {
				if (miscellany[i].fenceObject != null) {
					miscellany[i].fenceLength = GetFenceLength(miscellany[i].fenceObject, miscellany[i].primaryAxis);
					miscellany[i].pivotOffset = GetPivotOffset(miscellany[i].fenceObject, miscellany[i].primaryAxis);
					miscellany[i].maxNoAvailable = (miscellany[i].maxNoAvailable <= 0) ? 0 : miscellany[i].maxNoAvailable;
					miscellany[i].numberLeft = (miscellany[i].maxNoAvailable == 0) ? 9999 : miscellany[i].maxNoAvailable;
					miscellany[i].setLengthAt = (miscellany[i].setLengthAt <= 0) ? 0 : miscellany[i].setLengthAt;
				} else
					ResetToNull(miscellany[i]);
			}
		}
		if (repeatingPattern.Length != 0) {
			for (int i = 0; i < repeatingPattern.Length; i++) {
				if (repeatingPattern[i].fenceObject != null) {
					repeatingPattern[i].fenceLength = GetFenceLength(repeatingPattern[i].fenceObject, repeatingPattern[i].primaryAxis);
					repeatingPattern[i].pivotOffset = GetPivotOffset(repeatingPattern[i].fenceObject, repeatingPattern[i].primaryAxis);
					repeatingPattern[i].setLengthAt = (repeatingPattern[i].setLengthAt <= 0) ? 0 : repeatingPattern[i].setLengthAt;
				} else 
					ResetToNull(repeatingPattern[i]);
			}
		}
	}
	
	float GetFenceLength(GameObject obj, _primaryAxis Axis) {
		float lengthVal = 0;
		//if the fence object isn't a "Gap" fence then get the size of the object from the renderer's bounds
		if (!obj.name.StartsWith("Gap")) {
			switch (Axis) {
			case _primaryAxis.zAxis:
				// Bounds are in world space, so the object's scale and rotation change the length.
				// An object without a Renderer counts as 1 unit.
				lengthVal = (obj.GetComponent<Renderer>()) ? obj.GetComponent<Renderer>().bounds.size.z : 1f;
				break;
			case _primaryAxis.xAxis:
				lengthVal = (obj.GetComponent<Renderer>()) ? obj.GetComponent<Renderer>().bounds.size.x : 1f;
				break;
			}
		//else determine the size from the prefab's name
		} else 
			lengthVal = SetGapDefaultLengths(obj, Axis);
		return lengthVal;
	}
	
	Vector3 GetPivotOffset(GameObject obj, _primaryAxis Axis) {
		Vector3 offsetVec = Vector3.zero;
		if (!obj.name.StartsWith("Gap")) {
			switch (Axis) {
			case _primaryAxis.zAxis:
				// Gap between the near bounds edge and the object's position along Z, using
				// absolute values. For example, center.z 0.5, extents.z 1 and position 0 give
				// -0.5, so the offset is +0.5. Without a Renderer the offset is zero.
				float workingZOffset = (obj.GetComponent<Renderer>()) ? Mathf.Abs(obj.GetComponent<Renderer>().bounds.center.z) - obj.GetComponent<Renderer>().bounds.extents.z - Mathf.Abs(obj.transform.position.z) : 0f;
				offsetVec = new Vector3(0, 0, -workingZOffset);
				break;
			case _primaryAxis.xAxis:
				float workingXOffset = (obj.GetComponent<Renderer>()) ? Mathf.Abs(obj.GetComponent<Renderer>().bounds.center.x) - obj.GetComponent<Renderer>().bounds.extents.x - Mathf.Abs(obj.transform.position.x) : 0f;
				offsetVec = new Vector3(-workingXOffset, 0, 0);
				break;
			}
		} else
			offsetVec = SetGapDefaultOffsets(obj, Axis);		
		return offsetVec;
	}
	
	/// <summary>
	/// Parses whatever follows "Gap" as the length, e.g. "Gap2.5" gives 2.5. float.Parse throws if
	/// the rest is not a number, such as "Gap (1)", and it uses the current culture's decimal
	/// separator.
	/// </summary>
	float SetGapDefaultLengths(GameObject obj, _primaryAxis Axis) {
		float lengthVal = 0;
		string gapNum = obj.name;
		gapNum = gapNum.Replace("Gap", string.Empty);
		lengthVal = float.Parse(gapNum);
		return lengthVal;
	}
	Vector3 SetGapDefaultOffsets(GameObject obj, _primaryAxis Axis) {
		Vector3 offsetVec = Vector3.zero;
		float workingColVal = 0;
		string gapNum = obj.name;
		gapNum = gapNum.Replace("Gap", string.Empty);
		// The offset is half the parsed length along the axis, e.g. "Gap3" gives 1.5.
		workingColVal = float.Parse(gapNum) / 2f;
		switch (Axis) {
			case _primaryAxis.zAxis:
				offsetVec = new Vector3(0, 0, workingColVal);
				break;
			case _primaryAxis.xAxis:
				offsetVec = new Vector3(workingColVal, 0, 0);
				break;
		}
		return offsetVec;
	}

}
