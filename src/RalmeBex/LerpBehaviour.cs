/*
 * Declares a MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace RalmeBex
{
	public class LerpBehaviour : MonoBehaviour
    {
    }
}
