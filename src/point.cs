using UnityEngine;

//*****************************************************************************
//small script holding a flag for whether this point is near an edge
//*****************************************************************************

public class point : MonoBehaviour
{
	//public variables
	public bool nearEdge = false;		//true if near edge
}
