// Engine stand-in (stubs/UnityEngine): the transform hierarchy, local and world poses through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// A rotated parent with non-uniform scale gives a different lossyScale in this stub than in
	/// Unity. Here lossyScale multiplies scales axis by axis up the parent chain and ignores
	/// rotation, while Unity's lossyScale takes that rotation into account.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform value, bool worldPositionStays = true) {
			if (value == this)
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (!gameObject.pending)
				EngineLoop.Refresh(gameObject);
		}

		internal void Attach(Transform value) {
			parentTransform = value;
			value.children.Add(this);
		}

		static float Divide(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 local = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			Vector3 unscaled = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(Divide(unscaled.x, localScale.x), Divide(unscaled.y, localScale.y), Divide(unscaled.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
			Quaternion turn = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotation = localRotation * turn;
			else
				rotation = turn * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) {
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
			Quaternion turn = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? TransformDirection(axis) : axis);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void LookAt(Transform target) {
			LookAt(target.position, Vector3.up);
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			return FindPath(name, false);
		}

		public Transform FindChild(string name) {
			return FindPath(name, false);
		}

		// A path of child names separated by '/', starting at a child (or, with fromSelf, at this transform's own name).
		internal Transform FindPath(string path, bool fromSelf) {
			string[] names = path.Split('/');
			Transform current = this;
			int first = 0;
			if (fromSelf) {
				if (names[0] != name)
					return null;
				first = 1;
			}
			for (int i = first; i < names.Length && current != null; i++)
				current = current.children.Find(c => !c.destroyed && c.name == names[i]);
			return current;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}
