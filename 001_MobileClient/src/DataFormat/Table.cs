/*
 * Holds a message as a signal, a function id, optional field names and a list of string records,
 * each FieldCount long, and converts it to and from bytes. CreateTable parses the 10-byte header
 * layout that DataFormatter also uses, then the names, then the records. Pack writes the same
 * layout after a three-byte big-endian total length, so Pack's output from offset 3 onward is what
 * CreateTable reads. Each string is stored as a three-byte big-endian byte length followed by
 * UTF-16 chars in the machine's byte order; an empty or null string is a zero length alone.
 */
using System;
using System.Collections.Generic;

namespace DataFormat
{
    public class Table
    {

	    DataSignal mSignal = DataSignal.Normal;

        int mFuncId = 0 ;
	    bool mHasFieldName = false ;
	    int mFieldCount = 0 ;
        string[] mField;
	    List<string[]> mValue ;

	    public Table()
        {
            mValue = new List<string[]>();
        }

	    public DataSignal Signal{get{return mSignal;} set{mSignal = value;}}
        public int FuncId { get { return mFuncId; } set { mFuncId = value; } }
	    public bool HasFieldName{get{return mHasFieldName;}}
	    public int FieldCount{get{return mFieldCount;}}
	    public int RecordCount{get{return mValue.Count;}}
	    public string[] Field{get{return mField;}}
	    public List<string[]> Value{get{return mValue;}}



	    /// <summary>
	    /// Sets the header for a table with no fields and returns the same instance for chaining.
	    /// Unlike InitTable, it leaves the record list and the name array as they were.
	    /// </summary>
	    public Table QuickSet(DataSignal _signal, int _funcId)
        {
	        mSignal = _signal;
	        mFuncId = _funcId;
	        mHasFieldName = false;
	        mFieldCount = 0;

	        return this;
        }

        /// <summary>
        /// Returns false only for a negative count; otherwise it clears all records. A zero count
        /// forces the no-names form, and the name array exists only when names are on and there is
        /// at least one field.
        /// </summary>
        public bool InitTable(int _fieldCount, bool _hasFieldName = false)
        {
            if( _fieldCount < 0 )
            {
                return false;
            }

            mFieldCount = _fieldCount;
            if (_fieldCount == 0)
            {
                _hasFieldName = false;
            }
            mHasFieldName = _hasFieldName;
            mValue.Clear();

            if (_hasFieldName && _fieldCount > 0)
            {
                mField = new string[_fieldCount];
            }
            else
            {
                mField = null;
            }

            return true;
        }

        /// <summary>
        /// One line per record, e.g. "0 : a b " followed by a newline.
        /// </summary>
        public override string ToString()
        {
	        string result = string.Empty;

	        if( mValue != null ){
		        for( int i = 0 ; i < mValue.Count ; ++i ){
			        result += i.ToString() + " : ";
			        for( int j = 0 ; j < mFieldCount ; ++j )
			        {
				        result += mValue[i][j] + " ";
			        }
			        result += "\n";
		        }
	        }

	        return result;
        }

        public bool SetFieldName(int _idx, string _fieldName)
        {
            // Returns false without storing when the table has no names or the index is outside 0
            // to FieldCount - 1.
            if (mHasFieldName && _idx >= 0 && _idx < mFieldCount)
            {
                mField[_idx] = _fieldName;

                return true;
            }

            return false;
        }


        /// <summary>
        /// A record is accepted only when its length equals FieldCount. The array itself is stored,
        /// so later changes to it show in the table.
        /// </summary>
        public bool AddRecord(params string[] _record)
        {
            if (_record == null || _record.Length != mFieldCount)
            {
                return false;
            }

            mValue.Add(_record);

            return true;
        }

