/*
 * For every spawn point, instantiates a path at that point's position and rotation, parents it to
 * the point, and creates a follower bound to that path.
 */
using UnityEngine;

namespace PathCreation.Examples {
	// Spawns a path follower for each of the child transforms,
	// with each follower travelling along a new identical path (parented to the corresponding child)
	public class PathSpawner : MonoBehaviour {

		public PathCreator pathPrefab;
		public PathFollower followerPrefab;
		public Transform[] spawnPoints;

		void Start () {
			foreach (Transform spawnPoint in spawnPoints) {
				PathCreator newPath = Instantiate (pathPrefab, spawnPoint.position, spawnPoint.rotation);
				// Only the path is parented to the spawn point; the follower stays at the scene
				// root.
				PathFollower newFollower = Instantiate (followerPrefab);
				newFollower.pathCreator = newPath;
				newPath.transform.parent = spawnPoint;
			}
		}
	}
}
