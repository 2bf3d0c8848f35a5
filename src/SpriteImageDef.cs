using System;

/// <summary>
/// Inspector-serialized description of an image shown by a sprite; ObjectiveInfo derives from it. Nothing reads
/// a member of its own.
/// </summary>
[Serializable]
public class SpriteImageDef
{
}
