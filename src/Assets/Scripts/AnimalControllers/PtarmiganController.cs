/*
 * A component with no fields or methods; it only marks an object by its type.
 */
using UnityEngine;

public class PtarmiganController : MonoBehaviour {
}
