/*
 * Two ICacheManager implementations that hand out integer keys for stored objects and give the
 * objects back by key. CacheManager keeps a forward and a reverse dictionary under one lock, so a
 * value keeps the same key while it stays stored. CacheManagerEx keeps a single dictionary with no
 * lock and gives every new Add a new key. Both seed the empty string and "Star" first, so on a
 * fresh instance these hold keys 1 and 2, and Add returns 0 for null without storing anything.
 */
using System.Collections.Generic;
using Melrono.Bot.Siml.Interfaces;

namespace Melrono.Bot.Siml.Helper
{
    public sealed class CacheManager : ICacheManager
    {
        /// <summary>
        /// Forward map from key to value; its object is also the lock for every operation on both
        /// maps.
        /// </summary>
        private readonly Dictionary<int, object> _mIntToObjectMap = new Dictionary<int, object>();
        /// <summary>
        /// Reverse map kept in step with _mIntToObjectMap, which lets Add find an existing key from
        /// the value's own equality.
        /// </summary>
        private readonly Dictionary<object, int> _mObjectToIntMap = new Dictionary<object, int>();
        /// <summary>
        /// Last key issued; keys start at 1 and 0 is left for null.
        /// </summary>
        private int _mIndex;

        public CacheManager()
        {
            Add(string.Empty);
            Add("Star");
        }

        public int Add(object value)
        {
            if (value == null) 
                return 0;
            
            lock (_mIntToObjectMap)
            {
                // A value already present returns its old key, so Add("x") twice gives the same
                // number both times.
                if (_mObjectToIntMap.TryGetValue(value, out var result))
                    return result;

                // Pre-increment, so after the two seeded entries the first new value gets 3.
                result = ++_mIndex;
                _mIntToObjectMap[result] = value;
                _mObjectToIntMap[value] = result;
                return result;
            }
        }

        public void Clear()
        {
            // Clear also removes the two seeded strings and keeps _mIndex, so the next Add
            // continues the numbering instead of restarting at 1.
            lock (_mIntToObjectMap)
            {
                _mIntToObjectMap.Clear();
                _mObjectToIntMap.Clear();
            }
        }

        public T GetValue<T>(int key)
        {
            lock (_mIntToObjectMap)
            {
                // The cast throws if the stored object is not a T; an unknown key gives default(T)
                // instead.
                if (_mIntToObjectMap.TryGetValue(key, out var obj)) return (T)obj;
            }
            return default(T);
        }

        public bool Remove(int key)
        {
            lock (_mIntToObjectMap)
            {
                if (!_mIntToObjectMap.TryGetValue(key, out var obj)) return false;
                // The reverse entry is removed first, and the forward entry is removed only if
                // that succeeds.
                return _mObjectToIntMap.Remove(obj) ? _mIntToObjectMap.Remove(key) : false;
            }
        }

        public bool IsEmpty => _mIntToObjectMap.Count == 0;

        public int Size => _mIntToObjectMap.Count;
    }

    /// <summary>
    /// Only the two seeded strings are deduplicated here, so adding "x" twice stores it twice under
    /// two keys.
    /// </summary>
    public class CacheManagerEx : ICacheManager
    {
        private int _mIndex;
        private readonly Dictionary<int, object> _mInner = new Dictionary<int, object>();
        private readonly int _mEmptyIndex;
        private readonly int _mStarIndex;
        
        public CacheManagerEx()
        {
            _mInner.Add(1, string.Empty);
            _mEmptyIndex = 1;
            _mInner.Add(2, "Star");
            _mStarIndex = 2;
            _mIndex = 2;
        }

        public int Add(object value)
        {
            if (value == null) return 0;
            switch (value)
            {
                case string stringValue:
                {
                    // The empty string and "Star" return their fixed keys 1 and 2 without adding a
                    // new entry.
                    if (stringValue == string.Empty)
                        return _mEmptyIndex;
                    if (stringValue == "Star")
                        return _mStarIndex;
                    break;
                }
            }
            // Keys continue from 2, so the first other value gets 3.
            _mIndex++;
            _mInner.Add(_mIndex, value);
            return _mIndex;
        }

        public bool Remove(int key)
        {
            // Removing key 1 or 2 drops a seeded string, and GetValue then returns default until
            // Clear restores it.
            return _mInner.Remove(key);
        }

        public T GetValue<T>(int key)
        {
            if (_mInner.TryGetValue(key, out var obj)) return (T) obj;
            return default(T);
        }

        public void Clear()
        {
            // Clear puts back only the two seeded entries and keeps _mIndex, so later keys do not
            // reuse any key issued before.
            _mInner.Clear();
            _mInner.Add(_mEmptyIndex, string.Empty);
            _mInner.Add(_mStarIndex, "Star");
        }

        public bool IsEmpty => Size == 0;

        public int Size => _mInner.Count;
    }
}
