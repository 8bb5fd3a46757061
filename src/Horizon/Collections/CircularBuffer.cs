/*
 * Fixed-size ring that keeps the latest pushed objects: _tail is the next write slot, _head is the
 * oldest item, and _head == _tail means empty, while ToArray and the enumerator both read from
 * _head to _tail, oldest first.
 */
using System.Collections;

namespace Horizon.Collections
{
    public class CircularBuffer : IEnumerable
    {
        private object[] _buffer;
        private int _head;
        private int _tail;

        public CircularBuffer(int size)
        {
            _buffer = new object[size];
        }

        public void Clear()
        {
            _head = _tail = 0;
        }

        public int Count
        {
            get
            {
                return (_tail + _buffer.Length - _head)%_buffer.Length;
            }
        }

        public object[] ToArray()
        {
            object[] ret = new object[Count];
            for (int i = 0; i < ret.Length; i++)
            {
                int index = (_head + i)%_buffer.Length;
                ret[i] = _buffer[index];
            }
            return ret;
        }

        public void Push(object obj)
        {
            _buffer[_tail] = obj;
            _tail = (_tail + 1)%_buffer.Length;
            // When the write catches up with _head, the oldest item is dropped, so a buffer of
            // size 4 holds at most 3 items: the fourth push sets _tail to 0, moves _head to 1, and
            // Count is (0+4-1)%4 = 3.
            if (_tail == _head)
            {
                _head = (_head + 1)%_buffer.Length;
            }
        }

        public IEnumerator GetEnumerator()
        {
            int i = _head;
            while (i != _tail)
            {
                yield return _buffer[i];
                i = (i + 1)%_buffer.Length;
            }
        }
    }
}
