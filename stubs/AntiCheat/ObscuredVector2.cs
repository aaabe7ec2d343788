// Stand-in for Anti-Cheat Toolkit's ObscuredVector2 (CodeStage): holds the Vector2 plainly, converts and compares as the game uses it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredVector2 : IEquatable<ObscuredVector2>
    {
        /// <summary>
        /// Held and serialized as a plain Vector2; the toolkit's ObscuredVector2 keeps its
        /// components encrypted with a key.
        /// </summary>
        [SerializeField]
        private Vector2 value;

        private ObscuredVector2(Vector2 value)
        {
            this.value = value;
        }

        public float x
        {
            get { return value.x; }
        }

        public float y
        {
            get { return value.y; }
        }

        public static implicit operator ObscuredVector2(Vector2 value)
        {
            return new ObscuredVector2(value);
        }

        public static implicit operator Vector2(ObscuredVector2 o)
        {
            return o.value;
        }

        public static bool operator ==(ObscuredVector2 a, ObscuredVector2 b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredVector2 a, ObscuredVector2 b)
        {
            return a.value != b.value;
        }

        public bool Equals(ObscuredVector2 other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredVector2 o && o.value == value;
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
