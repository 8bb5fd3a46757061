/*
 * Wraps bool, int and float values so that each is held as its BitConverter bytes inside a
 * SafeValue rather than as a plain field. Implicit conversions let the wrappers stand in for the
 * raw types. Every assignment builds a new SafeValue from the bytes, and every read converts the
 * bytes from its Get back. A default struct has no SafeValue and reads as false, 0 or 0f. The
 * arithmetic operators unwrap, compute on the raw values and wrap the result anew. SafeAction
 * wraps callbacks so that they run only while a given MonoBehaviour still exists.
 */
using System;
using UnityEngine;

namespace Horizon
{
	[Serializable]
	public struct SafeBool
	{
		private SafeValue _v;

		public static implicit operator SafeBool(bool value)
		{
			return new SafeBool() { Value = value };
		}

		public static implicit operator bool(SafeBool rhs)
		{
			return rhs.Value;
		}

		public bool Value
		{
			get {
				if (_v == null) return false;
				return BitConverter.ToBoolean(_v.Get(), 0);
			}
			set {
				_v = new SafeValue(BitConverter.GetBytes(value));
			}
		}

		public object Serialize()
		{
			return Value;
		}

		private void Deserialize(object src)
		{
			bool value = false;
			if (Boolean.TryParse(src.ToString(), out value)) {
				Value = value;
			}
		}

		public override bool Equals(object obj)
		{
			// Compares the unwrapped value with a raw bool or with another SafeBool; any other
			// object decides for itself by comparing against the bool.
			if (obj is bool) return Value == (bool)obj;
			if (obj is SafeBool) return Value == ((SafeBool)obj).Value;
			return obj.Equals(Value);
		}

		public override int GetHashCode()
		{
			// The hash follows Value, 0 for false and 1 for true, so equal wrappers hash alike.
			if (!Value) return 0;
			return 1;
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}

	[Serializable]
	public struct SafeInt
	{
		private SafeValue _v;

		public static implicit operator SafeInt(int value)
		{
			return new SafeInt { Value = value };
		}

		public static implicit operator int(SafeInt rhs)
		{
			return rhs.Value;
		}

		public static SafeInt operator + (SafeInt a, SafeInt b)
		{
			return (SafeInt)(a.Value + b.Value);
		}

		public static SafeInt operator - (SafeInt a, SafeInt b)
		{
			return (SafeInt)(a.Value - b.Value);
		}

		public static SafeInt operator -- (SafeInt a)
		{
			return (SafeInt)(a.Value - 1);
		}

		public static SafeInt operator ++ (SafeInt a)
		{
			return (SafeInt)(a.Value + 1);
		}

		public int Value
		{
			get {
				if (_v == null) return 0;
				return BitConverter.ToInt32(_v.Get(), 0);
			}
			set {
				// Assigning replaces the SafeValue rather than changing it, so copies of the
				// struct made earlier keep their old value.
				_v = new SafeValue(BitConverter.GetBytes(value));
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is int) return Value == (int)obj;
			if (obj is SafeInt) return Value == ((SafeInt)obj).Value;
			return obj.Equals(Value);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public object Serialize()
		{
			return Value;
		}

		private void Deserialize(object src)
		{
			int value = 0;
			// Text that does not parse as an int leaves the current value untouched.
			if (int.TryParse(src.ToString(), out value)) {
				Value = value;
			}
		}
	}

	[Serializable]
	public struct SafeFloat
	{
		private SafeValue _v;

		public static implicit operator SafeFloat(float value)
		{
			return new SafeFloat { Value = value };
		}

		public static implicit operator float(SafeFloat rhs)
		{
			return rhs.Value;
		}

		public static SafeFloat operator + (SafeFloat a, SafeFloat b)
		{
			return (SafeFloat)(a.Value + b.Value);
		}

		public static SafeFloat operator - (SafeFloat a, SafeFloat b)
		{
			return (SafeFloat)(a.Value - b.Value);
		}

		public static SafeFloat operator -- (SafeFloat a)
		{
			return (SafeFloat)(a.Value - 1);
		}

		public static SafeFloat operator ++ (SafeFloat a)
		{
			return (SafeFloat)(a.Value + 1);
		}

		public float Value
		{
			get {
				if (_v == null) return 0f;
				return BitConverter.ToSingle(_v.Get(), 0);
			}
			set {
				_v = new SafeValue(BitConverter.GetBytes(value));
			}
		}

		public object Serialize()
		{
			return Value;
		}

		private void Deserialize(object src)
		{
			float value = 0f;
			if (float.TryParse(src.ToString(), out value)) {
				Value = value;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is float) return Value == (float)obj;
			if (obj is SafeFloat) return Value == ((SafeFloat)obj).Value;
			return obj.Equals(Value);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}

	public static class SafeAction
	{
		public static Action Wrap(MonoBehaviour b, Action cb)
		{
			return () => {
				// Unity's == reports a destroyed MonoBehaviour as null, so the callback is skipped
				// once the behaviour is destroyed, and not only when the reference is null.
				if (b != null) {
					cb();
				}
			};
		}

		public static Action<T> Wrap<T>(MonoBehaviour b, Action<T> cb)
		{
			return (obj) => {
				if (b != null) {
					cb(obj);
				}
			};
		}

		public static Action<T, U> Wrap<T, U>(MonoBehaviour b, Action<T, U> cb)
		{
			return (obj1, obj2) => {
				if (b != null) {
					cb(obj1, obj2);
				}
			};
		}
	}
}
