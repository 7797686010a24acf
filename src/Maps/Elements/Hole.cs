using UnityEngine;
using System.Collections.Generic;
using Common.Utils;
using Cars;

namespace Maps.Elements
{
	/// <summary>
	/// Pulls every car with a body that enters its trigger toward the hole's centre, every physics
	/// step until that body is destroyed.
	/// </summary>
	public class Hole : MonoBehaviour
	{
		private	List<Rigidbody>	fallingCarsBodies = new List<Rigidbody>();

		private void FixedUpdate ()
		{
			fallingCarsBodies.RemoveAll(body => body == null);
			if (fallingCarsBodies.Count > 0)
			{
				foreach (Rigidbody body in fallingCarsBodies)
				{
					Vector3		force = transform.position - body.transform.position;

					// Force grows with distance, so a car 2 units away is pushed with 400.
					body.AddForce(force * 200.0f);
				}
			}
		}

		private void OnTriggerEnter (Collider collider)
		{
			Car		car = collider.GetComponentInParent<Car>();

			if (car != null)
			{
				car.EnteredHole();
				if (car.body != null && !fallingCarsBodies.Contains(car.body))
					fallingCarsBodies.Add(car.body);
			}
		}
	}
}
