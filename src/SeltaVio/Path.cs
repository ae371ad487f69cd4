/*
 * A path built from an ordered list of PathPoints that are also chained through nextPathPoint.
 * Adding a point instantiates a helper prefab as a child, then either appends it or inserts it
 * after a chosen point, keeping list order and links in step. Deleting a point relinks its
 * predecessors before it is removed and destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVio
{
	[Serializable]
	public class Path : MonoBehaviour {
		public int difficulty;
		public float speed;
		public List<PathPoint> pathPoints = new List<PathPoint>(3);
		
		/// <summary>
		/// With no points the path's own position is used. Otherwise the last point is shifted in x
		/// by the summed x steps divided by the point count (not the step count), and one unit back
		/// in z. Example: points at x 0, 2, 4 give deltaDist 4/3, so the new point lands at x 5.33.
		/// </summary>
		public Vector3 ComputePathPointPosition () {
			if (pathPoints.Count == 0){
				return new Vector3 (transform.position.x,
					  transform.position.y,
					  transform.position.z);
	        }
			
			Vector3 result;
			result = pathPoints[pathPoints.Count-1].transform.position;
			
			float deltaDist = 0;
			for (int i=1; i<pathPoints.Count; i++) {
				deltaDist += pathPoints[i].transform.position.x - pathPoints[i-1].transform.position.x;
			}
			deltaDist /= pathPoints.Count;
			
			result.x += deltaDist;
			result.z--;
			
			return result;
		}
		
		public void AddPathPoint (bool action, PathPoint pathPoint) {
			Vector3 pos = ComputePathPointPosition();
			Quaternion rotation = Quaternion.identity;
			GameObject newPathPoint = Instantiate(
				Resources.Load((action?"Path/ActionPointHelper":"Path/PathPointHelper")) as GameObject,
				pos, rotation) as GameObject;
			newPathPoint.transform.parent = transform;
			
			// Insert the new point into a list
			if (pathPoint) { // Insertion in the middle
				pathPoints.Insert(pathPoints.IndexOf(pathPoint)+1, ((PathPoint) newPathPoint.GetComponent(typeof(PathPoint))));
				if (pathPoint.nextPathPoint) { // Still some point after the selected one
					((PathPoint) newPathPoint.GetComponent(typeof(PathPoint))).nextPathPoint = pathPoint.nextPathPoint;
					
					// When inserting between two points, the computed position is replaced by
					// their midpoint.
					newPathPoint.transform.localPosition = (pathPoint.nextPathPoint.transform.localPosition + pathPoint.transform.localPosition)/2;
				}
				pathPoint.nextPathPoint = ((PathPoint) newPathPoint.GetComponent(typeof(PathPoint)));
			} else { // Insertion at the end of the list
				if (pathPoints.Count>0) {
					pathPoints[pathPoints.Count-1].nextPathPoint = ((PathPoint) newPathPoint.GetComponent(typeof(PathPoint)));
				}
				pathPoints.Add(((PathPoint) newPathPoint.GetComponent(typeof(PathPoint))));
			}
		}
		
		public void DeletePathPoint (PathPoint pathPoint) {
			// Relink the path before removing the point
			foreach (PathPoint pp in pathPoints) {
				if (pp.nextPathPoint == pathPoint) {
					pp.nextPathPoint = pathPoint.nextPathPoint;
				}
			}
			
			pathPoints.Remove(pathPoint);
			DestroyImmediate(pathPoint.gameObject);
		}

		public virtual void OnDrawGizmos () {
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube (transform.position, new Vector3 (0.6f, 0.6f, 0.6f));
		}
	}
}
