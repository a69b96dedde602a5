/*
 * Min-priority queue stored as a binary heap in a list, where item i has children at 2i+1 and
 * 2i+2. Push appends and sifts the item up; Pop takes the root, moves the last item into its place
 * and sifts it down. The lowest priority comes out first; order among equal priorities is not
 * kept.
 */
using System.Collections.Generic;

namespace Pathfind
{
    public class PriorityQueue<T>
    {
        public struct PriorityQueueItem
        {
            public T value;

            public int priority;

            public PriorityQueueItem(T value, int priority)
            {
                this.value = value;
                this.priority = priority;
            }
        }

		private List<PriorityQueueItem> _data;

        public PriorityQueue()
        {
            _data = new List<PriorityQueueItem>();
        }

        public int Count { get { return _data.Count; } }

        public void Push(T value, int priority)
        {
			_data.Add(new PriorityQueueItem(value, priority));

            for (int i = _data.Count - 1; i > 0;)
            {
                // Example: index 5 has parent (5 - 1) / 2 = 2; index 0 ends the loop.
                int parent = (i - 1) / 2;
                int parentPriority = _data[parent].priority;

                // Equal priority stops the climb, so a new item never passes an equal one above
                // it.
                if (_data[i].priority >= parentPriority)
                {
                    break;
                }

                var temp = _data[i];
                _data[i] = _data[parent];
                _data[parent] = temp;

                i = parent;
            }
        }

        /// <summary>
        /// Requires Count above zero; the list indexer fails on an empty queue.
        /// </summary>
        public T Pop()
        {
            var root = _data[0];

            int count = _data.Count - 1;
            _data[0] = _data[count];

            _data.RemoveAt(count);

            // Count is now the last valid index; with one item it becomes -1 and the loop is
            // skipped.
            count--;

            for (int i = 0; i * 2 + 1 <= count;)
            {
                int offspring = i * 2 + 1;

                // Picks the smaller of the two children so the parent stays no larger than both.
                if (offspring + 1<= count && _data[offspring+1].priority < _data[offspring].priority)
                {
                    offspring++;
                }

                if (_data[i].priority <= _data[offspring].priority)
                {
                    break;
                }

                var currentData = _data[i];
                _data[i] = _data[offspring];
                _data[offspring] = currentData;

                i = offspring;
            }
                
            return root.value;
        }

        public void Clear()
        {
            _data.Clear();
        }
    }	
}
