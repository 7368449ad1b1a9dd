/*
 * Declares a component with no members or behaviour.
 */
using UnityEngine;

class OFAPI : MonoBehaviour
{
}
