/*
 * Describes a sound record from the music data, giving its asset path and volume.
 */
using UnityEngine;

namespace Com.Data{
	public class TSound : TData<TSound> {
		public static readonly string fileName = "music";
		public float volume {get;protected set;}
		public string path {get;protected set;}
	}
}
