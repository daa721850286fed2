// Stand-in of the Unity engine: JsonUtility, JSON of the fields Unity serialises (public or [SerializeField]), written with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		const int kMaxDepth = 10;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			Type type = obj.GetType();
			if (obj is Object && !(obj is MonoBehaviour) && !(obj is ScriptableObject))
				throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, SkipValidation = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					if (IsPrimitive(type) || type.IsArray || IsList(type))
					{
						writer.WriteStartObject();
						writer.WriteEndObject();
					}
					else
						WriteObject(writer, obj, type, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			if (type == null)
				throw new ArgumentNullException("type");
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object instance = CreateInstance(type);
			using (JsonDocument doc = Parse(json))
				instance = ReadInto(doc.RootElement, instance, type, 0);
			return instance;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null)
				throw new ArgumentNullException("objectToOverwrite");
			if (string.IsNullOrEmpty(json))
				return;
			Object unityObject = objectToOverwrite as Object;
			if (unityObject != null && !(unityObject is MonoBehaviour) && !(unityObject is ScriptableObject))
				throw new ArgumentException("Engine types cannot be overwritten from JSON.");
			using (JsonDocument doc = Parse(json))
				ReadInto(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
		}

		static JsonDocument Parse(string json)
		{
			try
			{
				return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
		}

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		static bool IsPrimitive(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static Type ElementType(Type t)
		{
			return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
		}

		static bool IsSerializableValue(Type t)
		{
			if (IsPrimitive(t) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray || IsList(t) || t.IsInterface || t.IsAbstract || t.IsPointer || t == typeof(object) || t == typeof(decimal))
				return false;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition)
				return false;
			return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsSerializableField(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableValue(t.GetElementType());
			if (IsList(t))
				return IsSerializableValue(t.GetGenericArguments()[0]);
			return IsSerializableValue(t);
		}

		static FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result))
				return result;
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				chain.Insert(0, t);
			List<FieldInfo> list = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (!IsSerializableField(f.FieldType))
						continue;
					list.Add(f);
				}
			}
			result = list.ToArray();
			s_Fields[type] = result;
			return result;
		}

		static object CreateInstance(Type type)
		{
			if (type == typeof(string))
				return "";
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
		{
			ISerializationCallbackReceiver receiver = obj as ISerializationCallbackReceiver;
			if (receiver != null)
				receiver.OnBeforeSerialize();
			writer.WriteStartObject();
			if (depth < kMaxDepth)
			{
				foreach (FieldInfo f in GetFields(type))
				{
					writer.WritePropertyName(f.Name);
					WriteValue(writer, f.GetValue(obj), f.FieldType, depth + 1);
				}
			}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
		{
			if (type.IsArray || IsList(type))
			{
				Type element = ElementType(type);
				writer.WriteStartArray();
				if (value != null)
				{
					foreach (object item in (IEnumerable)value)
						WriteValue(writer, item, element, depth);
				}
				writer.WriteEndArray();
				return;
			}
			if (type.IsEnum)
			{
				writer.WriteNumberValue(Convert.ToInt64(value));
				return;
			}
			if (type == typeof(string))
			{
				writer.WriteStringValue((string)value ?? "");
				return;
			}
			if (type == typeof(bool))
			{
				writer.WriteBooleanValue((bool)value);
				return;
			}
			if (type == typeof(char))
			{
				writer.WriteNumberValue((char)value);
				return;
			}
			if (type == typeof(float))
			{
				writer.WriteNumberValue((float)value);
				return;
			}
			if (type == typeof(double))
			{
				writer.WriteNumberValue((double)value);
				return;
			}
			if (type == typeof(ulong))
			{
				writer.WriteNumberValue((ulong)value);
				return;
			}
			if (type.IsPrimitive)
			{
				writer.WriteNumberValue(Convert.ToInt64(value));
				return;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = value as Object;
				writer.WriteStartObject();
				writer.WriteNumber("instanceID", o ? o.GetInstanceID() : 0);
				writer.WriteEndObject();
				return;
			}
			if (value == null)
				value = CreateInstance(type);
			WriteObject(writer, value, type, depth);
		}

		static object ReadInto(JsonElement element, object target, Type type, int depth)
		{
			if (element.ValueKind != JsonValueKind.Object)
				throw new ArgumentException("JSON must represent an object type.");
			if (depth < kMaxDepth)
			{
				foreach (FieldInfo f in GetFields(type))
				{
					JsonElement value;
					if (!element.TryGetProperty(f.Name, out value))
						continue;
					object current = f.GetValue(target);
					f.SetValue(target, ReadValue(value, f.FieldType, current, depth + 1));
				}
			}
			ISerializationCallbackReceiver receiver = target as ISerializationCallbackReceiver;
			if (receiver != null)
				receiver.OnAfterDeserialize();
			return target;
		}

		static object ReadValue(JsonElement element, Type type, object current, int depth)
		{
			if (type.IsArray || IsList(type))
			{
				Type elementType = ElementType(type);
				List<object> items = new List<object>();
				if (element.ValueKind == JsonValueKind.Array)
				{
					foreach (JsonElement item in element.EnumerateArray())
						items.Add(ReadValue(item, elementType, null, depth));
				}
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(elementType, items.Count);
					for (int i = 0; i < items.Count; i++)
						array.SetValue(items[i], i);
					return array;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items)
					list.Add(item);
				return list;
			}
			if (type == typeof(string))
				return element.ValueKind == JsonValueKind.String ? element.GetString() : current;
			if (type == typeof(bool))
			{
				if (element.ValueKind == JsonValueKind.True || element.ValueKind == JsonValueKind.False)
					return element.GetBoolean();
				if (element.ValueKind == JsonValueKind.Number)
					return element.GetDouble() != 0.0;
				return current ?? false;
			}
			if (type.IsEnum || type.IsPrimitive)
			{
				if (element.ValueKind != JsonValueKind.Number)
					return current ?? Activator.CreateInstance(type);
				if (type == typeof(float))
					return (float)element.GetDouble();
				if (type == typeof(double))
					return element.GetDouble();
				if (type == typeof(ulong))
					return element.GetUInt64();
				long whole = element.TryGetInt64(out whole) ? whole : (long)element.GetDouble();
				if (type.IsEnum)
					return Enum.ToObject(type, whole);
				if (type == typeof(char))
					return (char)whole;
				return Convert.ChangeType(whole, type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				JsonElement id;
				if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty("instanceID", out id) || id.GetInt32() == 0)
					return null;
				return FindObject(id.GetInt32(), type);
			}
			if (element.ValueKind != JsonValueKind.Object)
				return current ?? CreateInstance(type);
			object target = current ?? CreateInstance(type);
			return ReadInto(element, target, type, depth);
		}

		static Object FindObject(int instanceId, Type type)
		{
			foreach (Object o in Engine.FindObjects(type, true))
			{
				if (o.GetInstanceID() == instanceId)
					return o;
			}
			foreach (Object o in Resources.FindObjectsOfTypeAll(type))
			{
				if (o.GetInstanceID() == instanceId)
					return o;
			}
			return null;
		}
	}
}
