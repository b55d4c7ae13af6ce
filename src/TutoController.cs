/*
 * Empty base class that all the tutorial panel controllers derive from.
 */
using UnityEngine;

public class TutoController : MonoBehaviour {
	
}
