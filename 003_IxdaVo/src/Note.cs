using System;
using System.Collections.Generic;
using System.Linq;

namespace IxdaVo
{

    /// <summary>
    /// a note (that's actually a tuple) has a type, name, and multiple values per name, where
    /// each value can be a string or a note.
    /// 
    /// as representation as a URL allows four standard primitive types and escaping using '*'.
    /// </summary>
    public class Note
    {
        /// <summary>
        /// Stored values are only strings or notes; getValueType reports NOTE for anything that is
        /// not a string.
        /// </summary>
        public enum ValueType { NOTE=0, STRING=1 };

        // the data
        private Dictionary<string, List<object>> mMap;
        /// <summary>
        /// Empty string means "no type"; hasType only checks the length, so a null type passed to
        /// the constructor or setType makes hasType throw.
        /// </summary>
        private string mType;

        // note can be recursive so it's hard to pass by value.
        // therefore, we need a way to make a note immutable so that it can be passed by reference.
        // once a note is immutable, it can never be made mutable again (that'd be pointless.)
        private bool mIsImmutable;

        // construction

        /// <summary>
        /// creates a note with an empty type
        /// </summary>
        public Note()
        {
            mMap = new Dictionary<string, List<object>>();
            mType = "";
        }

        /// <summary>
        /// creates a note with the given typeName.
        /// </summary>
        public Note(string typeName)
        {
            mMap = new Dictionary<string, List<object>>();
            mType = typeName;
        }

