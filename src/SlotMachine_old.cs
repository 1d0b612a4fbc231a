/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Path;

public class SlotMachine_old : MonoBehaviour {
}
