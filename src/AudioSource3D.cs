/*
 * Empty MonoBehaviour component with no fields and no behaviour of its own.
 */
using UnityEngine;

public class AudioSource3D : MonoBehaviour
{
	public AudioSource3D ()
	{
	}
}
