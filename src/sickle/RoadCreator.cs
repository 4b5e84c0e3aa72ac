/*
 * Component marked to run in edit mode, exposing UnwrapMesh for a given mesh.
 */
using UnityEngine;

namespace sickle {
	[ExecuteInEditMode]
	public class RoadCreator : MonoBehaviour {
		
		
		public void UnwrapMesh(Mesh inMesh) {
		}
		
	}
	
}