        /// <summary>
        /// Returns null when given fewer than 10 bytes. Otherwise it always returns a table,
        /// stopping early and keeping what it has parsed when a unit is truncated, has a length of
        /// 1, or fails to copy. A record cut off part way is dropped, because it is added only
        /// after all its fields are read, so RecordCount can be lower than the header's count.
        /// </summary>
        public static Table CreateTable(byte[] _bytes)
        {
            if (_bytes == null || _bytes.Length < 10)
            {
                return null;
            }

            Table result = new Table();
            result.Signal = (DataSignal)_bytes[0];
            result.FuncId = _bytes[1] * 256 + _bytes[2];
            // The field count at offsets 4 to 6 is three bytes, so it is never negative and
            // InitTable succeeds here.
            result.InitTable(_bytes[4] * 65536 + _bytes[5] * 256 + _bytes[6], !(_bytes[3] == 0));

            int recordCount = _bytes[7] * 65536 + _bytes[8] * 256 + _bytes[9];

            // With no fields there is nothing more to read, even when the header's record count is
            // nonzero.
            if (result.FieldCount <= 0)
            {
                return result;
            }

            int fieldUnitLength = 2;
            int index = 10;
         
            int length = 0;
            int maxLength = _bytes.Length;

            if (result.HasFieldName)
            {
                for (int i = 0; i < result.FieldCount; ++i)
                {
                    if (index + 3 > maxLength)
                    {
                        return result;
                    }
                    length = _bytes[index] * 65536 + _bytes[index + 1] * 256 + _bytes[index + 2];
                    index += 3;
                    // A length of 0 is an empty string; a length of 1 cannot hold a UTF-16 char
                    // and ends parsing.
                    if (length < fieldUnitLength)
                    {
                        if (length == 0)
                        {
                            result.SetFieldName(i, string.Empty);
                        }
                        else
                        {
                            return result;
                        }
                    }
                    else
                    {
                        char[] charBuf = new char[length / fieldUnitLength];
                        try
                        {
                            // Copies whole chars only, e.g. a length of 6 gives 3 chars.
                            // Buffer.BlockCopy throws when fewer bytes remain than the length
                            // claims, which ends parsing.
                            Buffer.BlockCopy(_bytes, index, charBuf, 0, length / fieldUnitLength * fieldUnitLength);
                        }
                        catch
                        {
                            return result;
                        }
                        // Advances by the full stated length, so an odd length skips its last
                        // byte.
                        index += length;
                        result.SetFieldName(i, new string(charBuf, 0, length / fieldUnitLength));
                    }

                }
            }

            for (int i = 0; i < recordCount; ++i)
            {
                string[] value = new string[result.FieldCount];
                for (int j = 0; j < result.FieldCount; ++j)
                {
                    if (index + 3 > maxLength)
                    {
                        return result;
                    }
                    length = _bytes[index] * 65536 + _bytes[index + 1] * 256 + _bytes[index + 2];
                    index += 3;
                    if (length < fieldUnitLength)
                    {
                        if (length == 0)
                        {
                            value[j] = string.Empty;
                        }
                        else
                        {
                            return result;
                        }
                    }
                    else
                    {
                        char[] charBuf = new char[length / fieldUnitLength];
                        try
                        {
                            Buffer.BlockCopy(_bytes, index, charBuf, 0, length / fieldUnitLength * fieldUnitLength);
                        }
                        catch
                        {
                            return result;
                        }
                        index += length;
                        value[j] = new string(charBuf, 0, length / fieldUnitLength);
                    }

                }
                result.AddRecord(value);
            }

            return result;
        }


