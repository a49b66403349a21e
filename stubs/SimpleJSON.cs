// Stand-in for the SimpleJSON plug-in: JSON.Parse and the members of JSONNode that the game reads,
// handing the parsing on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse (string aJSON)
		{
			return new JSONNode (JsonDocument.Parse (aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		readonly JsonElement element;

		public JSONNode (JsonElement element)
		{
			this.element = element;
		}

		// a missing key gives a node without a value
		public JSONNode this [string aKey]
		{
			get { return new JSONNode (element.TryGetProperty (aKey, out JsonElement value) ? value : default); }
		}

		public string Value
		{
			get {
				switch (element.ValueKind) {
				case JsonValueKind.String: return element.GetString ();
				case JsonValueKind.Undefined: return null;
				default: return element.GetRawText ();
				}
			}
		}

		// numbers or numeric strings; 0 for anything else
		public float AsFloat
		{
			get { return float.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f; }
		}

		public int AsInt
		{
			get { return (int)AsFloat; }
		}

		public static implicit operator string (JSONNode node)
		{
			return node.Value;
		}
	}
}
