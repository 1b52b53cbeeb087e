/*
 * A component with no fields and no behaviour.
 */
using UnityEngine;

public class DrawImage : MonoBehaviour {
}
