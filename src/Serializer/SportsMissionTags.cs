using System.Text.Json.Serialization;

namespace Serializer
{
	/// <summary>
	/// The sports a challenge can be played in.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter))]
	public enum SportsMissionTags
	{
		AnySport,
		Football,
		IceHockey,
		AmericanFootball
	}
}
