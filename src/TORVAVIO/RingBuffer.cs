using System;

namespace TORVAVIO
{
    /// <summary>
    /// Ring buffer that can be accessed like a queue, or accessed sequentially
    /// </summary>
    public class RingBuffer<T_Content>
    {
        /// <summary>
        /// Capacity must be positive; the modulo in index wrapping divides by it.
        /// </summary>
        private readonly int _capacity;
        private int _size;
        private int _iFirst;
        private int _iLast;
        private T_Content[] _content;

        public int Size => _size;
        public int Capacity => _capacity;

        public T_Content Last => _content[_iLast];

        public T_Content First => _content[_iFirst];

        public bool IsEmpty => _size <= 0;

        public RingBuffer(int capacity)
        {
            _capacity = capacity;
            _size = 0;
            _iFirst = 0;
            // -1 so the first Push advances _iLast to slot 0, the same slot as _iFirst.
            _iLast = -1;
            _content = new T_Content[_capacity];
        }

        /// <summary>
        /// Creates a ring buffer with a starting content array. If the explicit capacity is less than
        /// the starting content length, the capacity takes precedence over the starting content array.
        /// </summary>
        public RingBuffer(T_Content[] startContent, int capacity)
        {
            _capacity = capacity;
            // Size starts at 0 even when start content is given, so those items are not readable
            // as pushed entries.
            _size = 0;
            _iFirst = 0;
            _iLast = -1;
            // Smaller start content is copied into a capacity-sized array; otherwise the caller's
            // array is used directly and stays shared.
            if (startContent.Length < capacity)
            {
                T_Content[] newContent = new T_Content[capacity];
                for (int i = 0; i < startContent.Length; i++)
                {
                    newContent[i] = startContent[i];
                }

                _content = newContent;
            }
            else
            {
                _content = startContent;
            }
        }

        /// <summary>
        /// Clears the ring buffer and resets it to size 0.
        /// </summary>
        public void Clear()
        {
            _size = 0;
            _iFirst = 0;
            _iLast = -1;
            Array.Clear(_content, 0, _content.Length);
        }

        /// <summary>
        /// Adds an item to the ring buffer.
        /// </summary>
        public void Push(T_Content item)
        {
            // When full, the oldest item is dropped by advancing _iFirst before _iLast overwrites
            // its slot.
            if (_size == _capacity)
            {
                NextDataIndex(ref _iFirst);
            }
            else
            {
                _size++;
            }

            NextDataIndex(ref _iLast);
            _content[_iLast] = item;
        }

        /// <summary>
        /// Removes the element in the front of the buffer (oldest element), and returns it.
        /// </summary>
        public T_Content Pop()
        {
            // No empty check: on an empty buffer this returns a stale or default slot and drives
            // _size negative.
            T_Content result = _content[_iFirst];
            _size--;
            NextDataIndex(ref _iFirst);
            return result;
        }

        /// <summary>
        /// Removes the element at the end of the buffer (newest element), and returns it.
        /// </summary>
        public T_Content PopFront()
        {
            T_Content result = _content[_iLast];
            _size--;
            PreviousDataIndex(ref _iLast);
            return result;
        }

        /// <summary>
        /// virtualIndex 0 is the oldest item; with capacity 4 and _iFirst 3, index 2 reads slot 1.
        /// Indices are not checked against Size.
        /// </summary>
        public T_Content this[int virtualIndex]
        {
            get
            {
                int index = (_iFirst + virtualIndex) % _capacity;
                return _content[index];
            }
        }

        private void NextDataIndex(ref int dataIndex)
        {
            dataIndex = dataIndex + 1;
            dataIndex = dataIndex % _capacity;
        }

        private void PreviousDataIndex(ref int dataIndex)
        {
            dataIndex = dataIndex - 1;
            if (dataIndex < 0)
            {
                dataIndex = _capacity - 1;
            }
        }
    }
}
