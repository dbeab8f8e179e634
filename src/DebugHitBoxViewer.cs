/*
 * Empty Unity MonoBehaviour component that declares no fields or methods.
 */
using UnityEngine;

using pumpkin.display;

public class DebugHitBoxViewer : MonoBehaviour
{
}
