// A small stand-in for the launcher's list control (an outside UI package that no registry serves),
// written from its callers in launcher.cs: it holds the items and the selection, and on a pick it
// sets the selection and calls back the launcher's changedResolution, as launcher.cs:131 says.
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectionList : MonoBehaviour
{
	[Serializable]
	public class ItemData
	{
		public string text;
	}

	// Filled in launcher.Start, which may run before this control's own Start.
	public List<ItemData> items = new List<ItemData>();
	public ItemData selection;

	// What a click on an item does.
	public void pick(ItemData item)
	{
		selection = item;
		launcher target = (launcher)FindObjectOfType(typeof(launcher));
		if (target != null)
		{
			target.changedResolution();
		}
	}
}
