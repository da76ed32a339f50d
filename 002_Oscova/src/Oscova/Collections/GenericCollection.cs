/*
 * Wraps a List<T> as an ICollection<T> that keeps items in insertion order and allows duplicates.
 * It adds type queries over the stored items: whether an item of an exact runtime type exists,
 * every item assignable to a type, and the first such item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melrono.Bot.Oscova.Collections
{
    public class GenericCollection<T> : ICollection<T>
    {
        private readonly List<T> collection;

        public GenericCollection()
        {
            this.collection = new List<T>();
        }

        public T this[int index] => collection[index];

        public IEnumerator<T> GetEnumerator()
        {
            return this.collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            this.collection.Add(item);
        }

        public void AddRange(IEnumerable<T> itemList)
        {
            this.collection.AddRange(itemList);
        }

        public void Clear()
        {
            this.collection.Clear();
        }

        public bool Contains(T item)
        {
            return this.collection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.collection.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            // Returns false without touching the list when the item is absent. Otherwise it
            // removes only the first occurrence found by the list's default equality.
            return this.Contains(item) && this.collection.Remove(item);
        }

        public int Count => this.collection.Count;
        public bool IsReadOnly => false;

        /// <summary>
        /// Determines whether any item exists of specified type.
        /// </summary>
        /// <typeparam name="TR"></typeparam>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains<TR>() where TR : T
        {
            foreach (var item in this.collection)
            {
                // This compares runtime types exactly, so an item whose type derives from TR does
                // not count here, unlike AllOfType and OfType, which use `is`.
                if (item.GetType() == typeof(TR))
                    return true;
            }
            return false;
        }

        public List<TR> AllOfType<TR>() where TR : T
        {
            List<TR> typeList = new List<TR>();
            // Matches are copied into a new list in stored order, so changing the result does not
            // change this collection.
            foreach (var item in this.collection)
            {
                if (item is TR)
                    typeList.Add((TR)item);
            }
            return typeList;
        }

        public TR OfType<TR>() where TR : T
        {
            foreach (var item in this.collection)
            {
                if (item is TR)
                    return (TR)item;
            }
            // When no item is assignable to TR, the default value is returned, which is null for
            // reference types.
            return default(TR);
        }
    }
}
