/*
 * Queue built on List<T>: Enqueue appends at the end and Peek and Dequeue read index 0, so the
 * list runs oldest first.
 */
using System.Collections;
using System.Collections.Generic;

namespace Horizon.Collections {
    public class Queue<T> : List<T> {
        public Queue() : base() {
        }

        public Queue(int capacity) : base(capacity) {
        }

        public void Enqueue(T obj) {
            this.Add(obj);
        }

        public T Peek() {
            return this[0];
        }

        public T Dequeue() {
            T obj = this[0];
            // Removing index 0 shifts every remaining element down, and on an empty queue the List
            // indexer throws ArgumentOutOfRangeException.
            this.RemoveAt(0);
            return obj;
        }
    }
}
