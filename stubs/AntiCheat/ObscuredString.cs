// Stand-in for Anti-Cheat Toolkit's ObscuredString (CodeStage): holds the string plainly, converts and compares as the game uses it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        /// <summary>
        /// The text is held and serialized as it is; the toolkit's ObscuredString keeps it
        /// encrypted with a key.
        /// </summary>
        [SerializeField]
        private string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString o)
        {
            return ReferenceEquals(o, null) ? null : o.value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return (string)a != (string)b;
        }

        public bool Equals(ObscuredString other)
        {
            return !ReferenceEquals(other, null) && value == other.value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObscuredString);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
