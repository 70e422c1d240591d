// Replacement of the BigInteger kit the scripts were written with: a System.Numerics.BigInteger that is made
// from its text (new BigInteger("123")), as Unity's own profile has none. The arithmetic is handed on to
// .NET's BigInteger (System.Runtime.Numerics, referenced under the alias "numerics" by Game.csproj).
extern alias numerics;
using System;
using Big = numerics::System.Numerics.BigInteger;

namespace System.Numerics
{
	public struct BigInteger : IComparable<BigInteger>, IEquatable<BigInteger>
	{
		readonly Big value;

		BigInteger(Big value) { this.value = value; }
		/// <summary>
		/// Text is parsed with Parse, so anything that is not an integer throws; .NET's own
		/// BigInteger has no constructor that takes text and offers Parse instead.
		/// </summary>
		public BigInteger(string value) { this.value = Big.Parse(value); }
		public BigInteger(long value) { this.value = value; }

		public static implicit operator BigInteger(long v) { return new BigInteger((Big)v); }
		public static explicit operator int(BigInteger v) { return (int)v.value; }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
		public static BigInteger operator --(BigInteger a) { return new BigInteger(a.value - 1); }

		public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
		public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }
		public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

		public int CompareTo(BigInteger other) { return value.CompareTo(other.value); }
		public bool Equals(BigInteger other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is BigInteger && Equals((BigInteger)obj); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
	}
}
