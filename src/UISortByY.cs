/*
 * Each frame, reorders the listed transforms so that those lower on screen come later among their
 * siblings and draw on top in the UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISortByY : MonoBehaviour
{
   public List<Transform> sortedElements;

   class SortComparer : IComparer<Transform>
   {
      public int Compare(Transform t1, Transform t2)
      {
          // Sorts by descending y, so higher elements come first. E.g. y values 5, 2, 8 sort to 8,
          // 5, 2, and the element at y=2 gets the last index.
          if (t1.position.y < t2.position.y) return 1;
          if (t1.position.y > t2.position.y) return -1;
          return 0;
      }
   }

   SortComparer comparer = new SortComparer();

   public void Update()
   {
      if (sortedElements == null)
         return;

      sortedElements.Sort(comparer);

      for (int i = 0; i < sortedElements.Count; i++)
      {
         // Only moves an element whose index differs, avoiding needless hierarchy changes.
         if (sortedElements[i].GetSiblingIndex() != i)
            sortedElements[i].SetSiblingIndex(i);
      }
   }
}
