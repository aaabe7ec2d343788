/*
 * Stores a comma-separated list of floats and reads it by 1-based level, clamping out-of-range
 * levels to the first or last entry.
 */
using UnityEngine;

public class ListFloat
{
    private float[] list;

    public ListFloat(string _value)
    {
        Init(_value);
    }

    public ListFloat()
    {
    }

    public static readonly char[] ValueSplit = new char[] {','};

    public void Clear()
    {
        list = null;
    }

    public int ListCount()
    {
        if (list == null)
        {
            return 0;
        }
        return list.Length;
    }

    public void Init(string _value)
    {
        // Null or empty input leaves no list, so ListCount and GetValue both return 0.
        if (!string.IsNullOrEmpty(_value))
        {
            string[] strs = _value.Split(ValueSplit);
            list = new float[strs.Length];
            for (int _i = 0;_i<strs.Length;_i++)
            {
                // A piece that float.TryParse rejects is retried as a double and becomes 0 if that
                // fails too, e.g. "1,x,3" gives {1, 0, 3}.
                if (!float.TryParse(strs[_i], out list[_i]))
                {
                    double dValue;
                    double.TryParse(strs[_i],out dValue);
                    list[_i] = (float) dValue;
                }
            }
        }
        else
        {
            list = null;
        }
    }

    public float GetValue(int _level)
    {
        if (list != null)
        {
            // E.g. with {1.5, 2.5}, levels 0 and 1 read 1.5 and level 5 reads 2.5.
            _level--;
            if (_level < 0)
            {
                _level = 0;
            }
            if (_level >= list.Length)
            {
                _level = list.Length - 1;
            }
            return list[_level];
        }
        return 0;
    }

}
