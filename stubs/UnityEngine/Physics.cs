// Stand-in for the Unity engine: Rigidbody (kinematic motion only, no collision detection), colliders,
// Collision, ForceMode, RigidbodyConstraints, LayerMask. Contacts are delivered by the host through SendMessage.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		const float MaxAngularVelocity = 7f; // Unity's default, rad/s

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		/// <summary>
		/// Moves the transform at once, whereas Unity applies MovePosition during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Vector3 t = transform.rotation * torque;
			// Mass and inertia are ignored, so Force acts like Acceleration and Impulse like
			// VelocityChange, unlike Unity.
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) t = t * Time.fixedDeltaTime;
			angularVelocity = Vector3.ClampMagnitude(angularVelocity + t, MaxAngularVelocity);
		}

		// One fixed step: move by velocity, turn by angularVelocity (world axes), frozen axes held still.
		internal void Step(float dt)
		{
			// No gravity or drag is applied, unlike Unity's defaults, so velocities stay as set.
			if (isKinematic) return;
			velocity = Free(velocity, RigidbodyConstraints.FreezePositionX);
			angularVelocity = Free(angularVelocity, RigidbodyConstraints.FreezeRotationX);
			transform.position = transform.position + velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
		}

		Vector3 Free(Vector3 v, RigidbodyConstraints xFlag)
		{
			int x = (int)xFlag;
			return new Vector3(((int)constraints & x) != 0 ? 0f : v.x, ((int)constraints & (x << 1)) != 0 ? 0f : v.y, ((int)constraints & (x << 2)) != 0 ? 0f : v.z);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Collision
	{
		public Collision(GameObject other, Vector3 relativeVelocity = default(Vector3))
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
		public Vector3 relativeVelocity { get; }
	}

	public struct LayerMask
	{
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}
}
