// Stand-in for 2D Toolkit's sprites, text meshes and animator: not the toolkit's code, only the
// members that the game's scripts call. Art is missing: one blank placeholder collection in which
// every sprite name exists, ids given in order of first lookup.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	// The blank collection that every sprite uses.
	internal static tk2dSpriteCollectionData cBlank_ = new tk2dSpriteCollectionData();

	List<tk2dSpriteDefinition> cDefinitions_ = new List<tk2dSpriteDefinition>();
	Dictionary<string, int> cIds_ = new Dictionary<string, int>();

	internal int GetSpriteIdByName(string name)
	{
		int iId;
		if (!cIds_.TryGetValue(name, out iId))
		{
			iId = cDefinitions_.Count;
			cIds_[name] = iId;
			tk2dSpriteDefinition cDefinition = new tk2dSpriteDefinition();
			cDefinition.name = name;
			cDefinitions_.Add(cDefinition);
		}
		return iId;
	}

	internal tk2dSpriteDefinition Get(int id)
	{
		return id >= 0 && id < cDefinitions_.Count ? cDefinitions_[id] : null;
	}
}

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dFontData
{
}

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public int GetSpriteIdByName(string name)
	{
		return tk2dSpriteCollectionData.cBlank_.GetSpriteIdByName(name);
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return tk2dSpriteCollectionData.cBlank_.Get(spriteId); }
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public float LineSpacing;
	public Vector3 scale = Vector3.one;

	public void SetText(string text)
	{
		this.text = text;
	}

	// Nothing is drawn: the mesh needs no rebuild.
	public void Commit()
	{
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	public string CurrentClipName = string.Empty;

	public void Play()
	{
		Play(CurrentClipName);
	}

	public void Play(string name)
	{
		CurrentClipName = name;
	}
}
