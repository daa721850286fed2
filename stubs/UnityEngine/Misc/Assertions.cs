// Stand-in of the Unity engine: UnityEngine.Assertions (Assert and AssertionException).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		readonly string m_UserMessage;

		public AssertionException(string message, string userMessage) : base(message)
		{
			m_UserMessage = userMessage;
		}

		public override string Message
		{
			get
			{
				string message = base.Message;
				if (m_UserMessage != null)
					message = m_UserMessage + "\n" + message;
				return message;
			}
		}
	}

	public static class Assert
	{
		public static bool raiseExceptions = true;

		static void Fail(string message, string userMessage)
		{
			if (raiseExceptions)
				throw new AssertionException(message, userMessage);
			Debug.LogAssertion(userMessage == null ? message : userMessage + "\n" + message);
		}

		static string Describe(object value)
		{
			if (value == null || (value is Object && !(Object)value))
				return "Null";
			return value.ToString();
		}

		public static void IsTrue(bool condition)
		{
			IsTrue(condition, null);
		}

		public static void IsTrue(bool condition, string message)
		{
			if (!condition)
				Fail("Assertion failure. Value was False\nExpected: True", message);
		}

		public static void IsFalse(bool condition)
		{
			IsFalse(condition, null);
		}

		public static void IsFalse(bool condition, string message)
		{
			if (condition)
				Fail("Assertion failure. Value was True\nExpected: False", message);
		}

		static bool Same<T>(T expected, T actual)
		{
			if (expected is Object || actual is Object)
				return (expected as Object) == (actual as Object);
			return EqualityComparer<T>.Default.Equals(expected, actual);
		}

		public static void AreEqual<T>(T expected, T actual)
		{
			AreEqual(expected, actual, null);
		}

		public static void AreEqual<T>(T expected, T actual, string message)
		{
			if (!Same(expected, actual))
				Fail("Assertion failure. Values are not equal.\nExpected: " + Describe(expected) + " == " + Describe(actual), message);
		}

		public static void AreEqual<T>(T expected, T actual, string message, IEqualityComparer<T> comparer)
		{
			if (!comparer.Equals(expected, actual))
				Fail("Assertion failure. Values are not equal.\nExpected: " + Describe(expected) + " == " + Describe(actual), message);
		}

		public static void AreNotEqual<T>(T expected, T actual)
		{
			AreNotEqual(expected, actual, null);
		}

		public static void AreNotEqual<T>(T expected, T actual, string message)
		{
			if (Same(expected, actual))
				Fail("Assertion failure. Values are equal.\nExpected: " + Describe(expected) + " != " + Describe(actual), message);
		}

		public static void IsNull<T>(T value) where T : class
		{
			IsNull(value, null);
		}

		public static void IsNull<T>(T value, string message) where T : class
		{
			bool isNull = value is Object ? !(Object)(object)value : value == null;
			if (!isNull)
				Fail("Assertion failure. Value was not Null\nExpected: Value was Null", message);
		}

		public static void IsNotNull<T>(T value) where T : class
		{
			IsNotNull(value, null);
		}

		public static void IsNotNull<T>(T value, string message) where T : class
		{
			bool isNull = value is Object ? !(Object)(object)value : value == null;
			if (isNull)
				Fail("Assertion failure. Value was Null\nExpected: Value was not Null", message);
		}

		public static void AreApproximatelyEqual(float expected, float actual)
		{
			AreApproximatelyEqual(expected, actual, 0.00001f, null);
		}

		public static void AreApproximatelyEqual(float expected, float actual, string message)
		{
			AreApproximatelyEqual(expected, actual, 0.00001f, message);
		}

		public static void AreApproximatelyEqual(float expected, float actual, float tolerance)
		{
			AreApproximatelyEqual(expected, actual, tolerance, null);
		}

		public static void AreApproximatelyEqual(float expected, float actual, float tolerance, string message)
		{
			if (Math.Abs(actual - expected) > tolerance)
				Fail("Assertion failure. Values are not close enough.\nExpected: " + expected + " == " + actual, message);
		}

		public static void AreNotApproximatelyEqual(float expected, float actual)
		{
			AreNotApproximatelyEqual(expected, actual, 0.00001f, null);
		}

		public static void AreNotApproximatelyEqual(float expected, float actual, float tolerance, string message)
		{
			if (Math.Abs(actual - expected) <= tolerance)
				Fail("Assertion failure. Values are too close.\nExpected: " + expected + " != " + actual, message);
		}
	}
}
