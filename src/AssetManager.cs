using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads UI and car sprites by name from Resources/Sprites.
/// </summary>
public class AssetManager : SingletonBase<AssetManager>
{
	const string SpriteFolder = "Sprites/";

	Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

	/// <summary>
	/// Returns the sprite Resources/Sprites/name. With cache set it is kept for later calls (small
	/// UI sprites used again and again); large one-off sprites such as built cars pass false.
	/// </summary>
	public Sprite GetSprite(string name, bool cache = true)
	{
		Sprite sprite;
		if (_sprites.TryGetValue(name, out sprite) && sprite != null)
			return sprite;

		sprite = Resources.Load<Sprite>(SpriteFolder + name);
		if (sprite == null)
			Debug.LogError("Sprite not found: " + SpriteFolder + name);
		else if (cache)
			_sprites[name] = sprite;
		return sprite;
	}
}
