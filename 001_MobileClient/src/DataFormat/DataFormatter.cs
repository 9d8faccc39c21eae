/*
 * Reads and writes a message in a caller-supplied byte buffer, in the layout Table parses. That
 * layout is a 10-byte header, then units that each carry a three-byte big-endian byte length
 * followed by UTF-16 chars in the machine's byte order. The header holds a signal byte, a two-byte
 * big-endian function id, a field-name flag and three-byte field and record counts. Reading runs
 * BeginRead, SkipFields, then ReadBlock per unit; writing runs BeginWrite, SetField or AddField,
 * AddRecord per value, then EndWrite. mIndex is the one cursor and mLength the bound every access
 * checks.
 */
using System;

namespace DataFormat
{
    //  default fieldUnitLength is 2, ie, dealing UTF_16 encoding

    public class DataFormatter
    {
        byte[] mBuffer;
        char[] mCharBuffer;
        int mMaxLength;
        int mCharSize;// default UTF_16, ie 2
        int mIndex;

        // in a data stream command
        int mLength;

        bool mHasFieldName;
        DataSignal mSignal;
        int mFuncId;
        int mFieldCount;
        int mRecordCount;
        int mBlockCount;

        public DataFormatter(byte[] _buffer, int _length)
        {
            mBuffer = _buffer;
            mMaxLength = _length;
            mCharSize = 2;
            // Sized to half the buffer so any unit that fits in the buffer also fits here as
            // chars, e.g. a 100-byte buffer gives 50 chars.
            mCharBuffer = new char[_length / mCharSize];
        }
                
        public bool HasFieldName { get { return mHasFieldName; } }
        public DataSignal Signal { get { return mSignal; } }
        public int FuncId { get { return mFuncId; } }
        public int FieldCount { get { return mFieldCount; } }
        public int RecordCount { get { return mRecordCount; } }

        public bool BeginRead(int _length)
        {
            // Ten bytes is the header size, so a shorter message, or one longer than the buffer,
            // is rejected before any byte is read.
            if (_length > mMaxLength || _length < 10)
            {
                return false;
            }
            mLength = _length;
            mSignal = (DataSignal)mBuffer[0];
            // Two bytes big-endian, e.g. 0x27 and 0x13 give 39 * 256 + 19 = 10003.
            mFuncId = mBuffer[1] * 256 + mBuffer[2];
            mHasFieldName = (mBuffer[3] != 0);
            mIndex = 4;
            if (!ReadAsInt(ref mFieldCount))
            {
                return false;
            }

            if (!ReadAsInt(ref mRecordCount))
            {
                return false;
            }

            if (mFieldCount < 0 || mRecordCount < 0)
            {
                return false;
            }

            return true;
        }

        // the length of data read;
        public int EndRead()
        {
            return mIndex;
        }


