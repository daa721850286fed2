// Replacement of ParadoxNotion: OperationTools, the comparisons and arithmetic operations tasks run with CompareMethod and OperationMethod.
using UnityEngine;

namespace ParadoxNotion
{
	public static class OperationTools
	{
		public static string GetCompareString(CompareMethod cm)
		{
			switch (cm)
			{
				case CompareMethod.EqualTo: return " == ";
				case CompareMethod.GreaterThan: return " > ";
				case CompareMethod.LessThan: return " < ";
				case CompareMethod.GreaterOrEqualTo: return " >= ";
				case CompareMethod.LessOrEqualTo: return " <= ";
			}
			return string.Empty;
		}

		public static bool Operate(bool a, bool b, OperationMethod om)
		{
			switch (om)
			{
				case OperationMethod.Add: return a || b;
				case OperationMethod.Subtract: return a && !b;
				case OperationMethod.Multiply: return a && b;
				case OperationMethod.Divide: return a != b;
			}
			return b;
		}

		public static float Operate(float a, float b, OperationMethod om, float delta = 1f)
		{
			switch (om)
			{
				case OperationMethod.Set: return b;
				case OperationMethod.Add: return a + b * delta;
				case OperationMethod.Subtract: return a - b * delta;
				case OperationMethod.Multiply: return a * (b * delta);
				case OperationMethod.Divide: return a / (b * delta);
			}
			return a;
		}

		public static int Operate(int a, int b, OperationMethod om)
		{
			switch (om)
			{
				case OperationMethod.Set: return b;
				case OperationMethod.Add: return a + b;
				case OperationMethod.Subtract: return a - b;
				case OperationMethod.Multiply: return a * b;
				case OperationMethod.Divide: return b == 0 ? a : a / b;
			}
			return a;
		}

		public static Vector2 Operate(Vector2 a, Vector2 b, OperationMethod om, float delta = 1f)
		{
			return new Vector2(Operate(a.x, b.x, om, delta), Operate(a.y, b.y, om, delta));
		}

		public static Vector3 Operate(Vector3 a, Vector3 b, OperationMethod om, float delta = 1f)
		{
			return new Vector3(Operate(a.x, b.x, om, delta), Operate(a.y, b.y, om, delta), Operate(a.z, b.z, om, delta));
		}

		public static Vector4 Operate(Vector4 a, Vector4 b, OperationMethod om, float delta = 1f)
		{
			return new Vector4(Operate(a.x, b.x, om, delta), Operate(a.y, b.y, om, delta), Operate(a.z, b.z, om, delta), Operate(a.w, b.w, om, delta));
		}

		public static Color Operate(Color a, Color b, OperationMethod om, float delta = 1f)
		{
			return new Color(Operate(a.r, b.r, om, delta), Operate(a.g, b.g, om, delta), Operate(a.b, b.b, om, delta), Operate(a.a, b.a, om, delta));
		}

		public static bool Compare(float a, float b, CompareMethod cm, float floatingPoint)
		{
			switch (cm)
			{
				case CompareMethod.EqualTo: return Mathf.Abs(a - b) <= floatingPoint;
				case CompareMethod.GreaterThan: return a > b;
				case CompareMethod.LessThan: return a < b;
				case CompareMethod.GreaterOrEqualTo: return a >= b;
				case CompareMethod.LessOrEqualTo: return a <= b;
			}
			return false;
		}

		public static bool Compare(int a, int b, CompareMethod cm)
		{
			switch (cm)
			{
				case CompareMethod.EqualTo: return a == b;
				case CompareMethod.GreaterThan: return a > b;
				case CompareMethod.LessThan: return a < b;
				case CompareMethod.GreaterOrEqualTo: return a >= b;
				case CompareMethod.LessOrEqualTo: return a <= b;
			}
			return false;
		}

		public static bool Compare(bool a, bool b, CompareMethod cm)
		{
			return Compare(a ? 1 : 0, b ? 1 : 0, cm);
		}
	}
}
