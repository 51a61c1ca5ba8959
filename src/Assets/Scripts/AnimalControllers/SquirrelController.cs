/*
 * A component that holds one Transform reference, inTree, and has no behaviour of its own.
 */
using UnityEngine;

public class SquirrelController : MonoBehaviour {
	public Transform inTree;
}