        /// <summary>
        /// Serialises in two passes. First, each name and each value of every valid record is
        /// encoded into its own unit array while streamLength sums their sizes; then the units are
        /// copied in after a 13-byte header. E.g. one unnamed field with one record "ab" gives one
        /// 7-byte unit, a 20-byte array and a length prefix of 17.
        /// </summary>
        public byte[] Pack()
        {
            if (mFieldCount < 0)
            {
                return null;
            }
            int recordCount = 0;
            int streamLength = 0;
            int unitLength = 0;
            int fieldUnitLength = 2;

            byte[] fieldByte = null;
            List<byte[]> unit = new List<byte[]>();
            if (mFieldCount > 0)
            {
                if (mHasFieldName)
                {
                    for (int i = 0; i < mFieldCount; ++i)
                    {
                        if (string.IsNullOrEmpty(Field[i]))
                        {
                            fieldByte = new byte[3];
                            streamLength += 3;
                        }
                        else
                        {
                            unitLength = Field[i].Length * fieldUnitLength;
                            fieldByte = new byte[3 + unitLength];
                            streamLength += 3 + unitLength;
                            try
                            {
                                Buffer.BlockCopy(Field[i].ToCharArray(), 0, fieldByte, 3, unitLength);
                            }
                            catch
                            {
                                return null;
                            }
                            fieldByte[2] = (byte)(unitLength % 256);
                            unitLength /= 256;
                            fieldByte[1] = (byte)(unitLength % 256);
                            unitLength /= 256;
                            fieldByte[0] = (byte)unitLength;

                        }

                        unit.Add(fieldByte);
                    }
                }

                for (int i = 0; i < mValue.Count; ++i)
                {
                    string[] record = mValue[i];

                    // Records of the wrong length are skipped and not counted, so the header's
                    // record count matches the records actually written.
                    if (record == null || record.Length != mFieldCount)
                    {
                        continue;
                    }
                    recordCount++;
                    for (int j = 0; j < mFieldCount; ++j)
                    {
                        if (string.IsNullOrEmpty(record[j]))
                        {
                            fieldByte = new byte[3];
                            streamLength += 3;
                        }
                        else
                        {
                            unitLength = record[j].Length * fieldUnitLength;
                            fieldByte = new byte[3 + unitLength];
                            streamLength += 3 + unitLength;
                            try
                            {
                                Buffer.BlockCopy(record[j].ToCharArray(), 0, fieldByte, 3, unitLength);
                            }
                            catch
                            {
                                return null;
                            }
                            fieldByte[2] = (byte)(unitLength % 256);
                            unitLength /= 256;
                            fieldByte[1] = (byte)(unitLength % 256);
                            unitLength /= 256;
                            fieldByte[0] = (byte)unitLength;
                        }

                        unit.Add(fieldByte);

                    }// for(int j)...
                }// for(int i)...
            }

            //body
            fieldByte = new byte[13 + streamLength];
            // Units start after the 3-byte length prefix and the 10-byte header.
            int index = 13;

            for (int i = 0; i < unit.Count; ++i)
            {
                byte[] buf = unit[i];
                if (buf == null || buf.Length + index > 13 + streamLength)
                {
                    continue;
                }
                try
                {
                    Buffer.BlockCopy(buf, 0, fieldByte, index, buf.Length);
                }
                catch
                {
                    return null;
                }
                index += buf.Length;

            }

            //header
	        streamLength += 10;
            // The prefix counts the header and body but not its own three bytes.
            fieldByte[2] = (byte)(streamLength % 256);
            streamLength /= 256;
            fieldByte[1] = (byte)(streamLength % 256);
            streamLength /= 256;
            fieldByte[0] = (byte)streamLength;

            fieldByte[3] = (byte)mSignal;
            // The function id takes two bytes, so only ids from 0 to 65,535 round-trip.
            fieldByte[4] = (byte)(mFuncId / 256);
            fieldByte[5] = (byte)(mFuncId % 256);
            fieldByte[6] = (byte)(mHasFieldName ? 1 : 0);
            int value = mFieldCount;
            fieldByte[9] = (byte)(value % 256);
            value /= 256;
            fieldByte[8] = (byte)(value % 256);
            value /= 256;
            fieldByte[7] = (byte)(value);


            fieldByte[12] = (byte)(recordCount % 256);
            recordCount /= 256;
            fieldByte[11] = (byte)(recordCount % 256);
            recordCount /= 256;
            fieldByte[10] = (byte)(recordCount);


            return fieldByte;
        }


    }
}
