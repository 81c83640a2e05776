/*
 * Empty non-generic MonoBehaviour base that typed feedback components derive from.
 */
using UnityEngine;

public abstract class AbstractFeedback : MonoBehaviour
{
	
}
