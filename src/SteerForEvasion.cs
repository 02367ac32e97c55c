/*
 * Computes a force that steers the vehicle away from where the menace is predicted to be. It looks
 * ahead by PredictionTime or by the time the menace needs to cover the current distance, whichever
 * is smaller.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // variable assigned but not used.
using UnityEngine;
using C5;

public class SteerForEvasion : Steering {

		[SerializeField]
		private Vehicle _menace;

		[SerializeField]
		private float _predictionTime;


		/// <summary>
		/// Creates in advance the vector that must be applied to the vehicle pursuer,
		/// so that it can intercept the pursued.
		/// </summary>
		/// <value>The prediction time.</value>
		public float PredictionTime {
				get {
						return _predictionTime;
				}
				set {
						_predictionTime = value;
				}
		}


		public Vehicle Menace {
				get {
						return _menace;
				}
				set {
						_menace = value;
				}
		}


		protected override Vector3 CalculateForce ()
		{
				// Menace must be assigned before this runs.
				var toMenace = _menace.Position - Vehicle.Position;
				var distanceToMenace = toMenace.magnitude;

				// With distance 20 and speed 5 this gives 4 seconds, which is capped to
				// PredictionTime if that is smaller. A stopped menace at a nonzero distance gives
				// infinity, and the cap replaces it.
				var predictionTimeProportionalToDistance = distanceToMenace / _menace.Speed;
				var actualPredictionTime = (predictionTimeProportionalToDistance > _predictionTime) ? _predictionTime : predictionTimeProportionalToDistance;
		
				var futureMenacePosition = _menace.PredictFuturePosition (actualPredictionTime);
				// This points from the predicted menace position to this vehicle, away from it.
				// Subtracting the current velocity turns that desired velocity into a steering
				// correction.
				var vectorToFuturePosition = Vehicle.Position - futureMenacePosition;

				return vectorToFuturePosition - Vehicle.Velocity;
		}
	
}
