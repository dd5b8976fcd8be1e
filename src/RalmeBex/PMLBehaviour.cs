/*
 * Base behaviour exposing world position as X, Y and XY; each setter keeps the other axes.
 */
using UnityEngine;


namespace RalmeBex {
	/// position support behavior 
	public class PMLBehaviour : MonoBehaviour {

		// x property
		public float X {
			get { return transform.position.x; }
			// transform.position is a copied struct, so a whole new vector is assigned.
			set { transform.position = new Vector3(value, Y, transform.position.z); }
		}

		// y property
		public float Y {
			get { return transform.position.y; }
			set { transform.position = new Vector3(X, value, transform.position.z); }
		}

		// z property
		private float Z {
			get { return transform.position.z; }
		}

		// x, y property
		public Vector2 XY {
			// The Vector3 converts implicitly to Vector2, dropping z.
			get { return transform.position; }
			set { transform.position = new Vector3 ( value.x, value.y, Z ); } 
		}
	}
}
