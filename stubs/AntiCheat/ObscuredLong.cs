// Stand-in for Anti-Cheat Toolkit's ObscuredLong (CodeStage): holds the long plainly, converts and compares as the game uses it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>
    {
        /// <summary>
        /// Stored and serialized as the bare long, unlike the toolkit's ObscuredLong, which holds
        /// an encrypted value with its key and can report tampering.
        /// </summary>
        [SerializeField]
        private long value;

        private ObscuredLong(long value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong o)
        {
            return o.value;
        }

        public static ObscuredLong operator ++(ObscuredLong o)
        {
            return new ObscuredLong(o.value + 1);
        }

        public static ObscuredLong operator --(ObscuredLong o)
        {
            return new ObscuredLong(o.value - 1);
        }

        public static bool operator ==(ObscuredLong a, ObscuredLong b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredLong a, ObscuredLong b)
        {
            return a.value != b.value;
        }

        public bool Equals(ObscuredLong other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredLong o && o.value == value;
        }

        public int CompareTo(ObscuredLong other)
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