        public bool SkipFields()
        {
            if (!mHasFieldName)
            {
                // Without field names, the first record unit starts right after the four leading
                // bytes and the two three-byte counts, at offset 10.
                mIndex = 4 + 3 + 3;
                return true;
            }

            mIndex = 10;
            int length = 0;
            // Each name is skipped by reading its length prefix and jumping over that many bytes.
            for (int i = 0; i < mFieldCount; ++i)
            {
                if (ReadAsInt(ref length))
                {
                    mIndex += length;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }


        public string ReadBlock()
        {
            return ReadAsString();
        }

        public bool BeginWrite(DataSignal _signal, int _funcId, bool _hasFieldName)
        {
            if (mMaxLength < 10)
            {
                return false;
            }
            mBuffer[0] = (byte)_signal;
            mBuffer[1] = (byte)(_funcId / 256);
            mBuffer[2] = (byte)(_funcId % 256);
            mBuffer[3] = (byte)(_hasFieldName ? 1 : 0);
            mHasFieldName = _hasFieldName;
            mIndex = 4;
	        // Writes may use the whole buffer.
	        mLength = mMaxLength;
            // Both counts are written as zero placeholders, and EndWrite fills in the real values
            // at offsets 4 and 7.
            if (WriteAsInt(0))
            {
                mFieldCount = 0;
            }
            else
            {
                return false;
            }
            if (WriteAsInt(0))
            {
                mRecordCount = 0;
            }
            else
            {
                return false;
            }
	        mBlockCount = 0;

            return true;
        }

        // the length of data written
        public int EndWrite()
        {
            if (mFieldCount < 0)
            {
                return 0;
            }
            // Blocks are grouped into records of mFieldCount units, and a short last record is
            // padded with empty units. E.g. 3 fields and 7 blocks give rest 1, so 2 zero-length
            // units are appended and the record count is 3.
            int rest = mBlockCount % mFieldCount;
            if (rest <= 0)
            {
                mRecordCount = mBlockCount / mFieldCount;
            }
            else
            {
                mRecordCount = mBlockCount / mFieldCount + 1;

                for (int i = 0; i < mFieldCount - rest; ++i)
                {
                    if( !WriteAsInt(0) )
		            {
			            return 0 ;
		            }
                }
            }
            // Saves the end of the data, writes the two counts over the placeholders, then puts
            // the cursor back at the end so the returned length covers everything written.
            mLength = mIndex;
            mIndex = 4;
            WriteAsInt(mFieldCount);
            WriteAsInt(mRecordCount);
            mIndex = mLength;

            return mLength;
        }

        //-------------- additive method --------------
        public bool SetField(int _fieldCount)
        {
            // Only for tables without field names, where the count is set directly; with names the
            // count grows with each AddField.
            if (!mHasFieldName && _fieldCount > 0)
            {
                mFieldCount = _fieldCount;
                return true;
            }
            return false;
        }

        // add a unit to a field
        public bool AddField(string _field)
        {
            // Each name is written as a unit and counted. All names must be added before the first
            // AddRecord so that they come before the records in the buffer.
            if( mHasFieldName && WriteAsString(_field) ){
		        mFieldCount++ ;
		        return true ;
	        }
	        return false ;
        }

        // add a unit to a block
        public bool AddRecord(string _record)
        {
            // Counts blocks rather than records; EndWrite turns the block count into a record
            // count.
            if( WriteAsString( _record ) ){
		        mBlockCount++ ;
		        return true ;
	        }
	        return false ;
        }

        //-------------- private method --------------

        private bool ReadAsInt(ref int _length)
        {
            // Three-byte big-endian unsigned value from 0 to 16,777,215, e.g. 00 01 02 reads as
            // 258.
            if (mIndex + 3 > mLength)
            {
                return false;
            }
            _length = mBuffer[mIndex] * 65536 + mBuffer[mIndex + 1] * 256 + mBuffer[mIndex + 2];
            mIndex += 3;
            return true;
        }

        private bool WriteAsInt(int _input)
        {
            if (mIndex + 3 > mLength)
            {
                return false;
            }
            // Moves the cursor first, then fills the three bytes from the lowest byte back. The
            // top byte is a plain cast, so only values from 0 to 16,777,215 round-trip.
            mIndex += 3;

            mBuffer[mIndex - 1] = (byte)(_input % 256);
            _input /= 256;
            mBuffer[mIndex - 2] = (byte)(_input % 256);
            _input /= 256;
            mBuffer[mIndex - 3] = (byte)(_input);

            return true;
        }
        
        private string ReadAsString()
        {
            int length = 0;
            // An empty string comes back for a truncated buffer, a zero length or a failed copy,
            // so the caller cannot tell empty units from malformed ones.
            if (!ReadAsInt(ref length) || mIndex + length > mLength)
            {
                return string.Empty;
            }

            if (length <= 0)
            {
                return string.Empty;
            }

            try
            {
                Buffer.BlockCopy(mBuffer, mIndex, mCharBuffer, 0, length);
            }
            catch
            {
                return string.Empty;
            }
            mIndex += length;

            // The char count is length / 2, so an odd byte length drops its last byte from the
            // string even though the cursor has moved past it.
            return new string(mCharBuffer, 0, length / mCharSize);
        }

        private bool WriteAsString(string _str)
        {
            // Null and empty strings are both written as a zero length with no payload, and both
            // read back as empty.
            if (string.IsNullOrEmpty(_str))
            {
                return WriteAsInt(0);
            }
            int length = _str.Length * mCharSize;
            // The check covers the prefix and the payload, e.g. "ab" needs 3 + 4 = 7 free bytes;
            // nothing is written when it fails.
            if (mIndex + length + 3 > mLength ||
                !WriteAsInt(length))
            {
                return false;
            }

            mIndex += length;
            try
            {
                Buffer.BlockCopy(_str.ToCharArray(), 0, mBuffer, mIndex - length, length);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
