// Stands in for SimpleJSON's JSONNode, on System.Text.Json: one mutable node of a JSON tree. A key or index that is
// not there reads as a missing node (null as a string, 0, false) and becomes part of the tree when a value is set on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		enum Kind
		{
			Missing,
			Null,
			Object,
			Array,
			String,
			Number,
			Bool
		}

		Kind m_Kind;
		string m_Text;
		bool m_Bool;
		List<string> m_Keys;
		List<JSONNode> m_Values;
		JSONNode m_Parent;
		string m_KeyInParent;

		JSONNode(Kind kind)
		{
			SetKind(kind);
		}

		static JSONNode Missing(JSONNode parent, string key)
		{
			JSONNode node = new JSONNode(Kind.Missing);
			node.m_Parent = parent;
			node.m_KeyInParent = key;
			return node;
		}

		internal static JSONNode Parse(string text)
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			using (JsonDocument document = JsonDocument.Parse(text, options))
				return FromElement(document.RootElement);
		}

		static JSONNode FromElement(JsonElement element)
		{
			JSONNode node;
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					node = new JSONNode(Kind.Object);
					foreach (JsonProperty property in element.EnumerateObject())
						node.SetMember(property.Name, FromElement(property.Value));
					return node;
				case JsonValueKind.Array:
					node = new JSONNode(Kind.Array);
					foreach (JsonElement item in element.EnumerateArray())
						node.m_Values.Add(FromElement(item));
					return node;
				case JsonValueKind.String:
					node = new JSONNode(Kind.String);
					node.m_Text = element.GetString();
					return node;
				case JsonValueKind.Number:
					node = new JSONNode(Kind.Number);
					node.m_Text = element.GetRawText();
					return node;
				case JsonValueKind.True:
				case JsonValueKind.False:
					node = new JSONNode(Kind.Bool);
					node.m_Bool = element.ValueKind == JsonValueKind.True;
					return node;
				default:
					return new JSONNode(Kind.Null);
			}
		}

		public JSONNode this[string key]
		{
			get
			{
				if (m_Kind == Kind.Object)
				{
					int index = m_Keys.IndexOf(key);
					if (index >= 0)
						return m_Values[index];
				}
				return Missing(this, key);
			}
			set
			{
				EnsureObject();
				SetMember(key, value ?? new JSONNode(Kind.Null));
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if ((m_Kind == Kind.Object || m_Kind == Kind.Array) && index >= 0 && index < m_Values.Count)
					return m_Values[index];
				// An index outside an array gives a missing node with no parent, so setting a
				// value on it adds nothing to the array, unlike SimpleJSON, whose out-of-range
				// index gives a lazy node that appends to the array when set.
				return Missing(null, null);
			}
		}

		public int Count
		{
			get { return m_Kind == Kind.Object || m_Kind == Kind.Array ? m_Values.Count : 0; }
		}

		string Value
		{
			get
			{
				switch (m_Kind)
				{
					case Kind.String:
					case Kind.Number:
						return m_Text;
					case Kind.Bool:
						return m_Bool ? "true" : "false";
					default:
						return string.Empty;
				}
			}
		}

		public int AsInt
		{
			get
			{
				if (m_Kind == Kind.Bool)
					return m_Bool ? 1 : 0;
				int whole;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
					return whole;
				double number;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= int.MinValue && number <= int.MaxValue)
					return (int)number;
				return 0;
			}
			set
			{
				Become(Kind.Number);
				m_Text = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public float AsFloat
		{
			get
			{
				if (m_Kind == Kind.Bool)
					return m_Bool ? 1f : 0f;
				float number;
				if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					return number;
				return 0f;
			}
		}

		public bool AsBool
		{
			get
			{
				if (m_Kind == Kind.Bool)
					return m_Bool;
				bool flag;
				if (bool.TryParse(Value, out flag))
					return flag;
				double number;
				// Text that reads as neither a bool nor a number gives false here, whereas
				// SimpleJSON's AsBool gives true for any non-empty text it cannot read as a bool.
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					return number != 0d;
				return false;
			}
			set
			{
				Become(Kind.Bool);
				m_Bool = value;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			if (node == null || node.m_Kind == Kind.Missing || node.m_Kind == Kind.Null)
				return null;
			return node.Value;
		}

		public static implicit operator JSONNode(string text)
		{
			if (text == null)
				return new JSONNode(Kind.Null);
			JSONNode node = new JSONNode(Kind.String);
			node.m_Text = text;
			return node;
		}

		public override string ToString()
		{
			return ToString(0);
		}

		public string ToString(int indent)
		{
			JsonWriterOptions options = new JsonWriterOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			if (indent > 0)
			{
				options.Indented = true;
				options.IndentSize = indent;
			}
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
					Write(writer);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		void Write(Utf8JsonWriter writer)
		{
			switch (m_Kind)
			{
				case Kind.Object:
					writer.WriteStartObject();
					for (int i = 0; i < m_Keys.Count; i++)
					{
						writer.WritePropertyName(m_Keys[i]);
						m_Values[i].Write(writer);
					}
					writer.WriteEndObject();
					break;
				case Kind.Array:
					writer.WriteStartArray();
					foreach (JSONNode item in m_Values)
						item.Write(writer);
					writer.WriteEndArray();
					break;
				case Kind.String:
					writer.WriteStringValue(m_Text);
					break;
				case Kind.Number:
					writer.WriteRawValue(m_Text);
					break;
				case Kind.Bool:
					writer.WriteBooleanValue(m_Bool);
					break;
				default:
					writer.WriteNullValue();
					break;
			}
		}

		void SetKind(Kind kind)
		{
			m_Kind = kind;
			m_Text = null;
			m_Bool = false;
			m_Keys = kind == Kind.Object ? new List<string>() : null;
			m_Values = kind == Kind.Object || kind == Kind.Array ? new List<JSONNode>() : null;
		}

		void Become(Kind kind)
		{
			bool wasMissing = m_Kind == Kind.Missing;
			SetKind(kind);
			if (wasMissing && m_Parent != null)
			{
				JSONNode parent = m_Parent;
				m_Parent = null;
				parent.EnsureObject();
				parent.SetMember(m_KeyInParent, this);
			}
		}

		void EnsureObject()
		{
			if (m_Kind == Kind.Object)
				return;
			if (m_Kind != Kind.Missing)
				throw new InvalidOperationException("A JSON " + m_Kind.ToString().ToLowerInvariant() + " has no keys");
			Become(Kind.Object);
		}

		void SetMember(string key, JSONNode value)
		{
			int index = m_Keys.IndexOf(key);
			if (index >= 0)
				m_Values[index] = value;
			else
			{
				m_Keys.Add(key);
				m_Values.Add(value);
			}
		}
	}
}
