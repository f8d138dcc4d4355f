using System;
using System.Collections.Generic;

namespace Multimap {
    /*
     * Multimap keys are case sensitive
     * Multimap values are case sensitive
     */
    public class Multimap<TKey, TValue> : Dictionary<TKey, HashSet<TValue>> {

        /// <summary>
        /// Keys and values compare with the default equality of their types, which is why string
        /// keys and values are case sensitive.
        /// </summary>
        public Multimap() :
            base() {

        }

        /// <summary>
        /// Adds a key and value pair to the multimap. If the key does not
        /// exist within the multimap, it adds a new key and value. If the
        /// key does exist in the multimap, it adds the value to the list
        /// of valeus in the data structure. If the value already exists in
        /// the data structure, it does not get added as a duplicate.
        /// </summary>
        /// <param name="key">The key of the data structure implemented by a dictionary</param>
        /// <param name="value">The value of the data structure implemented by a hashset within the dictionary</param>
        public void Add(TKey key, TValue value) {
            //See if the thing we are adding already exists
            HashSet<TValue> valueSet = null;
            //Check and create a hashset if it doesn't exist
            // The hashset Add() will take care of duplicate cases
            if(!TryGetValue(key, out valueSet)) {
                // A new set is created only for a key not yet present, so every stored key gets
                // its own set rather than a shared one.
                valueSet = new HashSet<TValue>();
                //No need to check if the hashset exists, only are of the above in this if statement will run
                base.Add(key, valueSet);
            }
            //Whether we are adding a new set, or adding to an existing
            //set, we are adding that one thing to the set
            valueSet.Add(value);
        }
        /// <summary>
        /// Determines if the multimap contains the key and value specified.
        /// </summary>
        /// <param name="key">The key to find in the multimap.</param>
        /// <param name="value">The value to find in the multimap.</param>
        /// <returns>Returns true if both the key and the value specified are found in
        /// the multimap; otherwise, it returns false.</returns>
        public bool ContainsValue(TKey key, TValue value) {
            // Stays false when the key is absent, so no separate key check is needed.
            bool result = false;
            // Filled by TryGetValue only when the key exists.
            HashSet<TValue> valueSet = null;
            // Check if the the multimap contains the key before attempting
            // to retrieve the HashSet from the value portion of the multimap
            if(TryGetValue(key, out valueSet)) {
                // Contains is only reached for a key that exists, so a missing key and a missing
                // value both give false.
                result = valueSet.Contains(value);
            }
            // The result depends on both the key and the value being present.
            return result;
        }
        /// <summary>
        /// This method is used to remove a value from within the multimap. If there are no
        /// values left after the specified value is removed, then the entire multimap key
        /// will be removed. If the value being removed is the only value in the multimap. This
        /// method is an overload that is intended to work the exact same as the Dictionary parent
        /// class.
        /// </summary>
        /// <param name="key">The key to remove from the multimap data structure.</param>
        /// <param name="value">The value to remove from the multimap data structure.</param>
        public void Remove(TKey key, TValue value) {
            // Filled by TryGetValue only when the key exists.
            HashSet<TValue> valueSet = null;
            //Walk through to see if the key exists. If it does not exist, we don't
            //have any work to do as the thing you want to remove doesn't exist.
            if(TryGetValue(key, out valueSet)) {
                // HashSet.Remove returns false when the value is absent, so removing a value the
                // key never held is a no-op, but the emptiness check below still runs.
                valueSet.Remove(value);
                //The value being set no longer contains anything, also 
                //ensure you remove the key so that the key is gone.
                if(valueSet.Count <= 0) {
                    // Dropping the key keeps the rule that every key present holds at least one
                    // value, so ContainsKey and Count reflect only non-empty keys.
                    base.Remove(key);
                }
            }
        }
        /// <summary>
        /// This method merges the contents of another instance of Multimap with the content
        /// of the current instance of Multimap. All values within the other instance are added
        /// to the current instance. If the value already exists in the instance we are trying to
        /// merge, the value won't be duplicated.
        /// </summary>
        /// <param name="toMergeWith">The other instance of Multimap whos values are need to merge
        /// into the current instance of Multimap</param>
        public void Merge(Multimap<TKey, TValue> toMergeWith) {
            //Check if the object is null
            if(toMergeWith != null) {
                //Enumerate through the key and value HashSet pairs
                foreach(KeyValuePair<TKey, HashSet<TValue>> keyValuePair
                        in toMergeWith) {
                    //Enumerate through the values of this multimap
                    foreach(TValue value in keyValuePair.Value) {
                        //Calls the add method to prevent duplicate entries
                        Add(keyValuePair.Key, value);
                    }
                }
            }
        }
        /// <summary>
        /// This method returns a set of values found at the specified key. Or null
        /// depending on the returnEmptySet.
        /// </summary>
        /// <param name="key">The key who's values are to be returned from MultiMap.</param>
        /// <param name="returnEmptySet">Set to true if an empty set should be returned
        /// if the key isn't found, or false if null should be returned if the key isn't found</param>
        /// <returns>A Hashset of values that are found at the key location.</returns>
        public HashSet<TValue> GetValues(TKey key, bool returnEmptySet) {
            // When the key is missing, TryGetValue leaves this null, which is what the caller gets
            // if returnEmptySet is false.
            HashSet<TValue> result = null;
            //Walk the keys and see if the thing we are looking for is there
            //or not m if it is, we are fine. Otherwise, we can use
            //the loaded with values hashset or a non loaded hashset
            if(!TryGetValue(key, out result) && returnEmptySet) {
                // This set is not stored in the multimap, so adding to it changes nothing; only a
                // set returned for an existing key is live and shared.
                result = new HashSet<TValue>();
            }
            // For an existing key this is the stored set itself, not a copy.
            return result;
        }
        /// <summary>
        /// This method returns a set of values found at the speciifed key, or null.
        /// </summary>
        /// <param name="key">The key to the Multimap who's values are being returned.</param>
        /// <returns>A Hashset of values found at the key location.</returns>
        public HashSet<TValue> GetValues(TKey key) {
            // Same as asking for null on a missing key, so callers must check the result before
            // using it.
            return GetValues(key, false);
        }
        /// <summary>
        /// This method converts the values within the multimap into a string
        /// representation - It formats this string for a specific output and
        /// with specific key value pairings.
        /// </summary>
        /// <returns>A string representation of the multimap.</returns>
        public override string ToString() {
            // For string keys and int values the header reads Multimap<String, Int32>, taken from
            // the runtime type names.
            String result = "Multimap<" + typeof(TKey).Name + ", "
                + typeof(TValue).Name + ">\n{\n";
            //Enumerate through the key and value hashset pairs
            foreach(KeyValuePair<TKey, HashSet<TValue>> keyValuePair 
                    in this) {
                //Enumerate through the values of the hashset in the value
                //key value pair
                foreach(TValue value in keyValuePair.Value) {
                    // A key with three values prints three lines, one per value; a null value
                    // would throw here because ToString is called on it.
                    result += " '" + keyValuePair.Key.ToString()
                        + "' => '" + value.ToString() + "'\n";
                }
            }
            // An empty multimap still yields the header, an opening brace and a closing brace,
            // with no entries between.
            return result + "}\n";
        }
    }
}
