// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage): holds the int plainly, converts and compares as the game uses it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        /// <summary>
        /// The int is stored and serialized as it is; the toolkit's ObscuredInt keeps only an
        /// encrypted value with its key and can report tampering to its detector.
        /// </summary>
        [SerializeField]
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt o)
        {
            return o.value;
        }

        public static ObscuredInt operator ++(ObscuredInt o)
        {
            return new ObscuredInt(o.value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt o)
        {
            return new ObscuredInt(o.value - 1);
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return a.value != b.value;
        }

        public bool Equals(ObscuredInt other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt o && o.value == value;
        }

        public int CompareTo(ObscuredInt other)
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
