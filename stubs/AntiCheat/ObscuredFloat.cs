// Stand-in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage): holds the float plainly, converts and compares as the game uses it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        /// <summary>
        /// Kept and serialized as a plain float; the toolkit's ObscuredFloat stores it encrypted
        /// with a key and can report memory tampering to its cheat detector.
        /// </summary>
        [SerializeField]
        private float value;

        private ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat o)
        {
            return o.value;
        }

        public static ObscuredFloat operator ++(ObscuredFloat o)
        {
            return new ObscuredFloat(o.value + 1);
        }

        public static ObscuredFloat operator --(ObscuredFloat o)
        {
            return new ObscuredFloat(o.value - 1);
        }

        public static bool operator ==(ObscuredFloat a, ObscuredFloat b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredFloat a, ObscuredFloat b)
        {
            return a.value != b.value;
        }

        public bool Equals(ObscuredFloat other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat o && o.value == value;
        }

        public int CompareTo(ObscuredFloat other)
        {
            return value.CompareTo(other.value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }
    }
}
