/*
 * Empty Unity MonoBehaviour component; it declares no fields, methods or behaviour.
 */
using UnityEngine;

public class DebugValue : MonoBehaviour {

}
