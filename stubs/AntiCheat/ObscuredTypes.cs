// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types: the value is kept XOR-ed with a per-value random key,
// and only the conversions and operators the game calls are given.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    static class ObscuredKey
    {
        [ThreadStatic] static Random random;
        public static int Next() { return (random ?? (random = new Random())).Next(1, int.MaxValue); }
    }

    /// <summary>
    /// No cheat detection here: a changed hidden or key field just reads back as a different value,
    /// whereas the toolkit, with its ObscuredCheatingDetector running, can notice such a change and
    /// report it.
    /// </summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// Each value's key is picked once, when the value is made, and never changes; the
        /// toolkit's calls that re-key a stored value are not given here.
        /// </summary>
        int key;
        int hidden;

        ObscuredInt(int value)
        {
            key = ObscuredKey.Next();
            hidden = value ^ key;
        }

        int Value { get { return hidden ^ key; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }
        public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.Value + 1); }
        public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.Value - 1); }

        public bool Equals(ObscuredInt other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ObscuredInt other && Equals(other); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format) { return Value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        int key;
        int hidden;

        ObscuredFloat(float value)
        {
            key = ObscuredKey.Next();
            hidden = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        float Value { get { return BitConverter.Int32BitsToSingle(hidden ^ key); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Value; }

        public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat other && Equals(other); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        int key;
        int hidden;

        ObscuredBool(bool value)
        {
            key = ObscuredKey.Next();
            hidden = (value ? 1 : 0) ^ key;
        }

        bool Value { get { return (hidden ^ key) == 1; } }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.Value; }

        public bool Equals(ObscuredBool other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ObscuredBool other && Equals(other); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }

    [Serializable]
    public sealed class ObscuredString
    {
        readonly char key;
        readonly char[] hidden;

        ObscuredString(string value)
        {
            key = (char)ObscuredKey.Next();
            hidden = value.ToCharArray();
            for (int i = 0; i < hidden.Length; i++) hidden[i] ^= key;
        }

        string Value
        {
            get
            {
                char[] plain = (char[])hidden.Clone();
                for (int i = 0; i < plain.Length; i++) plain[i] ^= key;
                return new string(plain);
            }
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value == null ? null : value.Value; }

        public override bool Equals(object obj) { return obj is ObscuredString other && Value == other.Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value; }
    }
}
