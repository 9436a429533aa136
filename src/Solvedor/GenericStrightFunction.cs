/*
 * Moves a point along a straight line from A to B by distance travelled. Callers set the end
 * points, advance the distance with Update or UpdateUntilEnd, and read the position with
 * GetActualPoint. totalLength starts at 100 and becomes the A–B distance only when GetPoint runs.
 */
using UnityEngine;
namespace Solvedor{
	public class GenericStrightFunction {
		private Vector3 pointA;
		private Vector3 pointB;
		private Vector3 lastPosition;
		private float totalLength = 100;
		private float actualLength;
		private bool endState	= false;
		private float amount;
		private float timePercentage;
		private float actualDistance;
		private float actualProportion;

		public GenericStrightFunction(){
			pointA = Vector3.zero;
			pointB = Vector3.zero;
			lastPosition = pointA;
		}
		
		public void SetInitialPoint(Vector3 initial){
			pointA = initial;
			lastPosition = pointA;
		}
		
		public void SetTarget(Vector3 target){
			// The new segment starts where the last computed position was, so a target change
			// continues smoothly from the current point.
			pointA = lastPosition;
			pointB = target;
		}
		
		public void setAB( Vector3 A, Vector3 B){
			pointA = A;
			pointB = B;
			lastPosition = pointA;
		}
		
		public bool EndState {
			get {
				return endState;
			}
		}
		
		public void Restart(){
			actualLength = 0;
			endState = false;
		}
		
		public Vector3 GetPointPorLength(float length){
			// Uses the stored totalLength as it is, without recomputing the A–B distance.
			actualProportion = length/totalLength;
			lastPosition = actualProportion*pointB + (1.0f-actualProportion)*pointA;
			
			return lastPosition;
		}
		
		
		public bool MiddleStatePassed {
			get { return (actualLength / totalLength) > 0.5f; }
		}
		
		public Vector3 GetPoint(  float length) {
			actualDistance = Vector3.Distance(pointA , pointB) ;
			// When A and B coincide, the code returns A and skips the division by zero.
			if( actualDistance == 0){
				return pointA;
			}
			totalLength = actualDistance;
			// Interpolates by the stored actualLength. For example, A at the origin, B at (10,0,0)
			// and actualLength 4 give proportion 0.4 and the point (4,0,0).
			timePercentage = actualLength /totalLength;
			lastPosition = ( timePercentage )*pointB + (1.0f -timePercentage)*pointA;
			
			return lastPosition;
		}
		
		public Vector3 GetActualPoint(){
			return GetPoint( actualLength );
		}
		
		public void UpdateUntilEnd(float time){
			if ( actualLength < totalLength){ endState = false; }
			if ( endState == false ) {
				amount = time;
				actualLength += amount;
				// The distance is clamped at the end. For example, with totalLength 10,
				// actualLength 9 and time 3, 12 clamps to 10 and endState turns true.
				if (actualLength > totalLength){ 
					actualLength = totalLength;
					endState = true;
				}
				else {
					endState = false;
				}
			}
			
			if ( actualLength < totalLength) { endState = false; }
		}

		public void Update(float time) {
			amount = time;
			actualLength += amount;
			// Loops instead of clamping: with totalLength 100, it restarts at zero once the
			// distance goes past 99.
			if (actualLength > totalLength-1.0f) { Restart(); }
		}
	}
}
