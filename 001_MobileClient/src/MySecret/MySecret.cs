/*
 * Keeps an int or a bool in memory only in masked form. Each instance draws a random 32-bit key
 * from four random bytes when constructed. The Value property applies the key on every set and
 * removes it on every get, so the plain value is never held in a field.
 */
using UnityEngine;
using System;



namespace MySecret
{
    public class MyInt
    {
        int mSecretor;
        int mValue;

        public MyInt()
        {

            // Random.Range with int bounds excludes the upper bound, so each byte is 0 to 255.
            mSecretor = BitConverter.ToInt32(new byte[]{
                (byte)UnityEngine.Random.Range(0,256),       
                (byte)UnityEngine.Random.Range(0,256),
                (byte)UnityEngine.Random.Range(0,256),
                (byte)UnityEngine.Random.Range(0,256)},0);
        }
        public int Value
        {
            get
            {
                return mValue ^ mSecretor;
            }
            set
            {
                // XOR with the same key undoes itself, e.g. key 6 and value 5 store 3, and 3 XOR 6
                // reads back 5.
                mValue = value ^ mSecretor;
            }
        }
    }

    public class MyBool
    {
        int mSecretor;
        int mValue;

        public MyBool()
        {
            mSecretor = BitConverter.ToInt32(new byte[]{
                (byte)UnityEngine.Random.Range(0,256),       
                (byte)UnityEngine.Random.Range(0,256),
                (byte)UnityEngine.Random.Range(0,256),
                (byte)UnityEngine.Random.Range(0,256)},0);
        }

        public bool Value
        {
            get
            {
                return mValue == mSecretor;
            }
            set
            {
                // True stores the key and false stores key + 1, so the getter only has to compare
                // with the key.
                mValue = value ? mSecretor : mSecretor + 1; ;
            }
        }

    }

}
