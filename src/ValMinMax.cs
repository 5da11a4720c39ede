/*
 * Serializable pair of bounds that gives random float or int values between them and their signed
 * distance.
 */
using UnityEngine;

[System.Serializable]
public class ValMinMax
{
    public float _min = 0f;
    public float _max = 1f;
    
    public float RandVal
    {
        get { return Random.Range(_min, _max); }
    }

    public int RandValI
    {
        // The bounds are truncated and the upper one gets +1 because the int Range excludes its
        // maximum: min 1.7 and max 3.2 give 1 to 3.
        get { return Random.Range((int)_min, (int)_max + 1); }
    }

    public float Dis
    {
        // Negative when _min is above _max: bounds (2, 0) give -2.
        get { return _max - _min; }
    }

    public ValMinMax(float min, float max)
    {
        _min = min;
        _max = max;
    }
}
