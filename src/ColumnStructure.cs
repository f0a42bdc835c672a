using UnityEngine;

public class ColumnStructure : MonoBehaviour {

	public int[] itemAvailability;		// to store the integer id of different objects
	public int[] cellAvailability;		// to store the availability of a cell, i.e. inactive cells with no objectson it ?

}