        /// <summary>
        /// returns true if the note has no names.
        /// </summary>
        public bool isEmpty()
        {
            if (mMap.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// gets the number of different names in this note.
        /// </summary>
        public int getNumNames()
        {
            return mMap.Count;
        }

        /// <summary>
        /// gets the number of different values in this note for the given name
        /// </summary>
        public int getNumValues(string name)
        {
            List<object> value;
            if (mMap.TryGetValue(name, out value))
            {
                return value.Count;
            }
            return 0;
        }

        /// <summary>
        /// gets an unordered enumeration of the names in this note.
        /// removal operations performed outside this function will invalidate the iterator
        /// </summary>
        public IEnumerable<string> getNames()
        {
            // This is the live key collection, not a snapshot; removing a name while enumerating
            // throws.
            return mMap.Keys;
        }

        /// <summary>
        /// gets an enumeration of the names in this note, sorted alphabetically.
        /// </summary>
        public IEnumerable<string> getNamesAlphabetically()
        {
            return from key in mMap.Keys
                   orderby key
                   select key;
        }

        /// <summary>
        /// finds out if the note contains anything under the name 'name', of type 'value'
        /// </summary>
        public bool contains(string name, Note value) { return containsObject(name, value); }
        public bool contains(string name, string value) { return containsObject(name, value); }

        /// <summary>
        /// Matches only if the stored text is exactly what int.ToString produces now; hex text such
        /// as "0x10" never matches 16.
        /// </summary>
        public bool contains(string name, int value) { return containsObject(name, value.ToString()); }
        public bool contains(string name, bool value) { return containsObject(name, boolToString(value)); }
        public bool contains(string name, decimal value) { return containsObject(name, value.ToString()); }
        public bool contains(string name, double value) { return containsObject(name, value.ToString()); }
        /// <summary>
        /// DateTime.ToString depends on the current culture, so a value added under one culture may
        /// not match when tested under another.
        /// </summary>
        public bool contains(string name, DateTime value) { return containsObject(name, value.ToString()); }

        /// <summary>
        /// Only strings and notes are ever stored, so typed overloads convert their value to the
        /// same string form that add() stores before matching.
        /// </summary>
        private bool containsObject(string name, object value)
        {
            if (!(value is Note) && !(value is string))
            {
                throw new NoteException("value must be Note or String");
            }

            List<object> values;
            if (!mMap.TryGetValue(name, out values))
            {
                return false;
            }
            // List.Contains uses Equals, so a note argument matches by content through
            // Note.Equals, not by reference.
            return values.Contains(value);
        }

        /// <summary>
        /// sets this note's type
        /// </summary>
        public void setType(string typeName)
        {
            throwIfImmutable();

            // set type
            mType = typeName;
        }

        /// <summary>
        /// resursively makes this note immutable.
        /// </summary>
        public void makeImmutable()
        {
            // Returning early on an already frozen note stops the recursion from walking shared
            // subtrees twice.
            if (mIsImmutable)
            {
                return;
            }
            // The flag is set before descending, so a child note that refers back to this note
            // stops at the early return instead of looping.
            mIsImmutable = true;

            foreach (string name in getNames())
            {
                int numValues = getNumValues(name);
                for (int i = 0; i < numValues; i++)
                {
                    ValueType vtype = getValueType(name, i);
                    if (vtype == ValueType.NOTE)
                    {
                        // Child notes are frozen in place, so any other holder of the same child
                        // object also loses write access.
                        getNote(name, i).makeImmutable();
                    }
                }
            }
        }

        /// <summary>
        /// returns true is the note is immutable.
        /// </summary>
        public bool isImmutable()
        {
            return mIsImmutable;
        }

        /// <summary>
        /// gets this note's type
        /// </summary>
        public string getType()
        {
            return mType;
        }

        /// <summary>
        /// returns true if the note has a type.
        /// </summary>
        /// <returns></returns>
        public bool hasType()
        {
            // An empty type and no type are the same thing here.
            return mType.Length > 0;
        }

        /// <summary>
        /// Note.Equals(object)
        /// two notes are equal when they have the same type, names, and values.
        /// names with different orders are still equals.
        /// this recursively tests the values of all the notes.
        /// </summary>
        public override bool Equals(object other)
        {
            // same object is definitely the same value
            if (other == this) { return true; }

            // wrong type?
            if ((other is Note) == false) { return false; }
            Note onote = (Note)other;

            // type test
            if (getType() != onote.getType())
            {
                return false;
            }

            // get the sorted name lists
            var mykeys = from key in mMap.Keys
                         orderby key
                         select key;
            // Sorting both key sets makes the comparison independent of dictionary order, e.g.
            // {b,a} equals {a,b}.
            var otherkeys = from key in onote.mMap.Keys
                            orderby key
                            select key;

            // make sure each sorted list of keys is the same/in the same orders
            if (mykeys.Count() != otherkeys.Count() || !mykeys.SequenceEqual(otherkeys))
            {
                return false;
            }

            // for each key, make sure the values are the same.
            foreach (string key in mykeys)
            {
                IEnumerable<object> myvalues = mMap[key];
                IEnumerable<object> othervalues = onote.mMap[key];
                // Values are compared in order, so [1,2] and [2,1] under one name are unequal;
                // nested notes compare recursively through Equals.
                if (myvalues.Count() != othervalues.Count() || !myvalues.SequenceEqual(othervalues))
                {
                    return false;
                }
            }

            // we made our way through all of the keys and the values wer all the same
            return true;
        }

        /// <summary>
        /// this makes a copy of the note
        /// <returns>a copy of the note, with unique storage</returns>
        /// </summary>
        public Note deepCopy()
        {
            // The copy starts mutable even when this note is frozen.
            Note myCopy = new Note(getType());
            foreach (string name in getNames())
            {
                int numValues = getNumValues(name);
                for (int i = 0; i < numValues; i++)
                {
                    ValueType vtype = getValueType(name, i);
                    if (vtype == ValueType.STRING)
                    {
                        myCopy.add(name, getString(name, i));
                    }
                    else if (vtype == ValueType.NOTE)
                    {
                        // Child notes get fresh storage, so changes to the copy never reach the
                        // source.
                        myCopy.add(name, getNote(name, i).deepCopy());
                    }
                    else throw new NoteException("unknown value type (" + vtype + ")");
                }
            }
            return myCopy;
        }

        /// <summary>
        /// this makes a copy of the note if this note is immutable
        /// create a mutable copy of this note if the source isImmutable
        /// <returns>this if not immutable or a copy of it with unique storage
        /// is it's immutable</returns>
        /// </summary>
        public Note deepCopyIfImmutable()
        {
            if (isImmutable())
            {
                // A frozen note is copied so the caller can change the result; a mutable note is
                // returned as is, so changes reach the original.
                return deepCopy();
            }
            return this;
        }

        /// <summary>
        /// Note.HashCode()
        /// returns a hashcode based on the type of the note and the number of names
        /// <returns>a code of this note</returns>
        /// </summary>
        public override int GetHashCode()
        {
            // Uses only the type and the name count, which are both part of Equals, so equal notes
            // always get equal hashes; e.g. two notes of type "x" with 3 names collide whatever
            // their values.
            return mType.GetHashCode() +
            mMap.Count;
        }

        /// <summary>
        /// toString()
        /// returns a string representation of the note
        /// <returns>a string encoded as a URL format</returns>
        /// </summary>
        public override string ToString()
        {
            return NoteUrlPath.toString(this);
        }

        //
        // GET ACCESSORS
        //

        /// <summary>
        /// get the type of object at the given location.
        /// </summary>
        public ValueType getValueType(string name, int iValue)
        {
            Object value = get(name, iValue);
            if (value is string)
            {
                return ValueType.STRING;
            }
            else
            {
                return ValueType.NOTE;
            }
        }


        /// <summary>
        /// get the string by name (and possible index if there's multiple)
        /// </summary>
        public string getString(string name, int iValue)
        {
            try
            {
                return (string)get(name, iValue);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a string");
            }
        }

        /// <summary>
        /// get the string by name (and possible index if there's multiple)
        /// </summary>
        public string getStringOr(string name, int iValue, string defaultValue)
        {
            string result;
            try
            {
                // A missing name or an index out of range yields null, which selects the default;
                // a present value of the wrong kind still throws.
                result = (string)getOrNull(name, iValue);
                return (result == null) ? defaultValue : result;
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a string");
            }
        }

        /// <summary>
        /// recursively get a note by name (and possible index if there's multiple)
        /// </summary>
        public Note getNote(string name, int iValue)
        {
            try
            {
                return (Note)get(name, iValue);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a note");
            }
        }

        /// <summary>
        /// recursively gets a collection of notes for the given name
        /// </summary>
        public IEnumerable<Note> getNotes(string name)
        {
            // An unknown name gives an empty sequence rather than an exception.
            if (!mMap.TryGetValue(name, out List<object> result)) { result = new List<object>(); }
            else
            {
                for (int i = 0, len = result.Count; i < len; i++)
                {
                    // Every value is checked first, so a mixed list fails here instead of partway
                    // through the caller's enumeration.
                    if (result[i] is string) { throw new NoteException(name + "[" + i + "] isn't a note"); }
                }
            }

            return result.Cast<Note>();
        }

        /// <summary>
        /// gets a collection of strings for the given name
        /// </summary>
        public IEnumerable<string> getStrings(string name)
        {
            if (!mMap.TryGetValue(name, out List<object> result)) { result = new List<object>(); }
            else
            {
                for (int i = 0, len = result.Count; i < len; i++)
                {
                    if (!(result[i] is string)) { throw new NoteException(name + "[" + i + "] isn't a string"); }
                }
            }

            return result.Cast<string>();
        }

        /// <summary>
        /// recursively get a note by name (and possible index if there's multiple)
        /// </summary>
        public Note getNoteOr(string name, int iValue, Note defaultValue)
        {
            try
            {
                Note result = (Note)getOrNull(name, iValue);
                return (result == null) ? defaultValue : result;
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a note");
            }
        }

        /// <summary>
        /// get the boolean by name (and possible index if there's multiple)
        /// </summary>
        public bool getBool(string name, int iValue)
        {
            try
            {
                string s = (string)get(name, iValue);
                return stringToBool(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a bool");
            }
        }

        /// <summary>
        /// get the boolean by name (and possible index if there's multiple)
        /// </summary>
        public bool getBoolOr(string name, int iValue, bool defaultValue)
        {
            try
            {
                string s = (string)getOrNull(name, iValue);
                return (s == null) ? defaultValue : stringToBool(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a bool");
            }
        }

        /// <summary>
        /// get the integer by name (and possible index if there's multiple)
        /// </summary>
        public int getInt(string name, int iValue)
        {
            try
            {
                string s = (string)get(name, iValue);
                return stringToInt(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't an integer");
            }
        }

        /// <summary>
        /// get the integer by name (and possible index if there's multiple)
        /// </summary>
        public int getIntOr(string name, int iValue, int defaultValue)
        {
            try
            {
                string s = (string)getOrNull(name, iValue);
                return (s == null) ? defaultValue : stringToInt(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't an integer");
            }
        }

        /// <summary>
        /// get the decimal by name (and possible index if there's multiple)
        /// </summary>
        public decimal getDecimal(string name, int iValue)
        {
            try
            {
                string s = (string)get(name, iValue);
                return stringToDecimal(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a big decimal");
            }
        }

        /// <summary>
        /// get the decimal by name (and possible index if there's multiple)
        /// </summary>
        public decimal getDecimalOr(string name, int iValue, decimal defaultValue)
        {
            try
            {
                string s = (string)getOrNull(name, iValue);
                return (s == null) ? defaultValue : stringToDecimal(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a big decimal");
            }
        }

        /// <summary>
        /// get the double by name (and possible index if there's multiple)
        /// </summary>
        public double getDouble(string name, int iValue)
        {
            try
            {
                string s = (string)get(name, iValue);
                return stringToDouble(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a double");
            }
        }

        /// <summary>
        /// get the double by name (and possible index if there's multiple)
        /// </summary>
        public double getDoubleOr(string name, int iValue, double defaultValue)
        {
            try
            {
                string s = (string)getOrNull(name, iValue);
                return (s == null) ? defaultValue : stringToDouble(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a double");
            }
        }

        /// <summary>
        /// get the time by name (and possible index if there's multiple)
        /// </summary>
        public DateTime getDateTime(string name, int iValue)
        {
            try
            {
                string s = (string)get(name, iValue);
                return stringToDate(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a dateTime");
            }
        }

        /// <summary>
        /// get the time by name (and possible index if there's multiple)
        /// </summary>
        public DateTime getDateTimeOr(string name, int iValue, DateTime defaultValue)
        {
            try
            {
                string s = (string)getOrNull(name, iValue);
                return (s == null) ? defaultValue : stringToDate(name, iValue, s);
            }
            catch (InvalidCastException)
            {
                throw new NoteException(name + "[" + iValue + "] isn't a dateTime");
            }
        }

        /// <summary>
        /// throws a note exception if the string is not formed properly
        /// </summary>
        /// <param name="value"></param>
        public static void checkString(string value)
        {
            int count = value.Length;
            char[] ch = new char[count];
            value.CopyTo(0, ch, 0, count);
            for (int i = 0; i < count; i++)
            {
                char c = ch[i];
                // Accepts tab, LF, CR, 0x20-0xD7FF and 0xE000-0xFFFD; lone surrogate halves and
                // 0xFFFE/0xFFFF are rejected.
                if (((c < 0x20) || (c > 0xD7FF)) &&
                    (c != 0x0009) && (c != 0x000A) && (c != 0x000D) && ((c < 0xE000) || (c > 0xFFFD)))
                {
                    throw new NoteException("Invalid Note character \\u" + c);
                }
            }
        }

        //
        // ADD/SET/REMOVE/CLEAR ACCESSOR
        //

        /// <summary>
        /// add a string  by name.  if the name already exists, another string is added with that name.
        /// if the name doesn't exist, it is created and the string is added as the first value.
        /// </summary>
        public void add(String name, String value)
        {
            if (value == null)
            {
                throw new NoteException("can't add null value to name \'" + name + "\'");
            }
            throwIfImmutable();
            findOrCreateListForName(name).Add(value);
        }

        /// <summary>
        /// add a bool  by name.  if the name already exists, another bool is added with that name.
        /// if the name doesn't exist, it is created and the bool is added as the first value.
        /// </summary>
        public void add(string name, bool value)
        {
            // Bools are stored as the exact lowercase text that stringToBool accepts back.
            string svalue = boolToString(value);
            throwIfImmutable();
            findOrCreateListForName(name).Add(svalue);
        }

        private string boolToString(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>
        /// add a integer  by name.  if the name already exists, another integer is added with that name.
        /// if the name doesn't exist, it is created and the integer is added as the first value.
        /// </summary>
        public void add(string name, int value)
        {
            throwIfImmutable();
            findOrCreateListForName(name).Add(value.ToString());
        }

        /// <summary>
        /// add a decimal  by name.  if the name already exists, another decimal is added with that name.
        /// if the name doesn't exist, it is created and the decimal is added as the first value.
        /// </summary>
        public void add(string name, decimal value)
        {
            throwIfImmutable();
            // Uses the current culture, so the stored text may only parse back under a culture
            // with the same decimal separator.
            findOrCreateListForName(name).Add(value.ToString());
        }

        /// <summary>
        /// add a double  by name.  if the name already exists, another double is added with that name.
        /// if the name doesn't exist, it is created and the double is added as the first value.
        /// </summary>
        public void add(string name, double value)
        {
            throwIfImmutable();
            findOrCreateListForName(name).Add(value.ToString());
        }

        /// <summary>
        /// add a time  by name.  if the name already exists, another time is added with that name.
        /// if the name doesn't exist, it is created and the time is added as the first value.
        /// </summary>
        public void add(string name, DateTime value)
        {
            throwIfImmutable();
            // The default DateTime text carries no zone marker; stringToDate appends "Z" on
            // reading and so treats it as UTC.
            findOrCreateListForName(name).Add(value.ToString());
        }

        /// <summary>
        /// add a note  by name.  if the name already exists, another note is added with that name.
        /// if the name doesn't exist, it is created and the note is added as the first value.
        /// </summary>
        public void add(String name, Note value)
        {
            if (value == null)
            {
                throw new NoteException("can't add null value to name \'" + name + "\'");
            }
            throwIfImmutable();
            findOrCreateListForName(name).Add(value);
        }

        /// <summary>
        /// copies all of the name/value pairs from the source Note that match that name;
        /// adds it to this note's destination name.
        /// </summary>
        public bool addAllFrom(Note source, string name)
        {
            return addAllFrom(source, name, name);
        }

        /// <summary>
        /// copies all of the name/value pairs from the source Note that match that name;
        /// adds it to this note's destination name.
        /// </summary>
        public bool addAllFrom(Note source, string srcName, string destName)
        {
            // A missing source name reports false and leaves this note untouched.
            int count = source.getNumValues(srcName);
            if (count <= 0)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (source.getValueType(srcName, i) == ValueType.STRING)
                {
                    add(destName, source.getString(srcName, i));
                }
                else
                {
                    // The same note object is added, not a copy, so both notes share that subtree.
                    add(destName, source.getNote(srcName, i));
                }
            }
            return true;
        }

        /// <summary>
        /// set the string at the value with the given name.
        /// </summary>
        public void set(string name, int iValue, string value)
        {
            setObject(name, iValue, value);
        }

        /// <summary>
        /// set the boolean at the value with the given name.
        /// </summary>
        public void set(string name, int i, bool value)
        {
            string svalue = value ? "true" : "false";
            setObject(name, i, svalue);
        }

        /// <summary>
        /// set the integer at the value with the given name.
        /// </summary>
        public void set(string name, int i, int value)
        {
            setObject(name, i, value.ToString());
        }

        /// <summary>
        /// set the decimal at the value with the given name.
        /// </summary>
        public void set(string name, int i, decimal value)
        {
            setObject(name, i, value.ToString());
        }

        /// <summary>
        /// set the double at the value with the given name.
        /// </summary>
        public void set(string name, int i, double value)
        {
            setObject(name, i, value.ToString());
        }

        /// <summary>
        /// set the time at the value with the given name.
        /// </summary>
        public void set(string name, int i, DateTime value)
        {
            setObject(name, i, value.ToString());
        }

        /// <summary>
        /// set the note at the value with the given name.
        /// </summary>
        public void set(string name, int i, Note value)
        {
            setObject(name, i, value);
        }

        /// <summary>
        /// change an integer to a decimal
        /// </summary>
        public void changeIntToDecimal(string name, int i)
        {
            // Reads the value first so a malformed value throws before the immutable flag is
            // touched.
            int value = getInt(name, i);
            bool immutable = mIsImmutable;
            mIsImmutable = false;
            try
            {
                set(name, i, value);
            }
            finally
            {
                // Restored in finally so an exception from set cannot leave a frozen note
                // writable.
                mIsImmutable = immutable;
            }
        }

        /// <summary>
        /// remove the all of the values associated with the given name
        /// </summary>
        public void remove(string name)
        {
            throwIfImmutable();
            mMap.Remove(name);
        }

        /// <summary>
        /// remove the value at the given location in the name's list
        /// </summary>
        public void remove(string name, int index)
        {
            throwIfImmutable();

            List<object> myValues;
            // Only the upper bound is checked here; a negative index passes this test.
            if (!mMap.TryGetValue(name, out myValues) || myValues.Count <= index)
            {
                throw new NoteException(name + "[" + index + "] doesn't exist.  " + name + "\'s length is " + getNumValues(name) + ".");
            }

            // no need to keep an empty list!
            if (myValues.Count == 1)
            {
                // Dropping the last value also drops the name, so getNumNames never counts a name
                // with no values.
                mMap.Remove(name);
                return;
            }
            if (index >= 0)
            {
                myValues.RemoveAt(index);
            }
        }

        /// <summary>
        /// remove all of the name/values
        /// </summary>
        public void clear()
        {
            throwIfImmutable();
            mMap.Clear();
        }

        /// <summary>
        /// get the object by name (and possible index if there's multiple)
        /// </summary>
        public Object get(string name, int iValue)
        {
            List<object> myValues;
            if (!mMap.TryGetValue(name, out myValues))
            {
                throw new NoteException("\'" + name + "\' has no values");
            }

            try
            {
                return (myValues[iValue]);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                throw new NoteException(name + "[" + iValue + "] is out of bounds (0 <= i < " + myValues.Count + ")");
            }
        }

        /// <summary>
        /// set the object by name (and possible index if there's multiple)
        /// </summary>
        void setObject(string name, int iValue, object value)
        {
            if (value == null)
            {
                throw new NoteException("can't add null value to name \'" + name + "\'");
            }
            throwIfImmutable();

            // A new empty list is registered here; the index check below drops it again when it throws.
            List<object> myValues = findOrCreateListForName(name);
            int numValues = myValues.Count;
            // An index equal to the count appends, so set(name, getNumValues(name), v) works like
            // add.
            if (iValue == numValues)
            {
                myValues.Add(value);
            }
            else if ((0 <= iValue) && (iValue < numValues))
            {
                myValues[iValue] = value;
            }
            else
            {
                if (numValues == 0)
                {
                    mMap.Remove(name);
                }
                throw new NoteException(name + "[" + iValue + "] is out of bounds (0 <= i <= " + numValues + ") in set().");
            }
        }

        /// <summary>
        /// get the value by name (and possible index if there's multiple)
        /// returns null if it doesn't exist
        /// </summary>
        object getOrNull(string name, int iValue)
        {
            List<object> myValues;
            if (!mMap.TryGetValue(name, out myValues))
            {
                return null;
            }
            if ((0 <= iValue) && (iValue < myValues.Count))
            {
                return myValues[iValue];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// convert string to bool.  convenient for getBool and friends
        /// NoteException 
        /// </summary>
        private static bool stringToBool(string name, int iValue, string value)
        {
            if (value.Equals("true"))
            {
                return true;
            }
            else if (value.Equals("false"))
            {
                return false;
            }
            else
            {
                throw new NoteException("can't parse " + name + "[" + iValue + "] (" + value + ") as a bool");
            }
        }

        /// <summary>
        /// convert string to integer.  convenient for getInt and friends
        /// NoteException 
        /// </summary>
        private static int stringToInt(string name, int iValue, string value)
        {
            try
            {
                // Text starting with "0x" is read as base-16, e.g. "0x1F" gives 31; other text is
                // parsed as decimal.
                if (value.StartsWith("0x"))
                {
                    return Convert.ToInt32(value.Substring(2), 16);  // hex format
                }
                else
                {
                    // OverflowException from an out-of-range value is not caught and propagates as
                    // is.
                    return int.Parse(value);	// normal
                }
            }
            catch (FormatException)
            {
                throw new NoteException("can't parse " + name + "[" + iValue + "] (" + value + ") as an integer");
            }
        }
        
        private static decimal stringToDecimal(string name, int iValue, string value)
        {
            try
            {
                return decimal.Parse(value);
            }
            catch (FormatException)
            {
                throw new NoteException("can't parse " + name + "[" + iValue + "] (" + value + ") as decimal");
            }
        }

        /// <summary>
        /// convert string to double.  convenient for getDouble and friends
        /// NoteException 
        /// </summary>
        private static double stringToDouble(string name, int iValue, string value)
        {
            try
            {
                return double.Parse(value);
            }
            catch (System.FormatException)
            {
                throw new NoteException("can't parse " + name + "[" + iValue + "] (" + value + ") as a double");
            }
        }

        /// <summary>
        /// convert string to time.  convenient for getDateTime and friends
        /// NoteException 
        /// </summary>
        private static DateTime stringToDate(string name, int iValue, string value)
        {
            DateTime result;
            try
            {
                // Appending "Z" makes the parser read the text as UTC, and ToUniversalTime then
                // keeps the result in UTC.
                result = DateTime.Parse(value + "Z").ToUniversalTime();	// the Z is the UTC (Zulu?) time indicator
            }
            catch (FormatException)
            {
                throw new NoteException("can't parse " + name + "[" + iValue + "] (" + value + ") as a dateTime");
            }

            return result;
        }

        private List<object> findOrCreateListForName(string name)
        {
            List<object> myValues;
            if (!mMap.TryGetValue(name, out myValues))
            {
                myValues = new List<object>();
                // Callers add to the returned list, so a name exists in the map as soon as this
                // runs.
                mMap[name] = myValues;
            }
            return myValues;
        }

        private void throwIfImmutable()
        {
            if (mIsImmutable)
            {
                throw new NoteException("can't change immutable note!");
            }
        }
    };
}
