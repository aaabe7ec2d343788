// Stand-in for Anti-Cheat Toolkit's ObscuredBool (CodeStage): holds the bool plainly, converts and compares as the game uses it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        /// <summary>
        /// Kept and serialized as a plain bool, whereas the toolkit's ObscuredBool stores it
        /// encrypted with a key.
        /// </summary>
        [SerializeField]
        private bool value;

        private ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool o)
        {
            return o.value;
        }

        public static bool operator ==(ObscuredBool a, ObscuredBool b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredBool a, ObscuredBool b)
        {
            return a.value != b.value;
        }

        public bool Equals(ObscuredBool other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool o && o.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
