using UnityEngine;
using System.Collections;

/// <summary>
/// One path of transforms; an array of these stands in for Transform[][], which is not serialized.
/// </summary>
[System.Serializable]
public class multiDimensionTransform {
	public Transform[] transformArray;
}
