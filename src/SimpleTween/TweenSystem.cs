/*
 * Runs simple timed interpolations of position, scale and UI color on game objects. Each tween is
 * stored in three parallel lists (tween, elapsed time, tag) that AddTween and RemoveTween always
 * change together. Update first adds dt to every elapsed time, then applies each tween and removes
 * those that are complete or whose target is gone. Tween is a struct, so any change to a stored
 * tween has to be written back into the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleTween
{
	public class TweenSystem
	{
		List<Tween>		_tweens = new List<Tween>();
		List<float>		_tweenTimes = new List<float>();
		List<int>		_tweenTags = new List<int>();

		/// <summary>
		/// Only the first tween matching both target and type is killed.
		/// </summary>
		public void Kill(GameObject instance, Tween.TypeID typeID)
		{
			for (int i=0; i<_tweens.Count; ++i)
			{
				if (_tweens[i].target == instance)
				{
					if (_tweens[i].typeID.Equals(typeID))
					{
						var tween = _tweens[i];
						// Kill nulls the target on a copy; writing it back makes the next Update
						// remove the tween without applying it.
						tween.Kill();
						_tweens[i] = tween;
						break;
					}
				}
			}
		}

		public void Position(GameObject instance, Vector3 endPosition, float duration, int tag = 0)
		{
			AddTween(new Tween() 
			{
				typeID = Tween.TypeID.Position, 
				target = instance, 
				targetTransform = instance.transform, 
				positionStart = instance.transform.position, 
				positionEnd = endPosition, 
				duration = duration, 
			}, tag);
		}

		public void Scale(GameObject instance, Vector3 endScale, float duration, int tag = 0)
		{
			AddTween(new Tween() 
			{
				typeID = Tween.TypeID.Scale, 
				target = instance, 
				targetTransform = instance.transform, 
				scaleStart = instance.transform.localScale, 
				scaleEnd = endScale, 
				duration = duration, 
			}, tag);
		}

		public void Scale(GameObject instance, float endScale, float duration, int tag = 0)
		{
			// Uniform scale: 2 becomes (2, 2, 2).
			Scale(instance, endScale*Vector3.one, duration, tag);
		}

		public void UIColor(GameObject instance, Color endColor, float duration, int tag = 0)
		{
			// The start color comes from the first Graphic found; with none found, no tween is
			// added.
			var imageComponent = instance.GetComponentInChildren<Graphic>();
			if (imageComponent != null)
			{
				AddTween(new Tween() 
				{
					typeID = Tween.TypeID.UIColor, 
					target = instance, 
					targetTransform = instance.transform, 
					colorStart = imageComponent.color, 
					colorEnd = endColor, 
					duration = duration, 
				}, tag);
			}
		}

		void AddTween(Tween tween, int tag)
		{
			// For color tweens this rents the Graphic list that RemoveTween later returns through
			// Cleanup.
			tween.Prepare();
			_tweens.Add(tween);
			_tweenTimes.Add(0.0f);
			_tweenTags.Add(tag);
		}

		public void Update(float dt)
		{
			for (int i=0; i<_tweens.Count; ++i)
			{
				_tweenTimes[i] += dt;
			}

			// Walking backward lets RemoveAt run without skipping the next tween.
			for (int i=_tweens.Count-1; i>=0; --i)
			{
				// Unity's == also treats a destroyed GameObject as null, so tweens on destroyed
				// objects are dropped here.
				if (_tweens[i].target == null)
				{
					RemoveTween(i);
					continue;
				}

				if (_tweens[i].Apply(_tweenTimes[i]))
				{
					RemoveTween(i);
				}
			}
		}

		/// <summary>
		/// Tags are only removed with their tween, so a tag is active until its last tween
		/// completes or is removed.
		/// </summary>
		public bool IsTagActive(int tag)
		{
			foreach (var t in _tweenTags)
			{
				if (t == tag)
				{
					return true;
				}
			}

			return false;
		}

		void RemoveTween(int index)
		{
			_tweens[index].Cleanup();
			_tweens.RemoveAt(index);
			_tweenTimes.RemoveAt(index);
			_tweenTags.RemoveAt(index);
		}
	}

	public struct Tween
	{
		public enum TypeID
		{
			Position,
			Scale,
			UIColor,
		}

		public TypeID	typeID;
		public GameObject target;
		public Transform targetTransform;
		public List<Graphic> targetGraphics;
		public Vector3 positionStart;
		public Vector3 positionEnd;
		public Vector3 scaleStart;
		public Vector3 scaleEnd;
		public Color colorStart;
		public Color colorEnd;
		public float duration;

		public void Kill()
		{
			target = null;
		}

		public bool Apply(float time)
		{
			// Example: duration 2 at time 0.5 gives k = 0.25; at time 2.3 k is clamped to 1 and
			// the tween reports complete, so the end value is always applied on the last frame.
			bool isComplete = time >= duration;
			float k = (time / duration);
			k = Mathf.Min(k, 1.0f);

			switch (typeID)
			{
				case TypeID.Position: Apply_Position(k); break;
				case TypeID.Scale: Apply_Scale(k); break;
				case TypeID.UIColor: Apply_UIColor(k); break;
			}

			return isComplete;
		}

		public void Prepare()
		{
			if (typeID == TypeID.UIColor)
			{
				targetGraphics = Private.ListPool<Graphic>.Use();
				// Includes inactive children, so all Graphics under the target change color, not
				// only the one the start color came from.
				target.GetComponentsInChildren<Graphic>(true, targetGraphics);
			}
		}

		public void Cleanup()
		{
			if (typeID == TypeID.UIColor)
			{
				Private.ListPool.Dispose(targetGraphics);
			}
		}

		private void Apply_Position(float k)
		{
			var newPos = Vector3.Lerp(positionStart, positionEnd, k);
			targetTransform.position = newPos;
		}

		private void Apply_Scale(float k)
		{
			var newScale = Vector3.Lerp(scaleStart, scaleEnd, k);
			targetTransform.localScale = newScale;
		}

		private void Apply_UIColor(float k)
		{
			var newColor = Color.Lerp(colorStart, colorEnd, k);
			foreach (var g in targetGraphics)
			{
				g.color = newColor;
			}
		}
	}
}
