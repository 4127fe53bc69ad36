/*
 * Event data holding two references of a class type, an old and a new first element, both fixed by
 * the constructor and read through get-only properties; either may be null, since nothing here
 * checks.
 */
using System;

namespace Com.Utils.Timer
{
    public sealed class KeyedPriorityQueueHeadChangedEventArgs<T> : EventArgs where T : class
    {
        private T newFirstElement;
        private T oldFirstElement;

        public KeyedPriorityQueueHeadChangedEventArgs(T oldFirstElement, T newFirstElement)
        {
            this.oldFirstElement = oldFirstElement;
            this.newFirstElement = newFirstElement;
        }

        public T NewFirstElement
        {
            get
            {
                return this.newFirstElement;
            }
        }

        public T OldFirstElement
        {
            get
            {
                return this.oldFirstElement;
            }
        }
    }
}
