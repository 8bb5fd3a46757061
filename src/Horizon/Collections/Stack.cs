/*
 * Stack built on List<T> whose top is the last element, so Push, Peek and Pop all work at index
 * Count - 1.
 */
using System.Collections;
using System.Collections.Generic;

namespace Horizon.Collections {
    public class Stack<T> : List<T> {
        public Stack() : base() {
        }

        public void Push(T obj) {
            this.Add(obj);
        }

        public T Peek() {
            return this[this.Count - 1];
        }

        public T Pop() {
            // On an empty stack Count - 1 is -1, and the List indexer throws
            // ArgumentOutOfRangeException.
            T obj = this[this.Count - 1];
            this.RemoveAt(this.Count - 1);
            return obj;
        }
    }
}
