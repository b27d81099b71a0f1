/*
 * Base for path-driven scene tools: subclasses rebuild in PathUpdated, which outside code reaches
 * through TriggerUpdate, and onDestroyed tells listeners the tool is gone.
 */
using UnityEngine;

namespace PathCreation.Examples {
	// Base class for classes used to generate objects in the editor (PathPlacer, RoadMeshCreator, etc)
	[ExecuteInEditMode]
	public abstract class PathSceneTool : MonoBehaviour {

		public bool autoUpdate = true;

		public event System.Action onDestroyed;

		public PathCreator pathCreator;

		protected VertexPath path {
			get {
				return pathCreator.path;
			}
		}

		public void TriggerUpdate () {
			PathUpdated ();
		}

		protected abstract void PathUpdated ();

		protected virtual void OnDestroy () {
			if (onDestroyed != null) {
				onDestroyed ();
			}
		}

	}
}
