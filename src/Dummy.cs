/*
 * Returns the first Dummy under root, root included, whose ID equals the given one, or null if
 * none matches; the pooled list is released before returning.
 */
using TORVAVIO;
using SimpleTween.Private;
using UnityEngine;

public class Dummy : MonoBehaviour {
	public DummyID	ID;

	public static Dummy FindInChildren(Transform root, DummyID id) {
		Dummy result = null;
		var dummies = ListPool<Dummy>.Use();
		root.GetComponentsInChildren<Dummy>(dummies);
		
		foreach(var dummy in dummies) {
			if (dummy.ID == id) {
				result = dummy;
				break;
			}
		}

		ListPool.Dispose(dummies);
		return result;
	}
}
