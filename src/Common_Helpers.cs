/*
 * Serializable value helpers: an integer pair for the inspector, two identical XOR byte helpers,
 * and masked number wrappers. DFloat and DLong keep each value twice, once XOR-masked and once
 * plain. Reading unmasks the first copy and raises the static OnValueCheatEvent when it no longer
 * equals the plain one. The events are static, so one subscriber hears about every instance of
 * that type.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// For the inspector.
/// </summary>
[Serializable]
public struct IntVector2
{
    public int x, y;

    public IntVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static IntVector2 Zero
    {
        // A fresh zero pair on every read.
        get { return new IntVector2(0, 0); }
    }
}



public class ByteEncodeUtil
{
    public ByteEncodeUtil()
    {
    }

    //Float的加密解密方法
    public static float EncodeFloat(float a, float salt)
    {
        // XORs the float's four bytes with the salt's four bytes and reads the result back as a
        // float. Applying it again with the same salt restores the original bits, so one method
        // both masks and unmasks.
        var buff = BitConverter.GetBytes(a);

        var saltBuff = BitConverter.GetBytes(salt);

        var newBuff = EncodeBytes(buff, saltBuff);
        return BitConverter.ToSingle(newBuff, 0);
    }

    static byte[] EncodeBytes(byte[] a, byte[] b)
    {
        byte[] newBuff = new byte[Math.Max(a.Length, b.Length)];
        byte key = 1;
        // Both inputs here come from floats and are four bytes long, so each index takes the final
        // branch, a plain XOR of matching bytes.
        for (int i = 0; i < newBuff.Length; i++)
        {
            if (i >= a.Length)
                newBuff[i] = (byte) (a[i] ^ key);
            else if (i >= b.Length)
                newBuff[i] = (byte) (b[i] ^ key);
            else
                newBuff[i] = (byte) (a[i] ^ b[i]);
        }
        return newBuff;
    }
}

public class DEncryptUtil
{
    public DEncryptUtil()
    {
    }

    //Float的加密解密方法
    public static float EncodeFloat(float a, float salt)
    {
        // Same XOR masking as ByteEncodeUtil.EncodeFloat.
        var buff = BitConverter.GetBytes(a);

        var saltBuff = BitConverter.GetBytes(salt);

        var newBuff = EncodeBytes(buff, saltBuff);
        return BitConverter.ToSingle(newBuff, 0);
    }

    static byte[] EncodeBytes(byte[] a, byte[] b)
    {
        byte[] newBuff = new byte[Math.Max(a.Length, b.Length)];
        byte key = 1;
        for (int i = 0; i < newBuff.Length; i++)
        {
            if (i >= a.Length)
                newBuff[i] = (byte)(a[i] ^ key);
            else if (i >= b.Length)
                newBuff[i] = (byte)(b[i] ^ key);
            else
                newBuff[i] = (byte)(a[i] ^ b[i]);
        }
        return newBuff;
    }
}
[Serializable]
public struct DFloat
{
    //一旦数据被修改，需要回调去通知对应打排行榜
    public static Action OnValueCheatEvent;
    /// <summary>
    /// Default salt, copied into each instance's _key by the constructor.
    /// </summary>
    private const float KEY = 98765432; //密钥


    [UnityEngine.SerializeField]
    private float _orgValue;
    [UnityEngine.SerializeField]
    private float _showValue;//测试用

    [UnityEngine.SerializeField]
    private float _key;

    public DFloat(float value)
    {
        _showValue = value;
        _key = KEY;
        _orgValue = DEncryptUtil.EncodeFloat(value, _key);
    }

    public float GetValue()
    {
        // Masking again with the same key unmasks; the result is compared for exact equality with
        // the plain copy.
        float v = DEncryptUtil.EncodeFloat(_orgValue, _key);

        if (OnValueCheatEvent != null && v != _showValue)
        {
            OnValueCheatEvent();
        }

        return v;
    }

    public void SetValue(int value)
    {
        _showValue = value;
        // Keeps both copies in step, so the next GetValue sees no mismatch.
        _orgValue = DEncryptUtil.EncodeFloat(value, _key);
    }

    public static implicit operator DFloat(float value)
    {
        return new DFloat(value);
    }

    public static implicit operator float(DFloat value)
    {
        return value.GetValue();
    }

    /// <summary>
    /// Arithmetic returns a plain float, not a DFloat; assigning the result back goes through the
    /// implicit conversion and masks it again.
    /// </summary>
    public static float operator +(DFloat dFloat, float value)
    {
        return dFloat.GetValue() + value;
    }

    public static float operator -(DFloat dFloat, float value)
    {
        return dFloat.GetValue() - value;
    }


    public override string ToString()
    {
        return GetValue() + string.Empty;
    }
}
[Serializable]
public struct DLong
{
    public static Action OnValueCheatEvent;
    [UnityEngine.SerializeField]
    private long KEY;  //密钥


    [UnityEngine.SerializeField]
    private long _orgValue;
    [UnityEngine.SerializeField]
    private long _showValue;//测试用

    public DLong(long value)
    {
        // Stored per instance and serialized; masking is a plain XOR, so value 5 is stored as 5 ^
        // KEY and read back by XOR-ing again.
        KEY = 18697452;
        _showValue = value;
        _orgValue = value ^ KEY;
    }

    public long GetValue()
    {
        if (OnValueCheatEvent != null && (_orgValue ^ KEY) != _showValue)
        {
            OnValueCheatEvent();
        }

        return _orgValue ^ KEY;
    }

    public void SetValue(long value)
    {

        _showValue = value;
        _orgValue = value ^ KEY;
    }

    public static implicit operator DLong(long value)
    {
        return new DLong(value);
    }

    public static implicit operator long(DLong dLong)
    {
        return dLong.GetValue();
    }

    public static long operator +(DLong dLong, long value)
    {
        return dLong.GetValue() + value;
    }

    /// <summary>
    /// DLong is a struct, so this updates the copy passed in and returns it; x-- then stores that
    /// copy back into x.
    /// </summary>
    public static DLong operator --(DLong dLong)
    {
        dLong.SetValue(dLong.GetValue() - 1);
        return dLong;
    }


    public static DLong operator ++(DLong dLong)
    {
        dLong.SetValue(dLong.GetValue() + 1);

        return dLong;
    }

    public static long operator -(DLong dLong, long value)
    {
        return dLong.GetValue() - value;
    }


    public override string ToString()
    {
        return GetValue() + string.Empty;
    }
}
